/*
 * Collects file entries from the data layer: every non-deleted-root "VI" file found by walking its
 * directory tree, a single entry by id, and the total size of non-deleted entries in a folder's
 * database. GetVIFiles locates the root and hands it to GetFiles, which recurses through
 * BmBaseEntry.GetChildren. GetTotalSize turns a shared connection on for the folder's database and
 * turns it off in a finally block, even if the query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Beam {
    using BaseEntry = Obdalin.CYTELIO.OM.BaseEntry;
    using DirectoryEntry = Obdalin.CYTELIO.OM.DirectoryEntry;
    using FileEntry = Obdalin.CYTELIO.OM.FileEntry;
    using Folder = Obdalin.CYTELIO.OM.Global.Folder;
	public class BmFileEntry {

		internal static List<FileEntry> GetVIFiles() {
			IList<DirectoryEntry> folders = new DirectoryEntryDAO().CreateCriteria().Add(Condition.Eq(BaseEntry.Names.Name, "VI")).Add(Condition.IsNull(BaseEntry.Names.Parent_Id)).Add(Condition.Eq(BaseEntry.Names.Deleted, false)).List<DirectoryEntry>();
			if (folders.IsNullOrEmpty()) return null;
			// Only a non-deleted top-level entry named "VI" qualifies; none gives null rather than an empty
			// list, more than one throws.
			if (folders.Count > 1) throw new Exception("Multiple VI directory found in FileEntry");
			return GetFiles(folders[0]);
		}

		private static List<FileEntry> GetFiles(DirectoryEntry dir) {
			List<FileEntry> files = new List<FileEntry>();
			IList<BaseEntry> childrendEntry = BmBaseEntry.GetChildren(dir);
			if (childrendEntry == null) return files;
			// Walking backwards lets RemoveAt drop files without shifting indexes not yet visited,
			// so only non-file children remain afterwards.
			for (int i = childrendEntry.Count - 1; i >= 0; i--) {
				if (childrendEntry.ElementAt(i) is FileEntry) {
					files.Add((FileEntry)childrendEntry.ElementAt(i));
					childrendEntry.RemoveAt(i);
				}
			}
			if (childrendEntry.Count == 0) return files; // no children or no more directory, stop here
			foreach (var child in childrendEntry) {
				// The cast assumes every non-file child is a DirectoryEntry; anything else throws
				// InvalidCastException.
				files.AddRange(GetFiles((DirectoryEntry)child));
			}
			return files;
		}

        internal static FileEntry Load(Guid Id) {
			return new FileEntryDAO().Load(Id);
		}


		public static long GetTotalSize(Folder folder) {
			try {
				string dbName = folder.Root.DBName;
				var connectionInfo = DALEngine.ConnectionOM.Clone();
				connectionInfo.DatabaseName = dbName;
				DALEngine.CurrentContext.SetSharedConnection(dbName);
				DALEngine.CurrentContext.ActiveSharedConnection(true);
				return new FileEntryDAO().CreateCriteria()
					.Add(Condition.Eq(BaseEntry.Names.Deleted, false))
					.SetProjection(Projections.Sum(BaseEntry.Names.Size))
					.UniqueResult<long>();
			}
			finally {
				DALEngine.CurrentContext.ActiveSharedConnection(false);
			}
		}
	}
}
