/*
 * Defines the general-ledger account entity on top of BaseGLAccount, adding the child and join
 * collections that are loaded and saved with it, plus a field-by-field copy. GetMappings returns
 * one MapItem per collection property, each naming the item type, the column that links rows back
 * to this account, and how deletes cascade. Five of the nine maps carry a condition so that only
 * rows for the current book year are picked up. CloneObject copies the identity, audit and account
 * fields into a new instance.
 */
using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Class Representing a GLAccount in ObdaLin.
	/// </summary>
	public class GLAccount : BaseGLAccount, IHasEvent
	{
		#region CLS ManyToMany Relations Maps

        /// <summary>
        /// Builds a new list on every call. All nine entries have AutoFetch and AutoSave set to
        /// true. Only NamesCurrent uses Cascade.DeleteAll, the two join-table maps use
        /// Cascade.None, and the others use Cascade.Disattach.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            // The six-argument entries describe direct child tables whose FK column holds this
            // account's id. The nine-argument entries for CentralAccountTypes and BookYears go
            // through a join type (PointedType): there FK names the join column pointing at the
            // target row, and PK the join column pointing back at this account.
            return new List<MapItem>()
				{
					new MapItem	(
                    /* Property           */  "NamesCurrent",
                    /* Item Type          */  typeof(GLAccount_Name),
                    /* FK                 */  GLAccount_Name.Names.GLAccount_Id,
                    /* Cascade Delete     */  Cascade.DeleteAll,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					,
					new MapItem	(
                    /* Property           */  "GLAccountDisallowedExpenses",
                    /* Item Type          */  typeof(GLAccount_DisallowedExpense),
                    /* FK                 */  GLAccount_DisallowedExpense.Names.GLAccount_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					,
					new MapItem	(
                    /* Property           */  "GLAccountALDimensions",
                    /* Item Type          */  typeof(GLAccountALDimension),
                    /* FK                 */  GLAccountALDimension.Names.GLAccount_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					,
					new MapItem	(
                    /* Property           */  "CentralAccountTypes",
                    /* Item Type          */  typeof(CentralAccountType),
                    /* Item Key           */  CentralAccountType.Names.Id,
                    /* PointedType        */  typeof(GLAccount_CentralAccountType),
                    /* FK                 */  GLAccount_CentralAccountType.Names.CentralAccountType_Id,
                    /* PK                 */  GLAccount_CentralAccountType.Names.GLAccount_Id,
                    /* Cascade Delete     */  Cascade.None,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					,
					new MapItem	(
                    /* Property           */  "TotalBalancesCurrency",
                    /* Item Type          */  typeof(GLAccountBalance_TotCurrency),
                    /* FK                 */  GLAccountBalance_TotCurrency.Names.Parent_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					{ 
						// Keeps only TotalBalancesCurrency rows whose BookYear_Id equals the
						// current book year context parameter, so rows of other book years are
						// filtered out of this collection.
						ConditionExpress = ConditionExpress.Eq(GLAccountBalance_TotCurrency.Names.BookYear_Id, FilterContextParam.CURRENT_BOOKYEAR),
					}
					,
					new MapItem	(
                    /* Property           */  "TotalBalances",
                    /* Item Type          */  typeof(GLAccountBalance_Tot),
                    /* FK                 */  GLAccountBalance_Tot.Names.Parent_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					{ 
						// Uses the same current-book-year filter as the currency totals, applied
						// to GLAccountBalance_Tot.BookYear_Id.
						ConditionExpress = ConditionExpress.Eq(GLAccountBalance_Tot.Names.BookYear_Id, FilterContextParam.CURRENT_BOOKYEAR),
					}
					,
					new MapItem	(
                    /* Property           */  "BalancesCurrency",
                    /* Item Type          */  typeof(GLAccountBalanceCurrency),
                    /* FK                 */  GLAccountBalanceCurrency.Names.Parent_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					{ 
						// Uses the current-book-year filter on the per-currency balance rows.
						ConditionExpress = ConditionExpress.Eq(GLAccountBalanceCurrency.Names.BookYear_Id, FilterContextParam.CURRENT_BOOKYEAR),
					}
					,
					new MapItem	(
                    /* Property           */  "Balances",
                    /* Item Type          */  typeof(GLAccountBalance),
                    /* FK                 */  GLAccountBalance.Names.Parent_Id,
                    /* Cascade Delete     */  Cascade.Disattach,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					{ 
						// Uses the current-book-year filter on the plain balance rows, so Balances
						// holds one book year's rows at a time.
						ConditionExpress = ConditionExpress.Eq(GLAccountBalance.Names.BookYear_Id, FilterContextParam.CURRENT_BOOKYEAR),
					}
					,
					new MapItem	(
                    /* Property           */  "BookYears",
                    /* Item Type          */  typeof(BookYear),
                    /* Item Key           */  Period.Names.Id,
                    /* PointedType        */  typeof(GLAccount_BookYear),
                    /* FK                 */  GLAccount_BookYear.Names.BookYear_Id,
                    /* PK                 */  GLAccount_BookYear.Names.GLAccount_Id,
                    /* Cascade Delete     */  Cascade.None,
                    /* AutoFetch          */  true,
                    /* AutoSave           */  true
                    )
					{ 
						// The filter is on the join type's BookYear_Id column rather than on
						// BookYear itself, so only the link rows for the current book year are
						// followed.
						ConditionExpress = ConditionExpress.Eq(GLAccount_BookYear.Names.BookYear_Id, FilterContextParam.CURRENT_BOOKYEAR),
					}
				};
		}
		#endregion

		#region Special Methods

		/// <summary>
		/// Clone this object, return a new instance with the same data
		/// </summary>
		public GLAccount CloneObject()
		{
			// Id, Version and the audit fields are copied as well, so the clone keeps the same
			// identity as the source instead of getting a new one. Only the scalar and id
			// properties listed here are assigned; none of the collections declared in GetMappings
			// are set by this initializer.
			return new GLAccount 
			{
			
				 Id=this.Id,
				 Version=this.Version,
				 Modified=this.Modified,
				 ModifiedBy=this.ModifiedBy,
				 Created=this.Created,
				 CreatedBy=this.CreatedBy,
				 Folder_Id=this.Folder_Id,
				 Title_Id=this.Title_Id,
				 GLCategory_Id=this.GLCategory_Id,
				 Vat_Id=this.Vat_Id,
				 CentralAccountType_Id=this.CentralAccountType_Id,
				 Currency_Id=this.Currency_Id,
				 GLAccount_Id=this.GLAccount_Id,
				 GLAccount2_Id=this.GLAccount2_Id,
				 GLAccount3_Id=this.GLAccount3_Id,
				 GLAccount4_Id=this.GLAccount4_Id,
				 Name=this.Name,
				 Code=this.Code,
				 Type=this.Type,
				 Side=this.Side,
				 IsToMatch=this.IsToMatch,
				 IsLocked=this.IsLocked,
				 IsPrintSum=this.IsPrintSum,
				 IsTitle=this.IsTitle,
				 IsResultAccount=this.IsResultAccount,
				 IsDisallowedExpense=this.IsDisallowedExpense,
				 IsHidden=this.IsHidden,
				 MemoType=this.MemoType,
				 Memo=this.Memo,
				 DeductibilityRate_Id=this.DeductibilityRate_Id
				
			};
		}

		#endregion
	}
}
