/*
 * Turns one DataRow into a JournalLogLayout for BaseDAO<JournalLogLayout>. A null row goes to the
 * base GetObject. Otherwise a new object is opened for binding with the given ResultState. It is
 * filled column by column through the JournalLogLayout.Names constants and matching DbConverter
 * calls, then closed with EndBinding before it is returned.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class JournalLogLayoutDAO : BaseDAO<JournalLogLayout>
    {
        protected override JournalLogLayout GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            JournalLogLayout obj = new JournalLogLayout();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[JournalLogLayout.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[JournalLogLayout.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[JournalLogLayout.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[JournalLogLayout.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[JournalLogLayout.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[JournalLogLayout.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[JournalLogLayout.Names.Folder_Id]);
            // JournalLog_Id is read as a plain Guid, and no other row is loaded here.
            obj.JournalLog_Id = DbConverter.ToGuid(row[JournalLogLayout.Names.JournalLog_Id]);
            obj.Order = DbConverter.ToInt32(row[JournalLogLayout.Names.Order]);
            obj.Description = DbConverter.ToString(row[JournalLogLayout.Names.Description]);
            obj.File = DbConverter.ToString(row[JournalLogLayout.Names.File]);
            obj.Count = DbConverter.ToInt32(row[JournalLogLayout.Names.Count]);
            // Level and ArchiveType are the two enum columns: each value is turned into text by
            // Convert.ToString and then parsed by DbConverter.ToEnum into its own enum type.
            obj.Level = DbConverter.ToEnum<JournalLogLayoutLevel>(Convert.ToString(row[JournalLogLayout.Names.Level]));
            // RowNumberCount and VATNumberOfDecimals use the nullable integer converter, while
            // Order, Count, Compression and LayoutType use the plain one; each converter must
            // match the property's declared type.
            obj.RowNumberCount = DbConverter.ToInt32Nullable(row[JournalLogLayout.Names.RowNumberCount]);
            obj.VATNumberOfDecimals = DbConverter.ToInt32Nullable(row[JournalLogLayout.Names.VATNumberOfDecimals]);
            obj.ArchiveType = DbConverter.ToEnum<JournalLogArchiveType>(Convert.ToString(row[JournalLogLayout.Names.ArchiveType]));
            obj.LogoFilename = DbConverter.ToString(row[JournalLogLayout.Names.LogoFilename]);
            obj.BackgroundFilename = DbConverter.ToString(row[JournalLogLayout.Names.BackgroundFilename]);
            obj.PreviewFilename = DbConverter.ToString(row[JournalLogLayout.Names.PreviewFilename]);
            obj.IsLogoAllowed = DbConverter.ToBool(row[JournalLogLayout.Names.IsLogoAllowed]);
            obj.IsBackgroundAllowed = DbConverter.ToBool(row[JournalLogLayout.Names.IsBackgroundAllowed]);
            obj.IsCustomizable = DbConverter.ToBool(row[JournalLogLayout.Names.IsCustomizable]);
            obj.Compression = DbConverter.ToInt32(row[JournalLogLayout.Names.Compression]);
            obj.IsCommodity = DbConverter.ToBool(row[JournalLogLayout.Names.IsCommodity]);
            // LayoutType is read as a plain integer, not through ToEnum, so the stored number is
            // assigned without any enum parsing.
            obj.LayoutType = DbConverter.ToInt32(row[JournalLogLayout.Names.LayoutType]);

            obj.EndBinding();
            return obj;
        }
    }
}
