/*
 * Gathers, per entity type, the public writable properties that map to database columns and caches
 * them, keyed by column name. IgnoreProperties builds a set of bookkeeping property names from
 * BaseOM and ILocalized once, reading each name through GetPropertyName from a lambda.
 * GetEditableProperties filters each type's properties against that set and against attributes.
 * The cache is replaced whole under a lock rather than changed in place, so readers that check it
 * without locking see a finished dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    internal class MetaModel
    {
        #region Properties管理

        private static volatile HashSet<string> _ignoreProperties = null;

        /// <summary>
        /// 获取属性名称列表
        /// </summary>
        internal static HashSet<string> IgnoreProperties
        {
            get
            {
                // The set is filled inside the lock and the null check is repeated there, so
                // only one thread builds the set.
                if (_ignoreProperties == null)
                {
                    lock (lockObject1)
                    {
                        if (_ignoreProperties == null)
                        {
                            // The field is assigned only after its entries are added, so no other
                            // thread can see a set that is still being filled.
                            var set = new HashSet<string>();
                            set.Add(GetPropertyName<BaseOM>(o => o.Custom));
                            set.Add(GetPropertyName<BaseOM>(o => o.Localized));
                            set.Add(GetPropertyName<BaseOM>(o => o.MandatoryField));
                            set.Add(GetPropertyName<BaseOM>(o => o.UpdatedProperties));
                            set.Add(GetPropertyName<BaseOM>(o => o.UpdatedValues));

                            set.Add(GetPropertyName<ILocalized>(o => o.LocalizedColumns));
                            set.Add(GetPropertyName<ILocalized>(o => o.LocalizedProperties));
                            _ignoreProperties = set;
                        }
                    }
                }
                return _ignoreProperties;
            }
        }

        /// <summary>
        /// Maps an entity type to its column-name-to-property dictionary. It is written only by
        /// swapping in a new copy inside lockObject2, and is volatile so unlocked reads see the
        /// latest copy.
        /// </summary>
        private static volatile Dictionary<Type, Dictionary<string, PropertyInfo>> _editableProperties = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
        private static object lockObject1 = new object();
        private static object lockObject2 = new object();

        /// <summary>
        /// 获取类实例的属性列表
        /// </summary>
        /// <param name="entityType">OM类型</param>
        /// <returns>属性指定字典</returns>
        internal static Dictionary<string, PropertyInfo> GetEditableProperties(Type entityType)
        {
            // Fast path without the lock: a type already cached returns the same dictionary
            // instance on every call.
            if (_editableProperties.ContainsKey(entityType))
                return _editableProperties[entityType];

            PropertyInfo[] pros = entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            if (!pros.IsNULLOrEmpty())
            {
                var ignoreProperties = IgnoreProperties;

                Dictionary<string, PropertyInfo> items = new Dictionary<string, PropertyInfo>();
                String propertyName = string.Empty;
                Type propertyType = null;
                var icollectionNamespace = typeof(ICollection).Namespace;

                // GetInterface matches by the interface's simple name, so any implemented
                // interface with the name IHasId counts.
                bool hasId = entityType.GetInterface(typeof(IHasId).Name) != null;

                foreach (PropertyInfo item in pros)
                {
                    // Read-only properties and the names in IgnoreProperties are never treated as
                    // columns.
                    if (!item.CanWrite || ignoreProperties.Contains(item.Name))
                        continue;

                    propertyType = item.PropertyType;
                    // Nested entity references and any type whose full name begins with
                    // System.Collections, generic lists and dictionaries included, are skipped.
                    if (propertyType.IsSubclassOf(typeof(BaseOM)) || propertyType.FullName.StartsWith(icollectionNamespace))
                        continue;

                    RealNameInDB realName = item.GetAttribute<RealNameInDB>();
                    // The key is the database column name: a RealNameInDB attribute overrides the
                    // property name, so the later Id check compares against the mapped name.
                    propertyName = realName != null ? realName.Name : item.Name;
                    if (item.GetAttribute<DbIgnore>() != null)
                        continue;
                    // Dictionary.Add throws if two properties resolve to the same column name.
                    items.Add(propertyName, item);
                }

                if (!hasId && items.ContainsKey("Id")) //当不存在从IHasId继承的接口时，忽略Id属性的验证
                    items.Remove("Id");

                // Another thread may have cached the type meanwhile. The recheck keeps the first
                // result, and copying means the instance unlocked readers hold is never modified.
                lock (lockObject2)
                {
                    if (!_editableProperties.ContainsKey(entityType))
                    {
                        var copy = new Dictionary<Type, Dictionary<string, PropertyInfo>>(_editableProperties);
                        copy.Add(entityType, items);
                        _editableProperties = copy;
                    }
                }

                // Reads back from the cache so all callers share one instance, even when this
                // thread's items lost the race.
                return _editableProperties[entityType];
            }

            // A type with no public instance properties yields null and is not cached, so the
            // reflection runs again on each call.
            return null;
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 从表达式中获取属性名称
        /// </summary>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        internal static string GetPropertyName<TObject>(Expression<Func<TObject, object>> exp)
        {
            //类似 o => o.Prop格式的Lambda表达式
            //o => Convert(o.Prop)

            Expression body = exp.Body;
            // For a value-type member the lambda's body is a Convert node. For example, an int
            // property Count in o => o.Count becomes Convert(o.Count), and unwrapping leaves the
            // member access, giving "Count".
            if (body is UnaryExpression)
            {
                //convert for value type
                UnaryExpression uExp = body as UnaryExpression;
                if (uExp == null)
                    return string.Empty;

                body = uExp.Operand;
            }

            // Bodies that are not a member access, such as method calls or constants, give an
            // empty string instead of throwing.
            if (!(body is MemberExpression))
                return string.Empty;

            MemberExpression mExp = body as MemberExpression;
            if (mExp == null || mExp.Member == null)
                return string.Empty;

            return mExp.Member.Name;
        }
        #endregion
    }
}
