/*
 * Models a folder category with type code "I" that owns two child collections, items and
 * discounts, each linked to it by an ItemDiscountCategory_Id column holding this category's Id.
 * Both constructors stamp the type code into IType; the internal one first calls BeginBinding with
 * a result state. Each collection is read through BindList and replaced through SetList, with its
 * backing field passed by reference so those helpers can fill or swap it. CloneObject builds a
 * fresh instance that carries over only the scalar columns. The nested Names class adds the two
 * collection names to the inherited name set.
 */
using Obdalin.CYTELIO.OM.Logistics;
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>A Item Discount Category Entity</para>
    /// </summary>
    public class ItemDiscountCategory : FolderCategory
    {
        /// <summary>
        /// Written into IType by every constructor here; it marks this kind apart from other
        /// FolderCategory kinds, such as the supplier category's "S".
        /// </summary>
        public const string CategoryType = "I";

        private IList<Item> _items;
        private IList<Discount> _discounts;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ItemDiscountCategory()
        {
            IType = ItemDiscountCategory.CategoryType;
        }

        internal ItemDiscountCategory(ResultState state = ResultState.None)
        {
            // BeginBinding runs before IType is assigned, so the type code is set whatever state
            // the binding starts in.
            BeginBinding(state);
            IType = ItemDiscountCategory.CategoryType;
        }

        #region Reference properties

        [DbIgnore]
        [MetaInfo(PropertyName = "Items", IsList = true, PropertyType = "Item", ReferenceColumn = "ItemDiscountCategory_Id", ColumnId = "Id")]
        public virtual IList<Item> Items
        {
            // Children are selected by matching Item's ItemDiscountCategory_Id column against this
            // Id; the result is held in _items, which is passed by reference, and the string
            // "Items" matches Names.Items.
            get { return this.BindList<Item>(ref _items, Item.Names.ItemDiscountCategory_Id, Id, false, null, "Items"); }
            set { this.SetList<IList<Item>>(ref _items, value, false, "Items"); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Discounts", IsList = true, PropertyType = "Discount", ReferenceColumn = "ItemDiscountCategory_Id", ColumnId = "Id")]
        public virtual IList<Discount> Discounts
        {
            // Uses the same key column name and Id as Items, but on the Discount side, and keeps
            // the result in _discounts.
            get { return this.BindList<Discount>(ref _discounts, Discount.Names.ItemDiscountCategory_Id, Id, false, null, "Discounts"); }
            set { this.SetList<IList<Discount>>(ref _discounts, value, false, "Discounts"); }
        }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public ItemDiscountCategory CloneObject()
        {
            // Only scalar columns are copied, so the copy's _items and _discounts stay unset; the
            // copied IType overwrites the one the constructor set, and both are "I".
            return new ItemDiscountCategory()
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
        /// Names class for ItemDiscountCategory
        /// </summary>
        public new class Names: FolderCategory.Names
        {

            #region Reference properties
            /// <summary>
            /// Entity Items collection column name
            /// </summary>
            public static string Items { get { return "Items"; } }

            /// <summary>
            /// Entity Discounts collection column name
            /// </summary>
            public static string Discounts { get { return "Discounts"; } }

            #endregion

            #region Sub Objects Collections

            #endregion
        }
    }
}
