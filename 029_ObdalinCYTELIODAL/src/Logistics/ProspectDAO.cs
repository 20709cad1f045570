/*
 * Turns one data row into a new Prospect entity for BaseDAO<Prospect>. A null row goes to the base
 * implementation. Otherwise the entity is opened with BeginBinding(state), and each column is
 * looked up in Prospect.Names and converted by DbConverter. The entity is then closed with
 * EndBinding and returned.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ProspectDAO : BaseDAO<Prospect>
    {
        protected override Prospect GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is passed to the base implementation.
            if(row == null) return base.GetObject(null, state);
            Prospect _prospect = new Prospect();

            _prospect.BeginBinding(state);
            _prospect.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.Id]);
            _prospect.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.Prospect.Names.Version]);
            _prospect.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Prospect.Names.Modified]);
            _prospect.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.ModifiedBy]);
            _prospect.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Prospect.Names.Created]);
            _prospect.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.CreatedBy]);
            _prospect.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.Folder_Id]);
            // Third_Id and Agent_Id are copied as Guids only; no related object is loaded by this
            // mapping.
            _prospect.Third_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.Third_Id]);
            _prospect.Agent_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Prospect.Names.Agent_Id]);
            _prospect.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.Prospect.Names.Code]);
            // The three flags IsHidden, IsTemplate and IsLocked are each read with
            // DbConverter.ToBool.
            _prospect.IsHidden = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Prospect.Names.IsHidden]);
            _prospect.IsTemplate = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Prospect.Names.IsTemplate]);
            _prospect.IsLocked = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Prospect.Names.IsLocked]);
            // MemoType is stored as text: the cell goes through Convert.ToString and is parsed
            // into the MemoType enum, while Memo itself is read as a plain string.
            _prospect.MemoType = DbConverter.ToEnum<CYTELIO.OM.MemoType>(Convert.ToString(row[CYTELIO.OM.Logistics.Prospect.Names.MemoType]));
            _prospect.Memo = DbConverter.ToString(row[CYTELIO.OM.Logistics.Prospect.Names.Memo]);
            // VatApplicable is a nullable short, read with ToInt16Nullable.
            _prospect.VatApplicable = DbConverter.ToInt16Nullable(row[CYTELIO.OM.Logistics.Prospect.Names.VatApplicable]);

            _prospect.EndBinding();
            return _prospect;
        }

    }
}
