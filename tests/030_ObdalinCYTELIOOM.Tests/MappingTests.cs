/*
 * Reads each entity's relation maps by invoking its non-public GetMappings through reflection,
 * then checks the cascade flags and the shape of chosen maps. Flags turns the four cascade
 * switches into a fixed four-character code, in the order insert, update, delete and
 * delete-orphan, with a dash for each unset flag, so one string comparison checks all four. The
 * broad test creates every concrete entity that has a public parameterless constructor and gathers
 * its faults before a single assertion, so one failed run names every broken map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Logistics;
using Xunit;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// The relation maps (GetMappings) the DAL walks to cascade a save or a delete,
    /// read by reflection the way the DAL reads them.
    /// </summary>
    public class MappingTests
    {
        private static IList<MapItem> Mappings(BaseOM entity)
        {
            var method = entity.GetType().GetMethod("GetMappings", BindingFlags.Instance | BindingFlags.NonPublic);
            // The cast expects an IList<MapItem>; a null result passes through, and the broad test
            // skips entities that return one.
            return (IList<MapItem>)method.Invoke(entity, null);
        }

        private static MapItem Map(BaseOM entity, string name)
        {
            // Single throws when the name is missing or appears twice, so a test fails outright
            // instead of checking the wrong map.
            return Mappings(entity).Single(m => m.Name == name);
        }

        private static string Flags(MapItem m)
        {
            // Example: a map with insert and delete set gives "I-D-", and one with only
            // delete-orphan set gives "---O".
            return (m.IsInsert ? "I" : "-") + (m.IsUpdate ? "U" : "-") + (m.IsDelete ? "D" : "-") + (m.IsDeleteOrphan ? "O" : "-");
        }

        [Fact]
        public void Every_cascading_mapping_names_a_property_of_its_entity_and_a_column_of_one_side()
        {
            // The DAL reads the related objects through the property named by MapItem.Name and
            // silently skips a name that is no property, so a cascade would never happen.
            var faults = new List<string>();
            // GetConstructor(Type.EmptyTypes) finds only public parameterless constructors, which
            // is what Activator.CreateInstance(type) needs below.
            foreach (var type in typeof(BaseOM).Assembly.GetTypes().Where(t => typeof(BaseOM).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var maps = Mappings((BaseOM)Activator.CreateInstance(type));
                if (maps == null) continue;
                // Maps with every flag off are left out, so only cascading maps are held to the
                // naming rule.
                foreach (var m in maps.Where(m => m.IsInsert || m.IsUpdate || m.IsDelete || m.IsDeleteOrphan))
                {
                    // The column passes if either the related type (ResultType) or the entity
                    // itself has a property of that name; a fault is recorded only when both lack
                    // it.
                    if (type.GetProperty(m.Name) == null)
                        faults.Add(type.Name + ": " + m.Name);
                    else if (m.ResultType.GetProperty(m.ResultColumn) == null && type.GetProperty(m.ResultColumn) == null)
                        faults.Add(type.Name + "." + m.Name + ": column " + m.ResultColumn);
                }
            }
            // Joining the faults into the assertion message names each offending type and map at
            // once.
            Assert.True(faults.Count == 0, string.Join("; ", faults));
        }

        [Fact]
        public void Combined_cascades_set_each_of_their_flags()
        {
            var customer = new Customer();
            // Customer's Third map inserts and deletes with the customer but never updates, while
            // PriceDiscounts also cascades updates.
            Assert.Equal("I-D-", Flags(Map(customer, "Third")));
            Assert.Equal("IUD-", Flags(Map(customer, "PriceDiscounts")));

            var header = new DocumentHeader();
            Assert.Equal("I-D-", Flags(Map(header, "Statuses")));
            Assert.Equal("----", Flags(Map(header, "LastStatus")));
        }

        [Fact]
        public void Named_cascades_keep_their_meaning()
        {
            // references that are only pointed at never cascade
            Assert.Equal("----", Flags(Map(new Item(), "Brand")));
            Assert.Equal("----", Flags(Map(new Supplier(), "Third")));
            Assert.Equal("----", Flags(Map(new Third_Address(), "Third")));
            // owned children
            Assert.Equal("--D-", Flags(Map(new Global.Folder(), "Files")));
            Assert.Equal("IUD-", Flags(Map(new PayTerm(), "PayCodeRates")));
            // removed once no longer referenced
            Assert.Equal("---O", Flags(Map(new CentralAccountType(), "GLAccounts")));
            // the VAT tree is inserted with the folder, only its root nodes
            var vatTree = Map(new Folder(), "VatTree");
            // The VAT tree map is restricted by an IsNull condition to root nodes, and its items
            // are VatGroup rows.
            Assert.Equal("I---", Flags(vatTree));
            Assert.Equal(typeof(VatGroup), vatTree.ResultType);
            Assert.Equal(OperatorExpress.IsNull, vatTree.ConditionExpress.Operator);
        }

        [Fact]
        public void Nullable_and_aggregate_lists_describe_the_key_side()
        {
            var trans = new GLTrans();
            var match = Map(trans, "GLMatch");
            Assert.False(match.AllowNull);
            // GLMatch is a single reference that does not allow null, while ALTransactions is a
            // nullable list flagged as backward.
            Assert.False(match.IsList);
            var alTransactions = Map(trans, "ALTransactions");
            Assert.True(alTransactions.AllowNull);
            Assert.True(alTransactions.IsList);
            Assert.True(alTransactions.IsBackward);
            // nothing said, nothing assumed
            Assert.Null(Map(new Customer(), "Third").AllowNull);
        }

        [Fact]
        public void Reference_lists_through_a_link_table_are_lists_read_both_ways()
        {
            var children = Map(new Family(), "RelatedChildren");
            Assert.True(children.IsList);
            Assert.True(children.IsReferenceProperty);
            Assert.True(children.IsBothDirection);
            Assert.Equal(typeof(Family_Family), children.IntermediateType);
            // The link-table list goes through Family_Family and is read both ways, yet it
            // cascades nothing.
            Assert.Equal("----", Flags(children));
        }
    }
}
