/*
 * Reads, lists, creates, updates and deletes folders through the inherited connection. On failure
 * it copies the server's error into Error and returns null or false. Path lookups split a
 * backslash-separated path and walk it one level at a time: Get resolves each segment with the
 * protected get, which filters List results by name, and Create(path) does the same walk but posts
 * any level that is missing. Each level's id becomes the parent_id of the next, so segments are
 * resolved strictly in order from the top down.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class FolderDAO : IDAO
    {
        public FolderDAO(Connection connection)
            : base(connection)
        {
        }

        public Folder Get(int id)
        {
            Url url = new Url(connection, "v1/folders" + "/" + id);

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Folder>();
            }
            
             Error = result.Error();
            return null;
        }

        /// <summary>
        /// Requests the folder tree for id from the v2 tree endpoint and returns it as an array, or
        /// null with Error set.
        /// </summary>
        public Array<Folder> GetTree(int id)
        {
            Url url = new Url(connection, "v2/folders/tree" + "/" + id);

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Array<Folder>();
            }
                        
            Error = result.Error();
            return null;
        }
        
        /// <summary>
        /// Resolves a path such as "\\A\\B" level by level: A is looked up under parent_id (0 by
        /// default), then B under A's id, and B is returned. A missing level returns null. An empty
        /// or separator-only name leaves the loop unrun, so the result is null.
        /// </summary>
        public Folder Get(string name, int type, string group, int? parent_id = 0)
        {
            // ICI, la hierarchie est de la forme \\folder\subfolder\..];
            string[] hierarchy = name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            Folder current = null;
            for (int index = 0; index < hierarchy.Length; index++)
            {
                string folder_name = hierarchy[index];
                current = get(type, group, folder_name, parent_id);
                if (current == null)
                    return null;
                parent_id = current.id;
            }

            return current;
        }
        
        /// <summary>
        /// Lists candidates with the same type, group, name and parent filters, then checks the
        /// names again locally. Both sides are trimmed and upper-cased, so " reports " matches
        /// "Reports". Entries with no name are skipped and the first match wins. Returns null when
        /// nothing matches or List failed; only a List failure sets Error.
        /// </summary>
        protected Folder get(int type, string group, string name, int? parent_id)
        {
            // Try to get the destination folder.
            Array<Folder> folders = List(type : type, group : group, name : name, parent_id : parent_id);

            if (folders != null && folders.Count > 0)
            {
                for (int index = 0; index < folders.Count; index++)
                {
                    string curname = folders[index].name;
                    if (string.IsNullOrEmpty(curname))
                        continue;
                    if (curname.ToUpperInvariant().Trim().CompareTo(name.ToUpperInvariant().Trim()) == 0)
                        return folders[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a v1/folders query from every filter, including cursor and limit for paging, and
        /// returns the matching folders or null with Error set.
        /// </summary>
        public Array<Folder> List(
            int? type = null, string  group = null, string name = null,
            int? parent_id = null, int? cursor = null, int? limit = null
            )
        {
            Url url = new Url(connection, "v1/folders");
            url.Add("group", group);
            url.Add("name", name);
            url.Add("type", type);
            url.Add("parent_id", parent_id);
            url.Add("cursor", cursor);
            url.Add("limit", limit);

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Array<Folder>();
            }

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Sends folder with PUT to v1/folders/{id}; restore goes into the query string only when
        /// the caller supplies a value.
        /// </summary>
        public Folder Update(int id, FolderBase folder, bool? restore = default)
        {
            Url url = new Url(connection, "v1/folders" + "/" + id);
            if(restore != null )
                url.Add("restore", restore.Value);
            Result result = connection.Query("PUT", url.ToUri(), folder);
            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Folder>();
            }

            Error = result.Error();
            return null;
        }

        public Folder Create(FolderBase folder)
        {
            Url url = new Url(connection, "v1/folders");
            Result result = connection.Query("POST", url.ToUri(), folder);
            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Folder>();
            }

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Makes sure every level of a backslash path exists, creating missing levels in order, and
        /// returns the deepest folder. A null or empty path returns null at once. If a creation
        /// fails the method returns null, and folders already created for earlier segments stay on
        /// the server.
        /// </summary>
        public Folder Create(string path, int type, string group, int? parent_id = 0)
        {
            if (string.IsNullOrEmpty(path))
                return null;
                
            string[] hierarchy = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            Folder current = null;
            for (int index = 0; index < hierarchy.Length; index++)
            {
                // Try to get the destination folder.
                string name = hierarchy[index];
                // name holds no backslash, so this Get walks a single level and amounts to one
                // lookup under parent_id.
                current = Get(name, type, group, parent_id);
                if (current == null)
                {
                    // Only a null parent_id leaves parent_id unset on the new folder; the default
                    // 0 is a value and is written.
                    Folder folder = new Folder
                    {
                        type = type,
                        group = group,
                        name = name
                    };
                    // We write parent ONLY if it IS valid (!default)
                    if (parent_id.HasValue)
                        folder.parent_id = parent_id.Value;
                    current = Create(folder);
                }
                if (current == null)
                    return null;
                parent_id = current.id;
            }

            return current;
        }

        public bool Delete(int id)
        {
            Url url = new Url(connection, "v1/folders" + "/" + id);

            Result result = connection.Query("DELETE", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return true;
            }

            Error = result.Error();
            return false;
        }
    }
}
