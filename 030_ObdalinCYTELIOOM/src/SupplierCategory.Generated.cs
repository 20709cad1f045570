/*
 * Models a folder category with type code "S" that owns a list of suppliers, linked to it by a
 * SupplierCategory_Id column holding this category's Id. Both constructors set IType; the internal
 * one first calls BeginBinding with a result state. The supplier list is read through BindList and
 * replaced through SetList on the _suppliers field. CloneObject copies the scalar columns only,
 * and Names adds the collection name to the base set.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>A Supplier Category Entity</para>
    /// </summary>
    public class SupplierCategory : FolderCategory
    {
        /// <summary>
        /// Assigned to IType by both constructors; it marks this kind apart from the item-discount
        /// category's "I".
        /// </summary>
        public const string CategoryType = "S";

        private IList<Supplier> _suppliers;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SupplierCategory()
        {
            IType = SupplierCategory.CategoryType;
        }

        internal SupplierCategory(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = SupplierCategory.CategoryType;
        }

        #region Reference properties

        [DbIgnore]
        [MetaInfo(PropertyName = "Suppliers", IsList = true, PropertyType = "Supplier", ReferenceColumn = "SupplierCategory_Id", ColumnId = "Id")]
        public virtual IList<Supplier> Suppliers
        {
            // The key column name comes from BaseSupplier.Names rather than Supplier.Names;
            // suppliers are picked where that column equals this Id, and the result is held in
            // _suppliers.
            get { return this.BindList<Supplier>(ref _suppliers, BaseSupplier.Names.SupplierCategory_Id, Id, false, null, "Suppliers"); }
            set { this.SetList<IList<Supplier>>(ref _suppliers, value, false, "Suppliers"); }
        }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public SupplierCategory CloneObject()
        {
            // Built with the public constructor, so BeginBinding is not called on the copy;
            // _suppliers is not copied, so the clone does not share the source's list.
            return new SupplierCategory()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                IType = IType,
                Code = Code,
                Name = Name,
                IsHidden = IsHidden,
                MemoType = this.MemoType,
                Memo = Memo,
                Order = Order,
                BackColor = BackColor,
                ForeColor = ForeColor,
                SubType = SubType
            };
        }

        /// <summary>
        /// Names class for SupplierCategory
        /// </summary>
        public new class Names: FolderCategory.Names
        {
            #region Reference properties
            /// <summary>
            /// Entity Suppliers collection column name
            /// </summary>
            public static string Suppliers { get { return "Suppliers"; } }

            #endregion

            #region Sub Objects Collections

            #endregion
        }
    }
}
