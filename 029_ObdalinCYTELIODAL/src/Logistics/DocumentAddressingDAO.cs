/*
 * Builds a DocumentAddressing entity from one DataRow. Each column is looked up by its constant in
 * DocumentAddressing.Names and converted with DbConverter. The record holds three address and
 * contact reference pairs (delivering, invoicing and posting), plus the usual audit columns and a
 * folder reference. All of these are Guids apart from Version and the two dates. A null row goes
 * back to BaseDAO, and every property is set between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentAddressingDAO : BaseDAO<DocumentAddressing>
	{
		protected override DocumentAddressing GetObject(DataRow row, ResultState state)
		{
			// For a null row there is nothing to map, so the call is passed to BaseDAO's GetObject
			// and callers get whatever the base returns.
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentAddressing oDocumentAddressing = new DocumentAddressing();
			// The caller's ResultState is given to the new object before any property is set. New
			// columns must be assigned after this line and before EndBinding, like all the
			// existing ones.
			oDocumentAddressing.BeginBinding(state);

			// DataRow's string indexer throws ArgumentException when the table has no column of
			// that name, so the query behind this DAO must return every column listed here.
			oDocumentAddressing.Id = DbConverter.ToGuid( row[DocumentAddressing.Names.Id]);

			oDocumentAddressing.Version = DbConverter.ToInt32( row[DocumentAddressing.Names.Version]);

			oDocumentAddressing.Modified = DbConverter.ToDateTimeNullable( row[DocumentAddressing.Names.Modified]);

			oDocumentAddressing.ModifiedBy = DbConverter.ToGuid( row[DocumentAddressing.Names.ModifiedBy]);

			oDocumentAddressing.Created = DbConverter.ToDateTimeNullable( row[DocumentAddressing.Names.Created]);

			oDocumentAddressing.CreatedBy = DbConverter.ToGuid( row[DocumentAddressing.Names.CreatedBy]);

			oDocumentAddressing.Folder_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.Folder_Id]);

			oDocumentAddressing.DeliveringAddress_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.DeliveringAddress_Id]);

			oDocumentAddressing.DeliveringContact_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.DeliveringContact_Id]);

			oDocumentAddressing.InvoicingAddress_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.InvoicingAddress_Id]);

			oDocumentAddressing.InvoicingContact_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.InvoicingContact_Id]);

			oDocumentAddressing.PostingAddress_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.PostingAddress_Id]);

			oDocumentAddressing.PostingContact_Id = DbConverter.ToGuid( row[DocumentAddressing.Names.PostingContact_Id]);

			oDocumentAddressing.EndBinding();
			return oDocumentAddressing;
		}
	}
}
