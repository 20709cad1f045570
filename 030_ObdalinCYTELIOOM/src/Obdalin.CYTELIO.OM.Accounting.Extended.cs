/*
 * Adds object-valued reference properties, copying and sub-code lookups to three accounting
 * records whose stored fields are declared in the other partial parts. Each reference getter
 * passes its cached field by reference, together with the matching id, to Bind. Each setter passes
 * the object to Set with a lambda that writes a Guid into the id property, so the object and its
 * key are changed in one call. CloneObject copies ids and values but not the cached objects, so a
 * clone binds its references again on first read. GetSubCodes lists, per referenced type, the
 * column to join from and the code field to return, and passes that list to GetSubCode.
 */
namespace Obdalin.CYTELIO.OM
{
	using System;
	using System.Collections.Generic;
	namespace Accounting
	{
		public partial class AssetTransaction_GLTrans : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
			/// <summary>
			/// MetaInfo pairs this object property with the AssetTransaction_Id column, so reads
			/// and writes of the object go through that id.
			/// </summary>
			[DbIgnore()]
			[MetaInfo(PropertyName = "AssetTransaction", ColumnId = "AssetTransaction_Id", PropertyType = "AssetTransaction")]
			public AssetTransaction AssetTransaction
			{
				get
				{
					// Bind receives the cache field by reference and the current id, so an object
					// it binds can stay in _assetTransaction between reads; the third argument,
					// false, is passed on unchanged.
					return Bind(ref _assetTransaction, AssetTransaction_Id,false);
				}
				set
				{
					// The lambda lets Set store the Guid it supplies into AssetTransaction_Id, so
					// the stored key follows the assigned object.
					Set(ref _assetTransaction, value, p => AssetTransaction_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "GLTrans",ColumnId = "GLTrans_Id", PropertyType = "GLTrans")]
			public GLTrans GLTrans
			{
				get
				{
					// Same pattern as AssetTransaction, keyed on GLTrans_Id and cached in
					// _gLTrans.
					return Bind(ref _gLTrans, GLTrans_Id,false);
				}
				set
				{
					Set(ref _gLTrans, value, p => GLTrans_Id = p);
				}
			}

			/// <summary>
			/// The new instance gets its values through the public and internal setters;
			/// _assetTransaction and _gLTrans stay null on the copy, so it binds them from the
			/// copied ids when they are first read.
			/// </summary>
			public AssetTransaction_GLTrans CloneObject()
			{
				return new AssetTransaction_GLTrans()
				{
					Id = this.Id,
					Version = this.Version,
					Modified = this.Modified,
					ModifiedBy = this.ModifiedBy,
					Created = this.Created,
					CreatedBy = this.CreatedBy,
					Folder_Id = this.Folder_Id,
					AssetTransaction_Id = this.AssetTransaction_Id,
					GLTrans_Id = this.GLTrans_Id,
					Amount = this.Amount,
					Amount2 = this.Amount2,
					CurrencyAmount = this.CurrencyAmount,
				};
			}

			/// <summary>
			/// Returns null rather than an empty dictionary, so a caller of GetSubCodes has to
			/// allow for null from this type.
			/// </summary>
			public override IDictionary<string,string> GetSubCodes()
			{
				return null;
			}

		};
		public partial class BalanceRe : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
            [ObdaLinSerializeIgnore()]
            [DbIgnore()]
            [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
            public Folder Folder
            {
                get
                {
                    // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                    if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                    // While _folder stays null, each read calls GetLocalFolder and then Bind
                    // again; once either call fills _folder, later reads return it directly, and
                    // the Folder_Id getter then reports that folder's Id instead of _folder_Id.
                    return _folder ?? Bind(ref _folder, _folder_Id);
                }
                internal set
                {
                    // The trailing false is an extra argument that none of the other reference
                    // setters here pass; the lambda stores the Guid into Folder_Id through its
                    // internal setter.
                    Set(ref _folder, value, p => Folder_Id = p, false);
                }
            }

			/// <summary>
			/// Copies Folder_Id from the getter, so the clone receives a held folder's id.
			/// </summary>
			public BalanceRe CloneObject()
			{
				// The copy's _folder starts null, so its Folder_Id returns the copied value until
				// its own Folder is read.
				return new BalanceRe()
				{
					Id = this.Id,
					Version = this.Version,
					Modified = this.Modified,
					ModifiedBy = this.ModifiedBy,
					Created = this.Created,
					CreatedBy = this.CreatedBy,
					Folder_Id = this.Folder_Id,
					Started = this.Started,
					Ended = this.Ended,
				};
			}

			public override IDictionary<string,string> GetSubCodes()
			{
				// One SubPropertyInfo is built: join this record's Folder_Id to Id on Folder,
				// return the folder's Code under the label Folder, and let GetSubCode resolve it
				// for this record's Id.
				List<SubPropertyInfo> infos = new List<SubPropertyInfo>();
				SubPropertyInfo item = new SubPropertyInfo();
				item.FieldReturn = Folder.Names.Code;
				item.ObjectPropertyType = typeof(Folder);
				item.PropertyReferenceFrom = Names.Folder_Id;
				item.PropertyReferenceTo = "Id";
				item.PropertyName = "Folder";
				infos.Add(item);
				return GetSubCode<BalanceRe>(Id,infos);
			}
		};
		public partial class BankTransferDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
			/// <summary>
			/// The seven reference properties below follow the same Bind and Set pattern, each tied
			/// to the id column that its MetaInfo ColumnId names.
			/// </summary>
			[DbIgnore()]
			[MetaInfo(PropertyName = "BankTransferHeader", ColumnId = "BankTransferHeader_Id", PropertyType = "BankTransferHeader")]
			public BankTransferHeader BankTransferHeader
			{
				get
				{
					return Bind(ref _bankTransferHeader, BankTransferHeader_Id,false);
				}
				set
				{
					Set(ref _bankTransferHeader, value, p => BankTransferHeader_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "GLAccount",ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
			public GLAccount GLAccount
			{
				get
				{
					return Bind(ref _gLAccount, GLAccount_Id,false);
				}
				set
				{
					Set(ref _gLAccount, value, p => GLAccount_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "Customer",ColumnId = "Customer_Id", PropertyType = "Customer")]
			public Customer Customer
			{
				get
				{
					return Bind(ref _customer, Customer_Id,false);
				}
				set
				{
					Set(ref _customer, value, p => Customer_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "Supplier",ColumnId = "Supplier_Id", PropertyType = "Supplier")]
			public Supplier Supplier
			{
				get
				{
					return Bind(ref _supplier, Supplier_Id,false);
				}
				set
				{
					Set(ref _supplier, value, p => Supplier_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "OtherBeneficiary",ColumnId = "OtherBeneficiary_Id", PropertyType = "OtherBeneficiary")]
			public OtherBeneficiary OtherBeneficiary
			{
				get
				{
					return Bind(ref _otherBeneficiary, OtherBeneficiary_Id,false);
				}
				set
				{
					Set(ref _otherBeneficiary, value, p => OtherBeneficiary_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "BankAccount",ColumnId = "BankAccount_Id", PropertyType = "BankAccount")]
			public BankAccount BankAccount
			{
				get
				{
					return Bind(ref _bankAccount, BankAccount_Id,false);
				}
				set
				{
					Set(ref _bankAccount, value, p => BankAccount_Id = p);
				}
			}

			[DbIgnore()]
			[MetaInfo(PropertyName = "Currency",ColumnId = "Currency_Id", PropertyType = "Currency")]
			public Currency Currency
			{
				get
				{
					return Bind(ref _currency, Currency_Id,false);
				}
				set
				{
					Set(ref _currency, value, p => Currency_Id = p);
				}
			}

			public BankTransferDetail CloneObject()
			{
				// Copies Id, every id, date, flag, amount, count and comment, but none of the
				// seven cached reference objects, which stay null on the copy.
				return new BankTransferDetail()
				{
					Id = this.Id,
					Version = this.Version,
					Modified = this.Modified,
					ModifiedBy = this.ModifiedBy,
					Created = this.Created,
					CreatedBy = this.CreatedBy,
					Folder_Id = this.Folder_Id,
					BankTransferHeader_Id = this.BankTransferHeader_Id,
					GLAccount_Id = this.GLAccount_Id,
					Customer_Id = this.Customer_Id,
					Supplier_Id = this.Supplier_Id,
					OtherBeneficiary_Id = this.OtherBeneficiary_Id,
					BankAccount_Id = this.BankAccount_Id,
					Currency_Id = this.Currency_Id,
					GLMatch_Id = this.GLMatch_Id,
					GLTrans_Id = this.GLTrans_Id,
					Date = this.Date,
					IsAddedByUser = this.IsAddedByUser,
					IsSelected = this.IsSelected,
					IsNational = this.IsNational,
					Amount = this.Amount,
					Amount2 = this.Amount2,
					AmountDue = this.AmountDue,
					CurrencyAmount = this.CurrencyAmount,
					Comment = this.Comment,
					CommentExternal = this.CommentExternal,
					GLTransRecognition = this.GLTransRecognition,
					OriginalAmount = this.OriginalAmount,
					OriginalCurrencyAmount = this.OriginalCurrencyAmount,
					Cost = this.Cost,
					Payments = this.Payments,
				};
			}

			public override IDictionary<string,string> GetSubCodes()
			{
				// Four lookups are listed in this order: GLAccount, Customer, Supplier and
				// Currency, each joining an id column here to Id on the target and returning its
				// Code; BankTransferHeader, OtherBeneficiary and BankAccount have no entry.
				List<SubPropertyInfo> infos = new List<SubPropertyInfo>();
				SubPropertyInfo item = new SubPropertyInfo();
				item.FieldReturn = BaseGLAccount.Names.Code;
				item.ObjectPropertyType = typeof(GLAccount);
				item.PropertyReferenceFrom = Names.GLAccount_Id;
				item.PropertyReferenceTo = "Id";
				item.PropertyName = "GLAccount";
				infos.Add(item);
				SubPropertyInfo item4 = new SubPropertyInfo();
				item4.FieldReturn = BaseCustomer.Names.Code;
				item4.ObjectPropertyType = typeof(Customer);
				item4.PropertyReferenceFrom = Names.Customer_Id;
				item4.PropertyReferenceTo = "Id";
				item4.PropertyName = "Customer";
				infos.Add(item4);
				SubPropertyInfo item5 = new SubPropertyInfo();
				item5.FieldReturn = BaseSupplier.Names.Code;
				item5.ObjectPropertyType = typeof(Supplier);
				item5.PropertyReferenceFrom = Names.Supplier_Id;
				item5.PropertyReferenceTo = "Id";
				item5.PropertyName = "Supplier";
				infos.Add(item5);
				SubPropertyInfo item9 = new SubPropertyInfo();
				item9.FieldReturn = Currency.Names.Code;
				item9.ObjectPropertyType = typeof(Currency);
				item9.PropertyReferenceFrom = Names.Currency_Id;
				item9.PropertyReferenceTo = "Id";
				item9.PropertyName = "Currency";
				infos.Add(item9);
				return GetSubCode<BankTransferDetail>(Id,infos);
			}
		};
	}
}
