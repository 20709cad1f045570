using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// The metadata the DAL (029) and the serializer (028) read by reflection from the model.
    /// </summary>
    public class MetadataTests
    {
        private static readonly Assembly Model = typeof(BaseOM).Assembly;

        private static IEnumerable<Type> Entities()
        {
            return Model.GetTypes().Where(t => typeof(BaseOM).IsAssignableFrom(t) && !t.IsAbstract);
        }

        [Fact]
        public void Navigation_properties_name_their_key_column_on_the_same_entity()
        {
            // The DAL reads a reference's key from MetaInfo.ColumnId (single references) or
            // ReferenceColumn on the listed type (lists); a name that is not a property breaks the
            // lazy load and the save of that reference.
            var faults = new List<string>();
            foreach (var type in Entities())
            {
                foreach (var pi in type.GetProperties())
                {
                    var meta = pi.GetCustomAttribute<MetaInfo>();
                    if (meta == null || meta.IsList || string.IsNullOrEmpty(meta.ColumnId))
                        continue;
                    if (type.GetProperty(meta.ColumnId) == null)
                        faults.Add(type.FullName + "." + pi.Name + " -> " + meta.ColumnId);
                }
            }
            Assert.True(faults.Count == 0, string.Join("; ", faults));
        }

        [Fact]
        public void Global_entities_and_only_they_go_to_the_global_database()
        {
            // The DAL sends an entity to the global database when it is IObdalinGlobal and to the
            // folder database otherwise.
            var faults = Entities()
                .Where(t => (t.Namespace == "Obdalin.CYTELIO.OM.Global") != typeof(IObdalinGlobal).IsAssignableFrom(t))
                .Select(t => t.FullName).ToList();
            Assert.True(faults.Count == 0, string.Join("; ", faults));
        }

        [Fact]
        public void Serializer_display_fields_name_a_property_of_the_entity()
        {
            var faults = new List<string>();
            foreach (var type in Entities())
            {
                foreach (var pi in type.GetProperties())
                {
                    var display = pi.GetCustomAttribute<ObdaLinSerializeCustomDisplay>();
                    if (display != null && type.GetProperty(display.ReferenceField) == null)
                        faults.Add(type.FullName + "." + pi.Name + " -> " + display.ReferenceField);
                }
            }
            Assert.True(faults.Count == 0, string.Join("; ", faults));
        }

        [Fact]
        public void Stored_properties_record_their_changes_under_their_Names_entry()
        {
            // Change tracking: the setter of every stored property records the new value under
            // the name the DAL writes (Names.X), which UpdatedProperties hands to the save.
            var faults = new List<string>();
            foreach (var type in Entities().Where(t => t.GetConstructor(Type.EmptyTypes) != null))
            {
                var names = type.GetNestedType("Names");
                foreach (var pi in type.GetProperties())
                {
                    // plain auto-properties (query results such as the statistics) keep no track
                    if (pi.GetSetMethod() == null || pi.GetIndexParameters().Length > 0 || pi.GetCustomAttribute<DbIgnore>() != null
                        || pi.GetGetMethod().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                        continue;
                    object value = SampleValue(pi.PropertyType);
                    if (value == null || pi.DeclaringType == typeof(BaseOM))
                        continue;
                    var entity = (BaseOM)Activator.CreateInstance(type);
                    pi.SetValue(entity, value, null);
                    var np = names?.GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                             ?? pi.DeclaringType.GetNestedType("Names")?.GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                    var expected = np != null ? (string)np.GetValue(null, null) : pi.Name;
                    int index = Array.IndexOf(entity.UpdatedProperties, expected);
                    if (index < 0 || !Equals(entity.UpdatedValues[index], value))
                        faults.Add(type.FullName + "." + pi.Name);
                }
            }
            Assert.True(faults.Count == 0, string.Join("; ", faults));
        }

        private static object SampleValue(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string)) return "x";
            if (t == typeof(int)) return 7;
            if (t == typeof(short)) return (short)7;
            if (t == typeof(decimal)) return 7m;
            if (t == typeof(bool)) return true;
            if (t == typeof(Guid)) return new Guid("11111111-2222-3333-4444-555555555555");
            if (t == typeof(DateTime)) return new DateTime(2020, 1, 2);
            return null;
        }
    }
}
