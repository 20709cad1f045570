using System;
using System.Collections.Generic;
using System.Collections;
#if NHIBERNATE
using FirebirdSql.Data.FirebirdClient;
using NHibernate;
using NHibernate.SqlCommand;  
using System.Reflection.Emit;
#endif

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Obdalin.CYTELIO.OM.Logistics
{
    public class Tariff : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        #region GENERATED CODE

        private int _version;    private DateTime? _modified;    private Guid _modifiedBy;    private DateTime? _created;    private Guid _createdBy;    private Guid _folder_Id;    private Guid _currency_Id;    private string _code;    private string _name;    private int _index;

        public virtual int Version { get { return _version; } set { SetProperty<int>(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty<DateTime?>(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder == null ? _folder_Id : _folder.Id; } internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid Currency_Id { get { return _currency_Id; } set { SetProperty<Guid>(ref _currency_Id, Names.Currency_Id, value); } }
        public virtual string Code { get { return _code; } set { SetProperty<string>(ref _code, Names.Code, value); } }
        public virtual string Name { get { return _name; } set { SetProperty<string>(ref _name, Names.Name, value); } }
        public virtual int Index { get { return _index; } set { SetProperty<int>(ref _index, Names.Index, value); } }


        #region Object References

        Folder _folder;
        Currency _currency;
        IList<ItemTariff> _itemTariffs;

        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
            internal set { Set<Folder>(ref _folder, value, (p) => Folder_Id = p, false, Names.Folder); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency { get { return Bind<Currency>(ref _currency, Currency_Id, false, Names.Currency); } set { Set<Currency>(ref _currency, value, (p) => Currency_Id = p, false, Names.Currency); } }

        //Holds the list of ItemTariff for this object.
        [DbIgnore]
        [MetaInfo(PropertyName = "ItemTariffs", IsList = true, PropertyType = "ItemTariff", ReferenceColumn = "Tariff_Id", ColumnId = "Id")]
        public virtual IList<ItemTariff> ItemTariffs { get { return BindList<ItemTariff>(ref _itemTariffs, ItemTariff.Names.Tariff_Id, Id, true, null, Names.ItemTariffs); } set { SetList<IList<ItemTariff>>(ref _itemTariffs, value, true, Names.ItemTariffs); } }
        IList<Customer> _customers;
        [DbIgnore]
        [MetaInfo(PropertyName = "Customers", IsList = true, PropertyType = "Customer", ReferenceColumn = "Tariff_Id", ColumnId = "Id")]
        public virtual IList<Customer> Customers { get { return BindList<Customer>(ref _customers, BaseCustomer.Names.Tariff_Id, Id, true, null, Names.Customers); } set { SetList<IList<Customer>>(ref _customers, value, true, Names.Customers); } }
        #endregion


        #region Localization


        public virtual string[] LocalizedProperties { get { return new[] { Names.Name }; } }
        public virtual string[] LocalizedColumns { get { return new[] { LocData.Names.Name }; } }

        [DbIgnore]
        public string NameLocalized { get { return GetLocalizedValue(Names.Name, this.Name); } }

        #endregion



        #region Gets Fields Description
        // Gets Description of Fields
        public class Names
        {
            
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Currency_Id { get { return "Currency_Id"; } }
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string Index { get { return "Index"; } }
            public static string Folder
        {
             get { return "Folder"; }
        }
            
             public static string Currency
        {
             get { return "Currency"; }
        }
            public static string ItemTariffs { get { return "ItemTariffs"; } }
            public static string Customers { get { return "Customers"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }
        #endregion


        #region Mandatory Fields
        //Returns the list of mandatory Fields
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {new MandatoryField(Names.Code, typeof(string), "")
               ,new MandatoryField(Names.Name, typeof(string), "")

                };
            }
        }
        #endregion

        #region Clone Object
        /// <summary>
        /// This method clones the object Tariff
        /// </summary>
        /// <returns>Returns an independent copy of the Tariff object</returns>
        public Tariff CloneObject()
        {
            return new Tariff
            {
                Id = this.Id 
               ,  Version = this.Version
               ,  Modified = this.Modified 
               ,  ModifiedBy = this.ModifiedBy 
               ,  Created = this.Created 
               ,  CreatedBy = this.CreatedBy 
               ,  Folder_Id = this.Folder_Id 
               ,  Currency_Id = this.Currency_Id 
               ,  Code = this.Code 
               ,  Name = this.Name 
               ,  Index = this.Index 
            };

        }
        #endregion

        #region FasterCode Feature - Subcodes
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> lSubPropertyInfo = new List<SubPropertyInfo>();
            SubPropertyInfo info = new SubPropertyInfo();
            info.FieldReturn = CYTELIO.OM.Folder.Names.Code;
            info.ObjectPropertyType = typeof(Folder);
            info.PropertyReferenceFrom = Tariff.Names.Folder_Id;
            info.PropertyReferenceTo = CYTELIO.OM.Folder.Names.Id;
            info.PropertyName =Names.Folder;
            lSubPropertyInfo.Add(info);
                
            info = new SubPropertyInfo();
            info.FieldReturn = CYTELIO.OM.Currency.Names.Code;
            info.ObjectPropertyType = typeof(Currency);
            info.PropertyReferenceFrom = Tariff.Names.Currency_Id;
            info.PropertyReferenceTo = CYTELIO.OM.Currency.Names.Id;
            info.PropertyName =Names.Currency;
            lSubPropertyInfo.Add(info);
                

            return GetSubCode<Tariff>(Id, lSubPropertyInfo);
        }


        #region Mappings

    //Returns a List containig type of the one-to-one and one-to-many cascade deletes
    //The property name of subList must be filled correctly
    internal override IList<MapItem> GetMappings()
    {
        List<MapItem> mappings = new List<MapItem>();
                
            mappings.Add(new MapItem(Names.ItemTariffs, typeof(ItemTariff), ItemTariff.Names.Tariff_Id, Cascade.AllDeleteOrphan, true,true));
                return mappings;
    }
        #endregion
        #endregion
        #endregion

    }
}
