/*
 * Maps one row onto a new EfffSocMapping. The object is bound with the supplied state, DbConverter
 * converts each column into its property, and EndBinding runs before the object is returned. A
 * null row is passed to the base GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier EFFFSOCMAPPING.
    /// </summary>
    public class EfffSocMappingDAO : BaseDAO<EfffSocMapping>
    {
        protected override EfffSocMapping GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            EfffSocMapping obj = new EfffSocMapping();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[EfffSocMapping.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[EfffSocMapping.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[EfffSocMapping.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[EfffSocMapping.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[EfffSocMapping.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[EfffSocMapping.Names.CreatedBy]);
            // LineType is read as an int, while Type and Destination are kept as strings.
            obj.LineType = DbConverter.ToInt32(row[EfffSocMapping.Names.LineType]);
            obj.Type = DbConverter.ToString(row[EfffSocMapping.Names.Type]);
            obj.Destination = DbConverter.ToString(row[EfffSocMapping.Names.Destination]);
            // ALAccount_Id and EfffMapping_Id are read as Guids. IsDetail is a bool read between
            // them and the worker text fields.
            obj.ALAccount_Id = DbConverter.ToGuid(row[EfffSocMapping.Names.ALAccount_Id]);
            obj.EfffMapping_Id = DbConverter.ToGuid(row[EfffSocMapping.Names.EfffMapping_Id]);
            obj.IsDetail = DbConverter.ToBool(row[EfffSocMapping.Names.IsDetail]);
            // INSS, WorkerFirstName, WorkerName and Name are copied as plain strings, with no
            // format check here.
            obj.INSS = DbConverter.ToString(row[EfffSocMapping.Names.INSS]);
            obj.WorkerFirstName = DbConverter.ToString(row[EfffSocMapping.Names.WorkerFirstName]);
            obj.WorkerName = DbConverter.ToString(row[EfffSocMapping.Names.WorkerName]);
            obj.Name = DbConverter.ToString(row[EfffSocMapping.Names.Name]);
            obj.EndBinding();

            return obj;
        }
    }
}
