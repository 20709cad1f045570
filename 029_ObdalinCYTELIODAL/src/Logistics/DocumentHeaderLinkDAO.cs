/*
 * Maps a DataRow to a DocumentHeaderLink, which pairs ParentDocumentHeader_Id with
 * DocumentHeader_Id, along with the audit columns and Folder_Id. A null row is passed to BaseDAO,
 * and the assignments sit between BeginBinding and EndBinding, as in the other DAOs.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentHeaderLinkDAO : BaseDAO<DocumentHeaderLink>
	{
		protected override DocumentHeaderLink GetObject(DataRow row, ResultState state)
		{
			// With a null row, the result is whatever BaseDAO's GetObject returns.
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentHeaderLink oDocumentHeaderLink = new DocumentHeaderLink();
			oDocumentHeaderLink.BeginBinding(state);

			oDocumentHeaderLink.Id = DbConverter.ToGuid( row[DocumentHeaderLink.Names.Id]);

			oDocumentHeaderLink.Version = DbConverter.ToInt32( row[DocumentHeaderLink.Names.Version]);

			oDocumentHeaderLink.Modified = DbConverter.ToDateTimeNullable( row[DocumentHeaderLink.Names.Modified]);

			oDocumentHeaderLink.ModifiedBy = DbConverter.ToGuid( row[DocumentHeaderLink.Names.ModifiedBy]);

			oDocumentHeaderLink.Created = DbConverter.ToDateTimeNullable( row[DocumentHeaderLink.Names.Created]);

			oDocumentHeaderLink.CreatedBy = DbConverter.ToGuid( row[DocumentHeaderLink.Names.CreatedBy]);

			oDocumentHeaderLink.Folder_Id = DbConverter.ToGuid( row[DocumentHeaderLink.Names.Folder_Id]);

			// Both header references are copied as Guids exactly as stored. This method does not
			// compare them or look up either header.
			oDocumentHeaderLink.ParentDocumentHeader_Id = DbConverter.ToGuid( row[DocumentHeaderLink.Names.ParentDocumentHeader_Id]);

			oDocumentHeaderLink.DocumentHeader_Id = DbConverter.ToGuid( row[DocumentHeaderLink.Names.DocumentHeader_Id]);

			oDocumentHeaderLink.EndBinding();
			return oDocumentHeaderLink;
		}
	}
}
