/*
 * Turns one data row from a licence attachment query into a LicenceAttachment object, reading each
 * column by the name held in LicenceAttachment.Names and converting it through DbConverter. A null
 * row is passed to the base class's GetObject along with the same state.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	///	Summary description for LicenceAttachmentDAO.
	/// </summary>
	public class LicenceAttachmentDAO : BaseGlobalDAO<LicenceAttachment>
	{
		#region Protected Methods

		/// <summary>
		/// Builds an OM from the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="state">The result state.</param>
		protected override LicenceAttachment GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				// A missing row is handed to the base implementation rather than building an empty
				// object here.
				return base.GetObject(null, state);
			}

			LicenceAttachment obj = new LicenceAttachment();

			// Every column assignment sits between BeginBinding and EndBinding, so any new column
			// should be read inside that pair.
			obj.BeginBinding(state);

			obj.Id = DbConverter.ToGuid(row[LicenceAttachment.Names.Id]);

			obj.Version = DbConverter.ToInt32(row[LicenceAttachment.Names.Version]);
			// Modified and Created go through the nullable converter, unlike the Guid and integer
			// columns.
			obj.Modified = DbConverter.ToDateTimeNullable(row[LicenceAttachment.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[LicenceAttachment.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[LicenceAttachment.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[LicenceAttachment.Names.CreatedBy]);
			obj.Licence_Id = DbConverter.ToGuid(row[LicenceAttachment.Names.Licence_Id]);
			obj.FileEntry_Id = DbConverter.ToGuid(row[LicenceAttachment.Names.FileEntry_Id]);
			// Type is read as a 16-bit integer.
			obj.Type = DbConverter.ToInt16(row[LicenceAttachment.Names.Type]);
			obj.EndBinding();

			return obj;
		}
		#endregion
	}
}
