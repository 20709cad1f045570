/*
 * Defines a link row that pairs a FileEntry with a Label by their ids. It implements only IHasId,
 * so it has no version or audit columns. Both ids are mandatory, and each has a cached navigation
 * property read with Bind and written with Set. CloneObject copies the three stored values, and
 * GetSubCodes resolves only the label's Code.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using Obdalin;
    
    public class FileEntry_Label : BaseOM, IHasId
    {   
        #region entity properties

        private System.Guid _fileEntry_Id;
        public virtual System.Guid FileEntry_Id
        {
            get { return _fileEntry_Id; }
            set { SetProperty(ref _fileEntry_Id, Names.FileEntry_Id, value); }
        }

        private System.Guid _label_Id;
        public virtual System.Guid Label_Id
        {
            get { return _label_Id; }
            set { SetProperty(ref _label_Id, Names.Label_Id, value); }
        }

        #endregion

        /// <summary>
        /// Both entries are ids, so each passes its navigation property name as the third argument.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() {new MandatoryField("FileEntry_Id", typeof(System.Guid), "FileEntry") , new MandatoryField("Label_Id", typeof(System.Guid), "Label") }; } }
		
         #region "unmapped properties"
        /// <summary>
        /// Cached file. Bind gets it by ref with FileEntry_Id, and Set's lambda assigns
        /// FileEntry_Id. Label below follows the same pattern.
        /// </summary>
        private FileEntry _fileEntry;
        [DbIgnore]
        [MetaInfo(PropertyName = "FileEntry", ColumnId = "FileEntry_Id", PropertyType = "FileEntry")]
        public FileEntry FileEntry
        {
            get { return Bind(ref _fileEntry, FileEntry_Id, false, Names.FileEntry);}
            set { Set(ref _fileEntry, value, p => FileEntry_Id = p, false, Names.FileEntry);}
        }

        private Label _label;
        [DbIgnore]
        [MetaInfo(PropertyName = "Label", ColumnId = "Label_Id", PropertyType = "Label")]
        public Label Label
        {
            get { return Bind(ref _label, Label_Id, false, Names.Label);}
            set { Set(ref _label, value, p => Label_Id = p, false, Names.Label);}
        }
        #endregion
        #region Clone And Static Names

        /// <summary>
        /// Only Id and the two ids are copied. The cached _fileEntry and _label are not.
        /// </summary>
        public FileEntry_Label CloneObject()
            {
            return new FileEntry_Label()
              {
                Id = Id,
                FileEntry_Id = FileEntry_Id,
                Label_Id = Label_Id
            };
        }

        /// <summary>
        /// Matches Label_Id to Label.Id and returns the label's Code under the Label name. The file
        /// link is not looked up here.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();
            SubPropertyInfo f = new SubPropertyInfo();
            f.FieldReturn = Obdalin.CYTELIO.OM.Label.Names.Code;
            f.ObjectPropertyType = typeof(Label); 
            f.PropertyReferenceFrom = Names.Label_Id;
            f.PropertyReferenceTo = "Id";
            f.PropertyName = Names.Label;
            fields.Add(f);
            
            return GetSubCode<FileEntry_Label>(Id, fields);
        }
        

        #endregion
        

        

        /// <summary>
        /// Keys passed to SetProperty, Bind and Set. Each one equals its member's name.
        /// </summary>
        public class Names
        {
            public static string Id {get{ return "Id"; } }
            public static string FileEntry_Id {get{ return "FileEntry_Id"; } }
            public static string Label_Id {get{ return "Label_Id"; } }
            public static string FileEntry {get{ return "FileEntry";} }
            public static string Label {get{ return "Label";} }
        }
    }
}
