/*
 * Maps a single DataRow onto a new ALDimension, or passes a null row to the base DAO. Each column
 * named in ALDimension.Names is converted through DbConverter and assigned between
 * BeginBinding(state) and EndBinding. Order, MinimumLength, Length, Decimal and SubType come back
 * as nullable integers, while Version is read with the non-nullable ToInt32.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALDimensionDAO : BaseDAO<ALDimension>
	{
		protected override ALDimension GetObject(DataRow row, ResultState state)
		{
			// No object is built here for a missing row; the base GetObject decides the result for
			// null.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALDimension data = new ALDimension();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALDimension.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALDimension.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALDimension.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALDimension.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALDimension.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALDimension.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALDimension.Names.Folder_Id]);
			data.Order = DbConverter.ToInt32Nullable(row[ALDimension.Names.Order]);
			data.Code = DbConverter.ToString(row[ALDimension.Names.Code]);
			data.Name = DbConverter.ToString(row[ALDimension.Names.Name]);
			// Type, like MemoType below, goes through Convert.ToString before DbConverter.ToEnum
			// parses it into ALDimensionType.
			data.Type = DbConverter.ToEnum<ALDimensionType>(Convert.ToString(row[ALDimension.Names.Type]));
			data.MinimumLength = DbConverter.ToInt32Nullable(row[ALDimension.Names.MinimumLength]);
			data.Length = DbConverter.ToInt32Nullable(row[ALDimension.Names.Length]);
			data.Decimal = DbConverter.ToInt32Nullable(row[ALDimension.Names.Decimal]);
			data.IsLocked = DbConverter.ToBool(row[ALDimension.Names.IsLocked]);
			data.IsHidden = DbConverter.ToBool(row[ALDimension.Names.IsHidden]);
			data.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[ALDimension.Names.MemoType]));
			data.Memo = DbConverter.ToString(row[ALDimension.Names.Memo]);
			data.SubType = DbConverter.ToInt32Nullable(row[ALDimension.Names.SubType]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
