/*
 * Exercises rules the model keeps by itself, using a FakeDataProvider that each test seeds and
 * inspects through its Rows, Calls, Context and Localized. Load imitates the DAL's readers: values
 * set between BeginBinding(ResultState.None) and EndBinding count as loaded, not as changes. The
 * tests assert on UpdatedProperties and UpdatedValues for change tracking, count the provider's
 * recorded call strings to see how often references and lists are read, and check clones,
 * localized names and mandatory-field descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.OM.Logistics;
using Xunit;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// Rules the model keeps itself: change tracking, binding, lazy references and lists,
    /// cloning, localisation, mandatory fields and sub-codes, with the DAL replaced by FakeDataProvider.
    /// </summary>
    public class ModelRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Install runs again before each one; the
        /// tests expect Calls to start empty, as An_empty_key_never_queries asserts.
        /// </summary>
        private readonly FakeDataProvider _provider = FakeDataProvider.Install();
        /// <summary>
        /// The fixed ids let seeded rows match keys set on loaded entities; for example, a token
        /// loaded with Licence_Id = Id2 finds the Licence row whose Id is Id2.
        /// </summary>
        private static readonly Guid Id1 = new Guid("11111111-1111-1111-1111-111111111111");
        private static readonly Guid Id2 = new Guid("22222222-2222-2222-2222-222222222222");

        /// <summary>Loads an object the way the DAL's readers do.</summary>
        private static T Load<T>(Guid id, Action<T> fill = null) where T : BaseOM, new()
        {
            var entity = new T();
            // Binding with ResultState.None marks the values set by fill as read from storage, so
            // after EndBinding they are not tracked as changes.
            entity.BeginBinding(ResultState.None);
            entity.Id = id;
            // fill is optional; when it is null, the object carries only its Id.
            fill?.Invoke(entity);
            entity.EndBinding();
            return entity;
        }

        #region change tracking and save state

        [Fact]
        public void A_loaded_object_tracks_only_later_changes_and_is_then_an_update()
        {
            var journal = Load<Journal>(Id1, j => j.Code = "VEN");

            // The Code set inside the binding left no trace, so the loaded object is neither an
            // insert nor updated.
            Assert.Empty(journal.UpdatedProperties);
            Assert.False(journal.IsInsertState());
            Assert.False(journal.IsUpdated());

            journal.Code = "A";
            journal.Code = "B";

            // Two writes to one property keep a single entry with the last value: "A" then "B"
            // gives ["Code"] and ["B"].
            Assert.Equal(new[] { "Code" }, journal.UpdatedProperties);
            Assert.Equal(new object[] { "B" }, journal.UpdatedValues);
            Assert.True(journal.IsUpdated());
        }

        [Fact]
        public void A_new_object_is_an_insert_also_when_the_caller_chose_its_Id()
        {
            var journal = new Journal { Code = "VEN" };
            Assert.True(journal.IsInsertState());
            Assert.False(journal.IsUpdated());

            journal.Id = Id1;
            // Setting an Id on a new object does not turn it into an update; it stays an insert.
            Assert.True(journal.IsInsertState());
        }

        [Fact]
        public void After_a_save_the_object_is_clean_and_its_Id_no_longer_forces_an_insert()
        {
            var journal = new Journal { Id = Id1, Code = "VEN" };

            // RefreshStatus stands for the state after a save: the tracking lists empty, the
            // insert state clears and IsSpecifiedId turns false.
            journal.RefreshStatus();

            Assert.Empty(journal.UpdatedProperties);
            Assert.False(journal.IsInsertState());
            Assert.False(journal.IsSpecifiedId);
        }

        [Fact]
        public void Binding_for_an_insert_or_with_binding_disabled_still_tracks()
        {
            var inserted = new Journal();
            // Unlike None, binding with ResultState.Insert keeps recording, so Code appears among
            // the changes.
            inserted.BeginBinding(ResultState.Insert);
            inserted.Code = "VEN";
            inserted.EndBinding();
            Assert.Equal(new[] { "Code" }, inserted.UpdatedProperties);

            // With DisableBinding set on the provider, even a None binding records the fill
            // values.
            _provider.DisableBinding = true;
            var loaded = Load<Journal>(Id1, j => j.Code = "VEN");
            Assert.Equal(new[] { "Code" }, loaded.UpdatedProperties);
        }

        [Fact]
        public void The_DAL_creates_typed_rows_through_their_state_constructor_without_tracking_the_type()
        {
            foreach (var type in new[] { typeof(VatAccount), typeof(VatGroup), typeof(FileEntry), typeof(BookPeriod) })
            {
                // Each row is built through its non-public constructor that takes a ResultState;
                // after EndBinding nothing is tracked, yet IType already has a value.
                var row = (BaseOM)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { ResultState.None }, null);
                row.EndBinding();
                Assert.Empty(row.UpdatedProperties);
                Assert.NotNull(type.GetProperty("IType").GetValue(row, null));
            }
            // Through their public constructors, three of the types get their own IType letter;
            // BookPeriod is checked only for a non-null value.
            Assert.Equal("V", new VatAccount().IType);
            Assert.Equal("G", new VatGroup().IType);
            Assert.Equal("F", new FileEntry().IType);
        }

        #endregion

        #region lazy references and lists

        [Fact]
        public void A_reference_is_read_once_by_its_key_and_again_once_after_a_save()
        {
            // The lazy read is answered from Rows, and each read appears in Calls as a string such
            // as "Get Licence Id", which the counts below compare.
            _provider.Rows.Add(new Licence { Id = Id2, Code = "L042" });
            var token = Load<LicenceToken>(Id1, t => t.Licence_Id = Id2);

            Assert.Equal("L042", token.Licence.Code);
            // The second access returns the cached object and makes no new call.
            Assert.Same(token.Licence, token.Licence);
            Assert.Single(_provider.Calls, c => c == "Get Licence Id");

            // After RefreshStatus the next access reads again and the one after it uses the cache,
            // giving two calls in all; reloaded and again exist only to trigger those reads.
            token.RefreshStatus();
            var reloaded = token.Licence;
            var again = token.Licence;
            Assert.Equal(2, _provider.Calls.Count(c => c == "Get Licence Id"));
        }

        [Fact]
        public void An_empty_key_never_queries()
        {
            var token = new LicenceToken();
            // With Licence_Id left at Guid.Empty, the getter returns null without asking the
            // provider.
            Assert.Null(token.Licence);
            Assert.Empty(_provider.Calls);
        }

        [Fact]
        public void Assigning_a_reference_writes_its_key_and_keeps_a_new_one_for_the_save()
        {
            var token = new LicenceToken();
            var saved = new Licence { Id = Id2 };
            token.Licence = saved;
            // Assigning an object that has an Id copies that Id into the key and records no
            // pending entity.
            Assert.Equal(Id2, token.Licence_Id);
            Assert.Empty(token.UpdatedEntities);

            var fresh = new Licence { Code = "NEW" };
            // An object without an Id leaves the key at Guid.Empty and is kept in UpdatedEntities
            // under the property name for the save.
            token.Licence = fresh;
            Assert.Equal(Guid.Empty, token.Licence_Id);
            Assert.Same(fresh, token.UpdatedEntities["Licence"]);
        }

        [Fact]
        public void UpdateReference_keeps_an_existing_reference_and_isParent_marks_the_owner_read()
        {
            var barcode = new Barcode();
            var folder = new Folder { Id = Id2 };
            // Unlike the licence case, Barcode keeps the folder in UpdatedEntities even though the
            // folder has an Id.
            barcode.Folder = folder;
            Assert.Equal(Id2, barcode.Folder_Id);
            Assert.Same(folder, barcode.UpdatedEntities["Folder"]);

            var item = new ResultsetItem();
            Assert.False(item.IsAccessed("Folder"));
            // For ResultsetItem the assignment marks Folder as accessed and records no pending
            // entity.
            item.Folder = new Folder { Id = Id2 };
            Assert.True(item.IsAccessed("Folder"));
            Assert.Empty(item.UpdatedEntities);
        }

        [Fact]
        public void Folder_is_the_local_one_only_when_the_stored_key_names_it_and_reading_it_keeps_the_key()
        {
            // The context's local folder has Id1, while the folder with Id2 exists only in Rows.
            _provider.Context.LocalFolder = new Folder { Id = Id1 };
            _provider.Rows.Add(new Folder { Id = Id2 });

            // A stored key other than the local folder's Id loads that folder, and reading it
            // leaves the key unchanged, for GLTrans and Journal alike.
            var other = Load<GLTrans>(Guid.NewGuid(), t => t.Folder_Id = Id2);
            Assert.Equal(Id2, other.Folder.Id);
            Assert.Equal(Id2, other.Folder_Id);
            var journal = Load<Journal>(Guid.NewGuid(), j => j.Folder_Id = Id2);
            Assert.Equal(Id2, journal.Folder.Id);
            Assert.Equal(Id2, journal.Folder_Id);

            // A key equal to the local folder's Id, or an empty key on a new object, yields the
            // context's LocalFolder object itself.
            Assert.Same(_provider.Context.LocalFolder, Load<GLTrans>(Guid.NewGuid(), t => t.Folder_Id = Id1).Folder);
            Assert.Same(_provider.Context.LocalFolder, new Journal().Folder);
        }

        [Fact]
        public void Setting_Folder_Id_after_the_folder_was_read_moves_the_entry()
        {
            _provider.Rows.Add(new Global.Folder { Id = Id1 });
            var login = Load<Login>(Guid.NewGuid(), l => l.Folder_Id = Id1);
            Assert.Equal(Id1, login.Folder.Id);

            // The change must stick: both the key and a clone show Id2, not the Id of the folder
            // that was already read.
            login.Folder_Id = Id2;

            Assert.Equal(Id2, login.Folder_Id);
            Assert.Equal(Id2, login.CloneObject().Folder_Id);
        }

        [Fact]
        public void Lists_load_by_their_key_unless_includeNull_asks_for_unkeyed_rows()
        {
            _provider.Rows.Add(new DocumentDetail { Id = Id2, GLTrans_Id = Id1 });
            var trans = Load<GLTrans>(Id1);
            // A loaded GLTrans lists the DocumentDetail rows whose GLTrans_Id equals its Id.
            Assert.Equal(Id2, trans.DocumentDetails.Single().Id);

            // A new GLTrans has an empty Id; its list is empty, and the single recorded call shows
            // that it made no query.
            Assert.Empty(new GLTrans().DocumentDetails);
            Assert.Single(_provider.Calls, c => c.StartsWith("List DocumentDetail"));

            // AssetTransaction also starts with an empty Id, yet its list asks the provider once,
            // which is the includeNull case the test name describes.
            Assert.Empty(new AssetTransaction().AssetTransactionGLTransactions);
            Assert.Single(_provider.Calls, c => c.StartsWith("List AssetTransaction_GLTrans"));
        }

        [Fact]
        public void A_customer_discount_category_lists_the_discounts_of_its_customers()
        {
            _provider.Rows.Add(new Discount { Id = Id2, CustomerDiscountCategory_Id = Id1 });
            // This discount matches Id1 only through ItemDiscountCategory_Id and must not appear,
            // because the category filters on CustomerDiscountCategory_Id.
            _provider.Rows.Add(new Discount { Id = Guid.NewGuid(), ItemDiscountCategory_Id = Id1 });

            Assert.Equal(Id2, Load<CustomerDiscountCategory>(Id1).Discounts.Single().Id);
        }

        [Fact]
        public void Lists_are_ordered_by_a_column_of_the_listed_rows_or_not_at_all()
        {
            var account = Load<GLAccount>(Id1);
            var balances = account.Balances;
            var header = Load<GLTransHeader>(Id2);
            var lines = header.GLTransactions;

            // Each recorded string names the listed type and its ordering column; the trailing
            // space after GLAccountBalance shows an empty column, so balances are unordered while
            // GL lines follow LineOrder.
            Assert.Contains("OrderBy GLAccountBalance ", _provider.Calls);
            Assert.Contains("OrderBy GLTrans LineOrder", _provider.Calls);
        }

        [Fact]
        public void A_process_reads_its_parameters_as_a_dictionary()
        {
            _provider.Rows.Add(new ProcessParamValue { Id = Guid.NewGuid(), Process_Id = Id1, Key = "ValidFrom", Value = "2024-01-01" });
            // A row of another process with the same key must be ignored; ParamValues holds only
            // the rows whose Process_Id matches, keyed by Key.
            _provider.Rows.Add(new ProcessParamValue { Id = Guid.NewGuid(), Process_Id = Id2, Key = "ValidFrom", Value = "other" });
            var process = Load<Process>(Id1);

            Assert.Equal("2024-01-01", process.ParamValues["ValidFrom"]);
            Assert.Single(process.ParamValues);
        }

        [Fact]
        public void Sub_codes_are_asked_for_the_runtime_type_of_the_entity()
        {
            new LicenceToken { Id = Id1 }.GetSubCodes();
            new Third { Id = Id1 }.GetSubCodes();

            // The recorded strings carry the runtime type name; for LicenceToken the whole string
            // is compared, while for Third only the prefix is checked.
            Assert.Contains("GetSubsCode LicenceToken 1", _provider.Calls);
            Assert.Contains(_provider.Calls, c => c.StartsWith("GetSubsCode Third "));
        }

        #endregion

        #region cloning

        [Fact]
        public void A_clone_copies_the_stored_values_but_not_the_loaded_references()
        {
            _provider.Rows.Add(new Licence { Id = Id2, Code = "L042" });
            var token = Load<LicenceToken>(Id1, t => { t.Licence_Id = Id2; t.ComputerName = "PC1"; t.Checksum = "abc"; });
            // Reading the licence here makes the first Get call, so the count of two below shows
            // that the clone reads it again.
            var licence = token.Licence;

            var clone = token.CloneObject();
            clone.ComputerName = "PC2";

            Assert.Equal(Id1, clone.Id);
            Assert.Equal(Id2, clone.Licence_Id);
            Assert.Equal("abc", clone.Checksum);
            // Changing the clone's ComputerName leaves the original's value as it was.
            Assert.Equal("PC1", token.ComputerName);
            // the reference is read again, not carried over
            Assert.NotNull(clone.Licence);
            Assert.Equal(2, _provider.Calls.Count(c => c == "Get Licence Id"));
        }

        [Fact]
        public void A_clone_keeps_the_flags_and_amounts_of_the_line()
        {
            // One flag or amount from each of three line types is checked to survive CloneObject.
            Assert.True(new CashDetail { IsTransfered = true }.CloneObject().IsTransfered);
            Assert.True(new ItemComponent { IsLocked = true }.CloneObject().IsLocked);
            Assert.Equal(5m, new ALTransactionDimension { Amount = 5m, Amount2 = 6m }.CloneObject().Amount);
        }

        #endregion

        #region localisation

        private void Languages(string defaultCode, string reportingCode, string thirdCode)
        {
            // Fills the three context languages that the localisation tests switch between:
            // default, reporting and third party.
            _provider.Context.LanguageDefault = new Language { Code = defaultCode };
            _provider.Context.LanguageReporting = new Language { Code = reportingCode };
            _provider.Context.LanguageThird = new Language { Code = thirdCode };
        }

        [Fact]
        public void A_name_is_read_in_the_reporting_or_third_party_language()
        {
            Languages("FR", "NL", "EN");
            _provider.Localized = new Dictionary<string, IDictionary<string, string>>
            {
                { "NL", new Dictionary<string, string> { { "Name", "Verkoopdagboek" } } },
                { "EN", new Dictionary<string, string> { { "Name", "Belgium" } } },
            };

            // Journal's localized name comes from the reporting language NL and Country's from the
            // third-party language EN.
            Assert.Equal("Verkoopdagboek", Load<Journal>(Id1, j => j.Name = "Journal des ventes").NameLocalized);
            Assert.Equal("Belgium", Load<Country>(Id2, c => c.Name = "Belgique").NameLocalized);
        }

        [Fact]
        public void The_default_language_reads_the_stored_value_and_a_missing_translation_is_empty()
        {
            Languages("FR", "FR", "DE");
            var journal = Load<Journal>(Id1, j => j.Name = "Journal des ventes");
            // When the reporting language equals the default, Journal's NameLocalized returns the
            // stored Name.
            Assert.Equal("Journal des ventes", journal.NameLocalized);

            // Country asks for DE, which has no translation here, so NameLocalized is an empty
            // string rather than the stored name.
            Assert.Equal(string.Empty, Load<Country>(Id2, c => c.Name = "Belgique").NameLocalized);
        }

        [Fact]
        public void SetLocalized_writes_the_default_language_to_the_property_and_others_aside()
        {
            Languages("FR", "NL", "EN");
            var journal = new Journal();

            // Lower-case "fr" still matches the default FR, so the value goes to Name itself; the
            // two NL writes go to Localized, where the later replaces the earlier and leaves one
            // language entry.
            journal.SetLocalized("fr", "Name", "Ventes");
            journal.SetLocalized("NL", "Name", "Verkoop");
            journal.SetLocalized("NL", "Name", "Verkopen");

            Assert.Equal("Ventes", journal.Name);
            Assert.Equal("Verkopen", journal.Localized["NL"]["Name"]);
            Assert.Single(journal.Localized);
        }

        [Fact]
        public void SetLocalized_refuses_unknown_properties_and_ignores_unlocalized_objects()
        {
            Languages("FR", "NL", "EN");
            // Code is not a localized property, and an empty language code is refused as well;
            // both must throw exactly Exception, as Assert.Throws does not accept derived types.
            Assert.Throws<Exception>(() => new Journal().SetLocalized("NL", "Code", "X"));
            Assert.Throws<Exception>(() => new Journal().SetLocalized("", "Name", "X"));

            var customer = new Customer();
            // Customer is not localized, so the call throws nothing and changes nothing, and Code
            // stays null.
            customer.SetLocalized("NL", "Code", "X");
            Assert.Null(customer.Code);
        }

        #endregion

        #region mandatory fields

        [Fact]
        public void Mandatory_fields_name_their_related_object_or_caption()
        {
            var reminder = new RemindersCustomer().MandatoryField;
            // For a key field, InvolveObject names the related entity; for a plain field it falls
            // back to the caption key, which here is the field name.
            Assert.Equal("Customer", reminder.Single(f => f.FieldName == "Customer_Id").InvolveObject);
            // no caption resources ship with the model: the key is shown
            Assert.Equal("Balance", reminder.Single(f => f.FieldName == "Balance").InvolveObject);

            var item = new ResultsetItem().MandatoryField;
            Assert.Equal("Resultset", item.Single(f => f.FieldName == "Resultset_Id").InvolveObject);
            // FieldType reports the CLR type of the key property.
            Assert.Equal(typeof(Guid), item.Single(f => f.FieldName == "Resultset_Id").FieldType);

            // Barcode's Code gives an empty InvolveObject, unlike Balance above, which shows its
            // key.
            Assert.Equal(string.Empty, new Barcode().MandatoryField.Single(f => f.FieldName == "Code").InvolveObject);
        }

        #endregion
    }
}
