using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.Apis.Services.v2;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.Apis.Services.Tests
{
    /// <summary>
    /// Customers of one folder sent to the entity API, read back by code, id, all and
    /// filter, updated and deleted, through the folder session 026's WowClass uses.
    /// </summary>
    public class EntitiesTests
    {
        [Fact]
        public void Customers_go_through_insert_read_filter_update_and_delete()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");

                // C001 is inserted with 2 and read back with 2, and that read is the one whose
                // Third.Name is checked; C002 uses the defaults.
                folder.Insert(EntityApi.NewCustomer("C001", "Acme"), 2);
                folder.Insert(EntityApi.NewCustomer("C002", "Globex"));

                var acme = folder.GetByCode<Customer>("C001", 2);
                Assert.Equal("memo C001", acme.Memo);
                Assert.Equal("Acme", acme.Third.Name);
                // GetAll returns the customers in insertion order, C001 before C002.
                Assert.Equal(new[] { "C001", "C002" }, folder.GetAll<Customer>().Select(c => c.Code));
                // The non-generic GetAll takes a Type and returns a value that casts to
                // IList<Customer>.
                Assert.Equal(2, ((IList<Customer>)folder.GetAll(typeof(Customer))).Count);

                // The criteria come from the DAL's CustomerDAO and filter on the Code column, so
                // only C002 matches.
                var criteria = new CustomerDAO().CreateCriteria();
                criteria.Add(Condition.Eq(BaseCustomer.Names.Code, "C002"));
                var found = folder.GetFilterAll<Customer>(criteria);
                Assert.Equal("memo C002", found.Single().Memo);

                acme.Memo = "changed";
                // By the name of a later test in this class, the false argument sends the update
                // without validation.
                Assert.True(folder.UpdateByCode<Customer>(acme, 2, false));
                Assert.Equal("changed", folder.GetByCode<Customer>("C001").Memo);

                Assert.True(folder.DeleteByCode<Customer>("C001"));
                // Reading a deleted code gives null rather than an error, unlike deleting a
                // missing code, which throws NotFound further down.
                Assert.Null(folder.GetByCode<Customer>("C001"));
                Assert.Equal("C002", folder.GetAll<Customer>().Single().Code);
            }
        }

        [Fact]
        public void An_insert_reloads_the_server_copy_by_its_self_link_when_asked()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");
                // With IsReUpdateData on, Insert returns the copy the server stored, and that
                // copy's Id must be set and readable through GetById.
                folder.Setting.IsReUpdateData = true;

                var stored = folder.Insert(EntityApi.NewCustomer("C001", "Acme"));

                Assert.NotEqual(Guid.Empty, stored.Id);
                Assert.Equal("C001", folder.GetById<Customer>(stored.Id).Code);
            }
        }

        [Fact]
        public void Validation_keeps_a_customer_without_its_third_from_being_sent()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");

                // The true argument asks for validation: a customer with no Third is refused with
                // null and never stored, while a complete one passes.
                Assert.Null(folder.Insert(new Customer { Code = "C001" }, true));
                Assert.NotNull(folder.Insert(EntityApi.NewCustomer("C002", "Globex"), true));

                Assert.Equal("C002", folder.GetAll<Customer>().Single().Code);
            }
        }

        [Fact]
        public void An_update_sent_without_validation_leaves_validation_on_for_later_calls()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");
                // Validation is switched on for the whole folder, while the update below passes
                // false for its own call only.
                folder.Setting.IsValidate = true;

                Assert.True(folder.UpdateByCode<Customer>(folder.Insert(EntityApi.NewCustomer("C001", "Acme")), 2, false));

                // A customer without its third is still refused afterwards, which shows the
                // per-call false did not turn the folder setting off.
                Assert.Null(folder.Insert(new Customer { Code = "C002" }));
            }
        }

        [Fact]
        public void Projected_rows_come_back_as_arrays_for_the_untyped_filter()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");
                // InsertCollection sends both customers in a single call.
                folder.InsertCollection(new List<Customer> { EntityApi.NewCustomer("C001", "Acme"), EntityApi.NewCustomer("C002", "Globex") });

                var criteria = new CustomerDAO().CreateCriteria();
                criteria.Add(Condition.Eq(BaseCustomer.Names.Code, "C002"));
                // The projection order, Memo then Code, becomes the column order of each returned
                // row.
                criteria.SetProjection(new List<Projections> { Projections.Property(BaseCustomer.Names.Memo), Projections.Property(BaseCustomer.Names.Code) });
                // GetFillterAll takes the criteria as JSON and the entity name as a string, and
                // returns untyped rows indexed by position.
                var rows = folder.GetFillterAll(criteria.JsonCriteriaSerialize(), "Customer");

                Assert.Equal("memo C002", (string)rows.Single()[0]);
                Assert.Equal("C002", (string)rows.Single()[1]);
            }
        }

        [Fact]
        public void A_request_the_server_refuses_raises_its_status_and_message()
        {
            using (var api = new EntityApi())
            {
                var folder = new EntitiesServices(api.Credential(), "F001");
                folder.Insert(EntityApi.NewCustomer("C001", "Acme"));

                // The earlier insert of C001 is what makes this second one a duplicate, which the
                // server refuses with Conflict.
                var twice = Assert.Throws<Exception>(() => folder.Insert(EntityApi.NewCustomer("C001", "Acme")));
                var missing = Assert.Throws<Exception>(() => folder.DeleteByCode<Customer>("C999"));

                Assert.StartsWith("Error code: Conflict", twice.Message);
                Assert.StartsWith("Error code: NotFound", missing.Message);
            }
        }
    }
}
