/*
 * Helpers for building Intrastat output: CreateIntrastatTable creates the declaration DBF through
 * the shared database with a fixed field layout, and PropertiesToDataTable copies a sequence of
 * objects into a DataTable with one column per property of the element type.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;


namespace Obdalin.Intrastat.Classes
{
    internal static class Tools
    {
        internal static int CreateIntrastatTable(SharedProperties prop, string file, string alias = null)
        {
            // With no alias given, a file such as "INTRA.DBF" is opened under the alias INTRA.
            if (alias == null)
                alias = System.IO.Path.GetFileNameWithoutExtension(file);

            // TRANSACT is one character wide unless IsLegislationLux holds or
            // IsIntrastatAfterOrEquals2022 holds for CivilPeriodTo, in which case it is two.
            int transact_size = 1;
            if (prop.IsLegislationLux() || prop.IsIntrastatAfterOrEquals2022(prop.CivilPeriodTo))
                transact_size = 2;

            // Each entry is name,type,width[,decimals]; e.g. weight,N,15,2 is numeric, 15 wide
            // with 2 decimals.
            string fields = "jnl,C,6;NUMBER,C,8;country,C,2;custid,C,10;family,C,1;TRANSACT,C," + transact_size +
                ";expedit,C,1;artid,C,1;lib,C,40;statid,C,8;dlvterm,C,3;REGIO,C,1;weight,N,15,2;qty,N,15,2;unit,C,10;" +
                "amount,N,15,2;origin,C,2;vatnumber,C,15;";
            return prop.database.CreateTable(file, alias, fields);
        }

        public static System.Data.DataTable PropertiesToDataTable<T>(this IEnumerable<T> source)
        {
            System.Data.DataTable table = new System.Data.DataTable();

            // Columns come from the static type T, not each item's runtime type, so properties
            // declared only on subclasses are not copied.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            foreach (System.ComponentModel.PropertyDescriptor prop in props)
            {
                DataColumn dc= table.Columns.Add(prop.Name, prop.PropertyType);
                dc.Caption = prop.DisplayName;
                dc.ReadOnly = prop.IsReadOnly;
            }
                
            foreach (T item in source)
            {
                DataRow row = table.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor prop in props)
                {
                    row[prop.Name] = prop.GetValue(item);
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
