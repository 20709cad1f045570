/*
 * Converts one DataRow into a DocumentDetail. The entity references a DocumentHeader and a
 * DocumentRow and holds a RowNumber, quantities, amounts, three flags, two GL transaction
 * references and an item unit. Columns are read by their DocumentDetail.Names constants, and each
 * DbConverter call matches the type of the property it fills. A null row goes to the base class,
 * and all assignments sit inside the BeginBinding/EndBinding bracket.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentDetailDAO : BaseDAO<DocumentDetail>
	{
		protected override DocumentDetail GetObject(DataRow row, ResultState state)
		{
			// A null row is passed straight to BaseDAO's GetObject.
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentDetail oDocumentDetail = new DocumentDetail();
			oDocumentDetail.BeginBinding(state);

			oDocumentDetail.Id = DbConverter.ToGuid( row[DocumentDetail.Names.Id]);

			oDocumentDetail.Version = DbConverter.ToInt32( row[DocumentDetail.Names.Version]);

			oDocumentDetail.Modified = DbConverter.ToDateTimeNullable( row[DocumentDetail.Names.Modified]);

			oDocumentDetail.ModifiedBy = DbConverter.ToGuid( row[DocumentDetail.Names.ModifiedBy]);

			oDocumentDetail.Created = DbConverter.ToDateTimeNullable( row[DocumentDetail.Names.Created]);

			oDocumentDetail.CreatedBy = DbConverter.ToGuid( row[DocumentDetail.Names.CreatedBy]);

			oDocumentDetail.Folder_Id = DbConverter.ToGuid( row[DocumentDetail.Names.Folder_Id]);

			// The header and row references are separate Guid columns, and each is read
			// independently of the other.
			oDocumentDetail.DocumentHeader_Id = DbConverter.ToGuid( row[DocumentDetail.Names.DocumentHeader_Id]);

			oDocumentDetail.DocumentRow_Id = DbConverter.ToGuid( row[DocumentDetail.Names.DocumentRow_Id]);

			// RowNumber uses the non-nullable ToInt32, while Format and CompositionLevel use
			// ToInt32Nullable. Changing a converter means changing the property type on
			// DocumentDetail too, or the assignment will not compile.
			oDocumentDetail.RowNumber = DbConverter.ToInt32( row[DocumentDetail.Names.RowNumber]);

			oDocumentDetail.Format = DbConverter.ToInt32Nullable( row[DocumentDetail.Names.Format]);

			// Quantity, NextTotalQuantity, Amount and CostAmount all use the non-nullable
			// ToDecimal. These are read as stored, and none is computed from another here.
			oDocumentDetail.Quantity = DbConverter.ToDecimal( row[DocumentDetail.Names.Quantity]);

			oDocumentDetail.NextTotalQuantity = DbConverter.ToDecimal( row[DocumentDetail.Names.NextTotalQuantity]);

			oDocumentDetail.Amount = DbConverter.ToDecimal( row[DocumentDetail.Names.Amount]);

			oDocumentDetail.CostAmount = DbConverter.ToDecimal( row[DocumentDetail.Names.CostAmount]);

			oDocumentDetail.IsClosed = DbConverter.ToBool( row[DocumentDetail.Names.IsClosed]);

			oDocumentDetail.IsFreeItem = DbConverter.ToBool( row[DocumentDetail.Names.IsFreeItem]);

			oDocumentDetail.IsGlobalDiscountItem = DbConverter.ToBool( row[DocumentDetail.Names.IsGlobalDiscountItem]);

			// GLTrans_Id and GLTrans2_Id are two independent references read from two columns.
			oDocumentDetail.GLTrans_Id = DbConverter.ToGuid( row[DocumentDetail.Names.GLTrans_Id]);

			oDocumentDetail.GLTrans2_Id = DbConverter.ToGuid( row[DocumentDetail.Names.GLTrans2_Id]);

			oDocumentDetail.CompositionLevel = DbConverter.ToInt32Nullable( row[DocumentDetail.Names.CompositionLevel]);

			oDocumentDetail.ItemUnit_Id = DbConverter.ToGuid( row[DocumentDetail.Names.ItemUnit_Id]);

			oDocumentDetail.EndBinding();
			return oDocumentDetail;
		}
	}
}
