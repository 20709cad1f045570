/*
 * Maps one DataRow to a DocumentBuyer that carries only the shared audit columns and Folder_Id. It
 * follows the same pattern as the other DAOs: a null row goes to BaseDAO, and the assignments sit
 * between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentBuyerDAO : BaseDAO<DocumentBuyer>
	{
		protected override DocumentBuyer GetObject(DataRow row, ResultState state)
		{
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentBuyer oDocumentBuyer = new DocumentBuyer();
			oDocumentBuyer.BeginBinding(state);

			// Id and the user and folder references are read with ToGuid, Version with ToInt32,
			// and Modified and Created with the nullable date converter.
			oDocumentBuyer.Id = DbConverter.ToGuid( row[DocumentBuyer.Names.Id]);

			oDocumentBuyer.Version = DbConverter.ToInt32( row[DocumentBuyer.Names.Version]);

			oDocumentBuyer.Modified = DbConverter.ToDateTimeNullable( row[DocumentBuyer.Names.Modified]);

			oDocumentBuyer.ModifiedBy = DbConverter.ToGuid( row[DocumentBuyer.Names.ModifiedBy]);

			oDocumentBuyer.Created = DbConverter.ToDateTimeNullable( row[DocumentBuyer.Names.Created]);

			oDocumentBuyer.CreatedBy = DbConverter.ToGuid( row[DocumentBuyer.Names.CreatedBy]);

			oDocumentBuyer.Folder_Id = DbConverter.ToGuid( row[DocumentBuyer.Names.Folder_Id]);

			oDocumentBuyer.EndBinding();
			return oDocumentBuyer;
		}
	}
}
