/*
 * Maps a DataRow to a DocumentDetailLink, which relates a ParentDocumentDetail_Id to a
 * DocumentDetail_Id. The link carries a DocumentDetailLinkType and two optional quantities besides
 * the audit and folder columns. A null row goes to the base class, and the assignments are
 * bracketed by BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentDetailLinkDAO : BaseDAO<DocumentDetailLink>
	{
		protected override DocumentDetailLink GetObject(DataRow row, ResultState state)
		{
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentDetailLink oDocumentDetailLink = new DocumentDetailLink();
			oDocumentDetailLink.BeginBinding(state);

			oDocumentDetailLink.Id = DbConverter.ToGuid( row[DocumentDetailLink.Names.Id]);

			oDocumentDetailLink.Version = DbConverter.ToInt32( row[DocumentDetailLink.Names.Version]);

			oDocumentDetailLink.Modified = DbConverter.ToDateTimeNullable( row[DocumentDetailLink.Names.Modified]);

			oDocumentDetailLink.ModifiedBy = DbConverter.ToGuid( row[DocumentDetailLink.Names.ModifiedBy]);

			oDocumentDetailLink.Created = DbConverter.ToDateTimeNullable( row[DocumentDetailLink.Names.Created]);

			oDocumentDetailLink.CreatedBy = DbConverter.ToGuid( row[DocumentDetailLink.Names.CreatedBy]);

			oDocumentDetailLink.Folder_Id = DbConverter.ToGuid( row[DocumentDetailLink.Names.Folder_Id]);

			// Both ends of the link are read as plain Guids, and this method makes no check of how
			// they relate.
			oDocumentDetailLink.ParentDocumentDetail_Id = DbConverter.ToGuid( row[DocumentDetailLink.Names.ParentDocumentDetail_Id]);

			oDocumentDetailLink.DocumentDetail_Id = DbConverter.ToGuid( row[DocumentDetailLink.Names.DocumentDetail_Id]);

			// The column value is first turned into text by Convert.ToString, so
			// ToEnum<DocumentDetailLinkType> always receives a string whatever the column's
			// database type. The stored text must be one that ToEnum can map onto that enum.
			oDocumentDetailLink.Type = DbConverter.ToEnum<DocumentDetailLinkType>( Convert.ToString(row[DocumentDetailLink.Names.Type]));

			// Quantity and Quantity2 use ToDecimalNullable, so unlike DocumentDetail.Quantity they
			// are nullable decimals on this entity.
			oDocumentDetailLink.Quantity = DbConverter.ToDecimalNullable( row[DocumentDetailLink.Names.Quantity]);

			oDocumentDetailLink.Quantity2 = DbConverter.ToDecimalNullable( row[DocumentDetailLink.Names.Quantity2]);

			oDocumentDetailLink.EndBinding();
			return oDocumentDetailLink;
		}
	}
}
