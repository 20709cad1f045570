/*
 * Turns one DataRow into an EntityImage that ties a file entry to an entity. Audit columns, the
 * Type text, Order, Entity_Id and FileEntry_Id are copied through DbConverter, and a null row is
 * left to BaseDAO.
 */
using Obdalin.CYTELIO.OM;
using System;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class EntityImageDAO : BaseDAO<EntityImage>
    {
        protected override EntityImage GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            EntityImage entityImage = new EntityImage();
            entityImage.BeginBinding(state);

            entityImage.Id = DbConverter.ToGuid(row[EntityImage.Names.Id]);
            entityImage.Version = DbConverter.ToInt32(row[EntityImage.Names.Version]);
            entityImage.Modified = DbConverter.ToDateTimeNullable(row[EntityImage.Names.Modified]);
            entityImage.ModifiedBy = DbConverter.ToGuid(row[EntityImage.Names.ModifiedBy]);
            entityImage.Created = DbConverter.ToDateTimeNullable(row[EntityImage.Names.Created]);
            entityImage.CreatedBy = DbConverter.ToGuid(row[EntityImage.Names.CreatedBy]);
            // Unlike the enum-typed Type columns in the custom class DAOs, this Type is kept as
            // plain text.
            entityImage.Type = DbConverter.ToString(row[EntityImage.Names.Type]);
            // Order goes through the non-nullable ToInt32 converter rather than a nullable one.
            entityImage.Order = DbConverter.ToInt32(row[EntityImage.Names.Order]);
            entityImage.Entity_Id = DbConverter.ToGuid(row[EntityImage.Names.Entity_Id]);
            entityImage.FileEntry_Id = DbConverter.ToGuid(row[EntityImage.Names.FileEntry_Id]);

            entityImage.EndBinding();
            return entityImage;
        }
    }
}
