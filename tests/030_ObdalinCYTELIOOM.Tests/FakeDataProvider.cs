/*
 * Provides an in-memory IDataProvider for the object-model tests, plus a class named
 * Obdalin.CYTELIO.DAL.DataProvider that the model loads by name. That class forwards each call to
 * whichever FakeDataProvider Install created last. Install registers an assembly resolver once and
 * replaces the model's shared provider. Each test then fills Rows and reads Calls, Saved and
 * DefaultSessionSwitches to see what the model asked for. Lookups by property compare values with
 * object.Equals, many-to-many lists always come back empty, and some overloads throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// In-memory IDataProvider standing in for the DAL (029), which reaches SQL Server. It keeps
    /// entities by type and Id, answers lookups by one property value and records saves.
    /// </summary>
    internal class FakeDataProvider : IDataProvider
    {
        /// <summary>
        /// Entities the lookups search. Any type can be stored; each lookup keeps only rows of the
        /// requested type.
        /// </summary>
        public readonly List<object> Rows = new List<object>();
        /// <summary>
        /// Every object passed to Save, in call order; nothing is added back into Rows.
        /// </summary>
        public readonly List<object> Saved = new List<object>();
        /// <summary>
        /// Each value passed to ActiveDefaultSession, in order, so a test can check when the model
        /// switches the session on and off.
        /// </summary>
        public readonly List<bool> DefaultSessionSwitches = new List<bool>();
        /// <summary>
        /// One text entry per recorded call, such as "List Customer Code", so a test can check
        /// which lookups the model made and in what order.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Returned unchanged by GetLocalized, whatever entity is asked for.
        /// </summary>
        public IDictionary<string, IDictionary<string, string>> Localized = new Dictionary<string, IDictionary<string, string>>();
        /// <summary>
        /// Returned by GetCurrentSession. Tests set its properties to give the model a licence,
        /// folders, user, book year or languages.
        /// </summary>
        public FakeContext Context = new FakeContext();
        /// <summary>
        /// The answer IsDisableBinding gives.
        /// </summary>
        public bool DisableBinding;

        /// <summary>
        /// The instance that every call on the DAL-named provider is sent to. Each Install replaces
        /// it, so a test sees only its own calls.
        /// </summary>
        public static FakeDataProvider Current;
        /// <summary>
        /// Set once the resolver is registered, so later Install calls neither add a second handler
        /// nor replace the shared provider again.
        /// </summary>
        private static bool _resolving;

        /// <summary>
        /// Makes a new fake the provider the model uses. The model loads the DAL by the name
        /// "Obdalin.CYTELIO.DAL.DataProvider, Obdalin.CYTELIO.DAL", once for its shared provider and
        /// again on some calls: that name is resolved to this assembly, whose
        /// Obdalin.CYTELIO.DAL.DataProvider hands every call to Current.
        /// </summary>
        public static FakeDataProvider Install()
        {
            if (!_resolving)
            {
                _resolving = true;
                // Any request for the assembly named Obdalin.CYTELIO.DAL is answered with this
                // test assembly. Other names get null, which leaves them to normal resolution.
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                    new AssemblyName(args.Name).Name == "Obdalin.CYTELIO.DAL" ? typeof(FakeDataProvider).Assembly : null;
                // the shared provider may have been looked up before the name could resolve
                typeof(DataProviderUtilities).GetField("_dataProvider", BindingFlags.Static | BindingFlags.NonPublic)
                    .SetValue(null, new Obdalin.CYTELIO.DAL.DataProvider());
            }
            // A new fake on each Install starts with empty lists, so state from an earlier test
            // does not carry over.
            Current = new FakeDataProvider();
            return Current;
        }

        /// <summary>
        /// Yields rows of type T whose public property of that name equals the value under
        /// object.Equals, so boxed values such as two equal Guids match. Rows without the property
        /// are skipped, so a wrong name yields nothing rather than an error.
        /// </summary>
        private IEnumerable<T> Matching<T>(string propertyName, object value)
        {
            foreach (var row in Rows)
            {
                if (!(row is T)) continue;
                var pi = row.GetType().GetProperty(propertyName);
                if (pi != null && Equals(pi.GetValue(row, null), value))
                    yield return (T)row;
            }
        }

        public T Get<T>(ResultState state, string propertyName, object propertyValue)
        {
            Calls.Add("Get " + typeof(T).Name + " " + propertyName);
            // Returns the first match in Rows order, or default(T) when nothing matches.
            foreach (var row in Matching<T>(propertyName, propertyValue)) return row;
            return default(T);
        }

        /// <summary>
        /// Many-to-many lookups are only recorded and always return an empty list.
        /// </summary>
        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId)
        {
            Calls.Add("ListMN " + typeof(T).Name);
            return new List<T>();
        }

        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId, string orderBy, string linkOrderBy = null)
        {
            Calls.Add("ListMN " + typeof(T).Name + " " + orderBy);
            return new List<T>();
        }

        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue)
        {
            Calls.Add("List " + typeof(T).Name + " " + propertyName);
            // Copies the matches into a new list, so changing the result leaves Rows as it was.
            return new List<T>(Matching<T>(propertyName, propertyValue));
        }

        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, ConditionExpress filters)
        {
            // The filters are ignored; only the property match applies.
            return List<T>(state, propertyName, propertyValue);
        }

        public IList List(Type entityType, string propertyName, object propertyValue, string orderBy, ConditionExpress filters)
        {
            // Any call to this overload throws, so a test that reaches it fails.
            throw new NotSupportedException();
        }

        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy)
        {
            // The order is recorded under OrderBy but not applied; results stay in Rows order.
            Calls.Add("OrderBy " + typeof(T).Name + " " + oderBy);
            return List<T>(state, propertyName, propertyValue);
        }

        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy, ConditionExpress filters)
        {
            return List<T>(state, propertyName, propertyValue);
        }

        public IDictionary<K, V> Dictionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId, ConditionExpress filterExpress)
        {
            // Any call to this overload throws.
            throw new NotSupportedException();
        }

        public IDictionary<K, V> Dictionary<K, V>(Type type, string keyColumn, string filterColumn, Guid filterId, string valueColumn)
        {
            Calls.Add("Dictionary " + type.Name);
            var result = new Dictionary<K, V>();
            foreach (var row in Rows)
            {
                // Only rows of exactly the given type count, so subclasses are skipped. A column
                // name the type does not have makes GetProperty return null and the call throw
                // NullReferenceException.
                if (row.GetType() != type || !Equals(type.GetProperty(filterColumn).GetValue(row, null), filterId)) continue;
                // Two matching rows with the same key make Add throw ArgumentException.
                result.Add((K)type.GetProperty(keyColumn).GetValue(row, null), (V)type.GetProperty(valueColumn).GetValue(row, null));
            }
            return result;
        }

        public IDictionary<string, IDictionary<string, string>> GetLocalized(object objectOM)
        {
            Calls.Add("GetLocalized");
            return Localized;
        }

        public IDictionary<string, object> GetCustomValues(Type entityType, Guid id, ref Guid customId)
        {
            // Always returns an empty map and leaves customId as it was passed in.
            return new Dictionary<string, object>();
        }

        public void Save<T>(T savedObject)
        {
            // Saved objects are only recorded.
            Saved.Add(savedObject);
        }

        public void ActiveDefaultSession(bool active)
        {
            DefaultSessionSwitches.Add(active);
        }

        public IDictionary<string, string> GetSubsCode<T>(Guid entityId, List<SubPropertyInfo> lstSubProperty)
        {
            // Records how many sub-properties were requested and returns an empty map.
            Calls.Add("GetSubsCode " + typeof(T).Name + " " + lstSubProperty.Count);
            return new Dictionary<string, string>();
        }

        public IContext GetCurrentSession()
        {
            return Context;
        }

        public bool IsDisableBinding()
        {
            return DisableBinding;
        }
    }

    /// <summary>
    /// Plain settable properties with no logic; any the test does not set stay null.
    /// </summary>
    internal class FakeContext : IContext
    {
        public Global.Licence Licence { get; set; }
        public Global.Folder GlobalFolder { get; set; }
        public Global.User GlobalUser { get; set; }
        public Folder LocalFolder { get; set; }
        public Accounting.BookYear BookYear { get; set; }
        public Language LanguageDefault { get; set; }
        public Language LanguageReporting { get; set; }
        public Language LanguageThird { get; set; }
    }
}

namespace Obdalin.CYTELIO.DAL
{
    using System.Collections;
    using System.Collections.Generic;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Tests;

    /// <summary>
    /// The type the model loads by name in place of the DAL's provider; every call goes to the
    /// FakeDataProvider installed by the running test.
    /// </summary>
    internal class DataProvider : IDataProvider
    {
        /// <summary>
        /// Reads Current on every call, so after a new Install the same provider object already
        /// forwards to the new fake. With no fake installed, every call throws
        /// NullReferenceException.
        /// </summary>
        private static IDataProvider P { get { return FakeDataProvider.Current; } }
        /// <summary>
        /// Each member passes its arguments unchanged to the same member of the current fake and
        /// returns its result.
        /// </summary>
        public T Get<T>(ResultState state, string propertyName, object propertyValue) { return P.Get<T>(state, propertyName, propertyValue); }
        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId) { return P.List<T>(state, middleType, linkColumn, mainColumn, mainId); }
        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId, string orderBy, string linkOrderBy = null) { return P.List<T>(state, middleType, linkColumn, mainColumn, mainId, orderBy, linkOrderBy); }
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue) { return P.List<T>(state, propertyName, propertyValue); }
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, ConditionExpress filters) { return P.List<T>(state, propertyName, propertyValue, filters); }
        public IList List(Type entityType, string propertyName, object propertyValue, string orderBy, ConditionExpress filters) { return P.List(entityType, propertyName, propertyValue, orderBy, filters); }
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy) { return P.List<T>(state, propertyName, propertyValue, oderBy); }
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy, ConditionExpress filters) { return P.List<T>(state, propertyName, propertyValue, oderBy, filters); }
        public IDictionary<K, V> Dictionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId, ConditionExpress filterExpress) { return P.Dictionary<K, V>(state, keyColumn, filterColumn, filterId, filterExpress); }
        public IDictionary<K, V> Dictionary<K, V>(Type type, string keyColumn, string filterColumn, Guid filterId, string valueColumn) { return P.Dictionary<K, V>(type, keyColumn, filterColumn, filterId, valueColumn); }
        public IDictionary<string, IDictionary<string, string>> GetLocalized(object objectOM) { return P.GetLocalized(objectOM); }
        public IDictionary<string, object> GetCustomValues(Type entityType, Guid id, ref Guid customId) { return P.GetCustomValues(entityType, id, ref customId); }
        public void Save<T>(T savedObject) { P.Save(savedObject); }
        public void ActiveDefaultSession(bool active) { P.ActiveDefaultSession(active); }
        public IDictionary<string, string> GetSubsCode<T>(Guid entityId, List<SubPropertyInfo> lstSubProperty) { return P.GetSubsCode<T>(entityId, lstSubProperty); }
        public IContext GetCurrentSession() { return P.GetCurrentSession(); }
        public bool IsDisableBinding() { return P.IsDisableBinding(); }
    }
}
