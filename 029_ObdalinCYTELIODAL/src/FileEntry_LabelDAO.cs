/*
 * Builds a FileEntry_Label link object from one DataRow, copying only its own Id and the FileEntry
 * and Label Guids; unlike most DAOs here, it reads no audit columns.
 */
using Obdalin.CYTELIO.OM;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class FileEntry_LabelDAO : BaseDAO<FileEntry_Label>
    {
        protected override FileEntry_Label GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            FileEntry_Label fileEntry_Label = new FileEntry_Label();
            fileEntry_Label.BeginBinding(state);

            fileEntry_Label.Id = DbConverter.ToGuid(row[FileEntry_Label.Names.Id]);
            fileEntry_Label.FileEntry_Id = DbConverter.ToGuid(row[FileEntry_Label.Names.FileEntry_Id]);
            // Both ends of the link are stored as Ids only; neither the file entry nor the label
            // is loaded.
            fileEntry_Label.Label_Id = DbConverter.ToGuid(row[FileEntry_Label.Names.Label_Id]);

            fileEntry_Label.EndBinding();
            return fileEntry_Label;
        }
    }
}
