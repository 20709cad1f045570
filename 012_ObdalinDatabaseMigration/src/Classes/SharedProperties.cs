/*
 * Holds the migration settings shared between screens as one mutable object and reports each
 * change through PropertyChanged. Every setter compares the new value with the stored one and only
 * writes and raises the event when they differ, so assigning an equal value is silent. The event
 * fires after the field is updated, so handlers that read the property see the new value.
 */
using System.ComponentModel;

namespace Obdalin.Database.Migration.Classes {
	public class SharedProperties : INotifyPropertyChanged {
		/// <summary>
		/// Starts with culture "en", every flag false and every string setting null, so readers
		/// must allow null strings until they are set.
		/// </summary>
		public SharedProperties() {
			this._connectionString = null;
			this._serial = null;
			this._usersFile = null;
			this._orgPath = null;
			this._cultureName = "en";
			this._migrateUsers = false;
			this._createGenericDB = false;
			this._fileFound = null;
			this._keepOriginalDB = false;
			this._noRCMessage = false;
		}

		private string _connectionString;
		private string _serial;
		private string _usersFile;
		private string _cultureName;
		private string _orgPath;
		private bool _migrateUsers;
		private bool _createGenericDB;
		private string _fileFound;
		private bool _keepOriginalDB;
		private bool _noRCMessage;

		public bool NoRCMessage
		{
			get
			{
				return _noRCMessage;
			}
			set
			{
				// Example: setting NoRCMessage to true while it is already true changes nothing
				// and raises no event.
				if (_noRCMessage != value) {
					_noRCMessage = value;
					OnPropertyChanged("NoRCMessage");
				}
			}
		}

		public bool KeepOriginal
		{
			get
			{
				return _keepOriginalDB;
			}
			set
			{
				if (_keepOriginalDB != value) {
					_keepOriginalDB = value;
					OnPropertyChanged("KeepOriginal");
				}
			}
		}

		public string FileFound
		{
			get
			{
				return _fileFound;
			}
			set
			{
				// Strings compare by value here, so assigning an equal but separate string
				// instance raises no event, and null to null counts as unchanged.
				if (_fileFound != value) {
					_fileFound = value;
					OnPropertyChanged("FileFound");
				}
			}
		}
		public bool MigrateUsers {
			get {
				return _migrateUsers;
			}
			set {
				if (_migrateUsers != value) {
					_migrateUsers = value;
					OnPropertyChanged("MigrateUsers");
				}
			}
		}
		public bool CreateGenericDB {
			get {
				return _createGenericDB;
			}
			set {
				if (_createGenericDB != value) {
					_createGenericDB = value;
					OnPropertyChanged("CreateGenericDB");
				}
			}
		}
		public string ConnectionString {
			get {
				return _connectionString;
			}
			set {
				if (_connectionString != value) {
					_connectionString = value;
					OnPropertyChanged("ConnectionString");
				}
			}
		}
		public string Serial {
			get {
				return _serial;
			}
			set {
				if (_serial != value) {
					_serial = value;
					OnPropertyChanged("Serial");
				}
			}
		}

		public string UsersFile {
			get {
				return _usersFile;
			}
			set {
				if (_usersFile != value) {
					_usersFile = value;
					OnPropertyChanged("UsersFile");
				}
			}
		}

		public string OrgPath {
			get {
				return _orgPath;
			}
			set {
				if (_orgPath != value) {
					_orgPath = value;
					OnPropertyChanged("OrgPath");
				}
			}
		}

		public string CultureName {
			get {
				return _cultureName;
			}
			set {
				if (_cultureName != value) {
					_cultureName = value;
					OnPropertyChanged("CultureName");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged with this object as sender and the given name; with no
		/// subscribers the null-conditional call does nothing.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
