/*
 * Holds a folder string and a path string, both fixed at construction and exposed read-only.
 */
namespace Obdalin.Database.Migration.Classes {
	internal class FolderInformation {
		private string _folder;
		private string _path;

		public FolderInformation(string folder, string path) {
			this._folder = folder;
			this._path = path;
		}
		public string Folder {
			get { return _folder; }
		}
		public string Path {
			get { return _path; }
		}
		
	}
}
