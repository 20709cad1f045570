/*
 * Shows a localized summary label and forwards each change on a shared properties object as the
 * UpdateDefaultData event, with that object as sender. The properties constructor swaps in the
 * caller's object, moves the change handler onto it, then sets the label text for its culture
 * name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Obdalin.Database.Migration.UserControls {
	public partial class UC_Summary : UserControl {
		#region Localization
		private CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;
		private ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);
		#endregion
		public event EventHandler UpdateDefaultData;

		private Classes.SharedProperties usedProperties = new Classes.SharedProperties();

		public UC_Summary() {
			InitializeComponent();
			usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
		}
		public UC_Summary(Classes.SharedProperties properties) : this() {
			// Unhook from the instance the parameterless constructor created, so its changes no
			// longer raise the event.
			usedProperties.PropertyChanged -= UsedProperties_PropertyChanged;
			usedProperties = properties;
			usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
			UpdateLanguage();
		}

		private void UsedProperties_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			SetDefaultPropertiesInfo();
		}

		public void SetDefaultPropertiesInfo() {
			UpdateDefaultData(usedProperties, new EventArgs());
		}
		public void SetPropertiesInfo(Classes.SharedProperties properties) {
			usedProperties = properties;
		}

		internal void UpdateLanguage() {
			// Only "fr", "nl" and "en" get their own culture; any other name, such as "de", falls
			// back to English.
			switch (usedProperties.CultureName)
			{
				case "fr":
				CultureInfo = new CultureInfo("fr");
				break;
				case "nl":
				CultureInfo = new CultureInfo("nl");
				break;
				case "en":
				CultureInfo = new CultureInfo("en");
				break;
				default:
				CultureInfo = new CultureInfo("en");
				break;
			}
			lblInformation.Text = rm.GetString("lblSummary", CultureInfo);

		}
	}
}
