/*
 * Converts data between domain objects and the storage models, which keep most values as strings.
 * Preferences and file entries going to storage take their User_Id from the shared
 * DALEngine.CurrentContext.GlobalUserId, so that context must be set before these methods are
 * called. Dates are written as "dd:MM:yyyy HH:mm:ss" text and CreateDateTime parses that same
 * layout back when a storage FileEntry is turned into a global domain FileEntry. Label links and
 * entity images only go from domain to storage, with their Guid ids written as strings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    internal class Transformer
    {
        #region User Preference

        /// <summary>
        /// The preference type is stored as its Int16 number in text form, and the value goes into
        /// the one column that matches that type.
        /// </summary>
        internal static DAL.Models.Preference TransferData(OM.Preference preference)
        {
            DAL.Models.Preference p = new DAL.Models.Preference()
            {
                Id = preference.Id.ToString(),
                User_Id = Convert.ToString(DALEngine.CurrentContext.GlobalUserId),
                Key = Convert.ToString(preference.Key),
                Type = Convert.ToString((Int16)preference.Type),
                Index = Convert.ToString(preference.Index)
            };

            // NotSet and any type not listed leave every Value column unset, so only the key, type
            // and index are stored.
            switch (preference.Type)
            {
                case PreferenceType.NotSet:
                    break;
                case PreferenceType.String:
                    p.ValueString = Convert.ToString(preference.Value);
                    break;
                // Booleans share the integer column with Int32, so Type is the only field that
                // tells the two apart when the value is read back.
                case PreferenceType.Boolean:
                    p.ValueInt = Convert.ToString(preference.Value);
                    break;
                case PreferenceType.Int32:
                    p.ValueInt = Convert.ToString(preference.Value);
                    break;
                case PreferenceType.Decimal:
                    p.ValueDecimal = Convert.ToString(preference.Value);
                    break;
                case PreferenceType.DateTime:
                    p.ValueDateTime = Convert.ToString(preference.Value);
                    break;
                case PreferenceType.Guid:
                    p.ValueGuid = Convert.ToString(preference.Value);
                    break;
                default: break;
            }

            return p;
        }


        #endregion

        #region File Entries

        /// <summary>
        /// Maps the unqualified BaseEntry without Licence_Id, Folder_Id or Deleted, and it is the
        /// only mapping here that marks the result Local.
        /// </summary>
        internal static Models.FileEntry TransferData(BaseEntry entry)
        {
            Models.FileEntry f = new Models.FileEntry();
            f.Id = entry.Id.ToString();
            f.IType = entry.IType;
            f.User_Id = Convert.ToString(DALEngine.CurrentContext.GlobalUserId);
            // When IsSet() is false the id is stored as an empty string, which the reverse mapping
            // turns into Guid.Empty.
            f.Parent_Id = entry.Parent_Id.IsSet() ? Convert.ToString(entry.Parent_Id) : string.Empty;
            f.Name = Convert.ToString(entry.Name);
            f.Extension = Convert.ToString(entry.Extension);
            f.Size = Convert.ToString(entry.Size);
            f.Storage = Convert.ToString(entry.Storage);
            f.Visibility = Convert.ToString(entry.Visibility);
            f.Thumbnail = DbConverter.ByteArrayToString(entry.Thumbnail);
            f.Comment = Convert.ToString(entry.Comment);
            f.IsMain = Convert.ToString(entry.IsMain);
            f.IsMetaData = Convert.ToString(entry.IsMetaData);
            f.OrderNumber = Convert.ToString(entry.OrderNumber);
            // A null Created becomes an empty string, which CreateDateTime reads back as null. In
            // a custom format string ':' is the culture's time separator, so the text matches what
            // CreateDateTime splits on only while that separator is ':'.
            f.Created = entry.Created == null ? string.Empty : string.Format("{0:dd:MM:yyyy HH:mm:ss}", entry.Created);
            f.Modified = entry.Modified == null ? string.Empty : string.Format("{0:dd:MM:yyyy HH:mm:ss}", entry.Modified);
            f.Local = true;

            return f;
        }

        /// <summary>
        /// Maps the global entry, which also carries licence, folder and deleted state, and leaves
        /// Local at its default value.
        /// </summary>
        internal static Models.FileEntry TransferData(OM.Global.BaseEntry entry)
        {
            Models.FileEntry f = new Models.FileEntry();
            f.Id = entry.Id.ToString();
            f.IType = entry.IType;
            f.User_Id = Convert.ToString(DALEngine.CurrentContext.GlobalUserId);
            f.Parent_Id = entry.Parent_Id.IsSet() ? Convert.ToString(entry.Parent_Id) : string.Empty;
            f.Licence_Id = entry.Licence_Id.IsSet() ? Convert.ToString(entry.Licence_Id) : string.Empty;
            f.Folder_Id = entry.Folder_Id.IsSet() ? Convert.ToString(entry.Folder_Id) : string.Empty;
            f.Name = Convert.ToString(entry.Name);
            f.Extension = Convert.ToString(entry.Extension);
            f.Size = Convert.ToString(entry.Size);
            f.Storage = Convert.ToString(entry.Storage);
            f.Visibility = Convert.ToString(entry.Visibility);
            f.Thumbnail = DbConverter.ByteArrayToString(entry.Thumbnail);
            f.Comment = Convert.ToString(entry.Comment);
            f.IsMetaData = Convert.ToString(entry.IsMetaData);
            f.IsMain = Convert.ToString(entry.IsMain);
            f.OrderNumber = Convert.ToString(entry.OrderNumber);
            f.Deleted = Convert.ToString(entry.Deleted);
            f.Created = entry.Created == null ? string.Empty : string.Format("{0:dd:MM:yyyy HH:mm:ss}", entry.Created);
            f.Modified = entry.Modified == null ? string.Empty : string.Format("{0:dd:MM:yyyy HH:mm:ss}", entry.Modified);

            return f;
        }

        internal static OM.Global.FileEntry TransferData(Models.FileEntry entry)
        {
            // Id has no empty check, so new Guid throws on a missing or malformed id. Every other
            // id, number and enum value falls back to Guid.Empty, null or a default when its
            // string is null or empty. Thumbnail is decoded with the DbConverter call that pairs
            // with ByteArrayToString.
            OM.Global.FileEntry f = new OM.Global.FileEntry
            {
                Id = new Guid(entry.Id),
                IType = entry.IType,
                User_Id = string.IsNullOrEmpty(entry.User_Id) ? Guid.Empty : new Guid(entry.User_Id),
                Parent_Id = string.IsNullOrEmpty(entry.Parent_Id) ? Guid.Empty : new Guid(entry.Parent_Id),
                Licence_Id = string.IsNullOrEmpty(entry.Licence_Id) ? Guid.Empty : new Guid(entry.Licence_Id),
                Folder_Id = string.IsNullOrEmpty(entry.Folder_Id) ? Guid.Empty : new Guid(entry.Folder_Id),
                Name = entry.Name,
                Extension = entry.Extension,
                Size = string.IsNullOrEmpty(entry.Size) ? (long?)null : DbConverter.ToInt64Nullable(entry.Size),
                Storage = string.IsNullOrEmpty(entry.Storage) ? default(OM.FileEntryStorage) : DbConverter.ToEnum<OM.FileEntryStorage>(entry.Storage),
                Visibility = string.IsNullOrEmpty(entry.Visibility) ? 0 : DbConverter.ToInt32(entry.Visibility),
                Thumbnail = string.IsNullOrEmpty(entry.Thumbnail) ? null : DbConverter.ToByteArray(entry.Thumbnail),
                Comment = entry.Comment,
                IsMetaData = DbConverter.ToBool(entry.IsMetaData),
                IsMain = DbConverter.ToBool(entry.IsMain),
                OrderNumber = string.IsNullOrEmpty(entry.OrderNumber) ? (int?)null : DbConverter.ToInt32Nullable(entry.OrderNumber),
                Deleted = DbConverter.ToBool(entry.Deleted),
                Created = CreateDateTime(entry.Created),
                Modified = CreateDateTime(entry.Modified)
            };

            return f;
        }

        /// <summary>
        /// Parses only the "dd:MM:yyyy HH:mm:ss" text written by the mappings above, and any other
        /// shape gives null instead of an exception.
        /// </summary>
        public static DateTime? CreateDateTime(string dateValue)
        {
            if (string.IsNullOrEmpty(dateValue))
                return null;
            else
            {
                // Exactly one date part and one time part must remain after empty pieces from
                // repeated spaces are dropped.
                string[] dat = dateValue.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (dat.Length != 2)
                    return null;
                else
                {

                    // The date part must split into exactly three pieces, read as day, month and
                    // year in that order.
                    string[] d = dat[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                    if (d.Length != 3)
                        return null;
                    else
                    {
                        string[] t = dat[1].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        // The date pieces are reversed into the year, month, day order that the
                        // constructor expects, and the time "14:07:09" gives hours 14, minutes 7
                        // and seconds 9. Counts that fit but values out of range, such as month
                        // 13, make the DateTime constructor throw ArgumentOutOfRangeException.
                        if (t.Length != 3)
                            return null;
                        else
                            return new DateTime(DbConverter.GetInt32(d[2]), DbConverter.GetInt32(d[1]), DbConverter.GetInt32(d[0]), DbConverter.GetInt32(t[0]),DbConverter.GetInt32(t[1]),DbConverter.GetInt32(t[2]));
                    }
                }
            }
        }

        /// <summary>
        /// Copies the three Guid ids as strings, with no empty-id handling.
        /// </summary>
        internal static Models.FileEntry_Label TransferData(FileEntry_Label entry)
        {
            Models.FileEntry_Label f = new Models.FileEntry_Label
            {
                Id = entry.Id.ToString(),
                FileEntry_Id = entry.FileEntry_Id.ToString(),
                Label_Id = entry.Label_Id.ToString()
            };

            return f;
        }

        /// <summary>
        /// Order goes through Convert.ToString, while Type is copied unchanged.
        /// </summary>
        internal static Models.EntityImage TransferData(EntityImage entry)
        {
            Models.EntityImage f = new Models.EntityImage
            {
                Id = entry.Id.ToString(),
                Type = entry.Type,
                Order = Convert.ToString(entry.Order),
                Entity_Id = entry.Entity_Id.ToString(),
                FileEntry_Id = entry.FileEntry_Id.ToString()
            };

            return f;
        }

        #endregion

    }

}
