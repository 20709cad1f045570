/*
 * Maps the columns of a contact electronic row onto a ContactElectronic-derived object supplied by
 * the caller, one column at a time. It also serves as a generic base DAO whose own factory methods
 * build nothing. The caller creates the object and handles any binding; GetContactElectronic only
 * assigns properties.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CONTACTELECTRONIC.
    /// </summary>
    public class ContactElectronicGenericDAO<T> : BaseDAO<T>
    {

        internal void GetContactElectronic<T>(DataRow row, T contactElectronic)
            where T : ContactElectronic
        {
            // With a null row the method returns without touching the object, so the object keeps
            // whatever values it already had.
            if (row == null)
                return;
            contactElectronic.Id = DbConverter.ToGuid(row[ContactElectronic.Names.Id]);
            contactElectronic.Version = DbConverter.ToInt32(row[ContactElectronic.Names.Version]);
            contactElectronic.Modified = DbConverter.ToDateTimeNullable(row[ContactElectronic.Names.Modified]);
            contactElectronic.ModifiedBy = DbConverter.ToGuid(row[ContactElectronic.Names.ModifiedBy]);
            contactElectronic.Created = DbConverter.ToDateTimeNullable(row[ContactElectronic.Names.Created]);
            contactElectronic.CreatedBy = DbConverter.ToGuid(row[ContactElectronic.Names.CreatedBy]);
            contactElectronic.Folder_Id = DbConverter.ToGuid(row[ContactElectronic.Names.Folder_Id]);
            contactElectronic.Contact_Id = DbConverter.ToGuid(row[ContactElectronic.Names.Contact_Id]);
            contactElectronic.IType = DbConverter.ToString(row[ContactElectronic.Names.IType]);
            // IsDefault and ElectronicType use non-nullable converters, while Modified and Created
            // above use the nullable date converter.
            contactElectronic.IsDefault = DbConverter.ToBool(row[ContactElectronic.Names.IsDefault]);
            contactElectronic.ElectronicType = DbConverter.ToInt32(row[ContactElectronic.Names.ElectronicType]);
            contactElectronic.Value = DbConverter.ToString(row[ContactElectronic.Names.Value]);
        }

        /// <summary>
        /// Returns default(T) unless a subclass overrides it; default(T) is null when T is a class.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }

        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
