/*
 * Describes a subquery that is embedded in another criteria and never executed on its own; the
 * four result methods throw InvalidMethodDetachedCriteria. Instances come from For, which asks the
 * writer DAO found for the entity type to create one with the given alias.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Just serve for subquery
    /// </summary>
    [JsonConverter(typeof(DetachedCriteriaConverter))]
    public class DetachedCriteria : Criteria
    {
        /// <summary>
        /// Alias and entity type are set after construction, since the constructors take neither.
        /// </summary>
        internal void SetAlias(string alias)
        {
            _myselfAlias = alias;
        }

        internal void SetEntityType(Type type)
        {
            _entityType = type;
        }

        /// <summary>
        /// Only code inside the library can pass false. The public constructor passes true and
        /// always throws, so outside code must use For.
        /// </summary>
        internal DetachedCriteria(bool validate)
        {
            if (validate)
                throw new InvalidOperationException("You must use 'For' method to create instance of DetachCriteria");
        }

        public DetachedCriteria():this(true)
        {
        }

        public static DetachedCriteria For<T>()
        {
            return DetachedCriteria.For(typeof(T), null);
        }

        public static DetachedCriteria For<T>(string alias)
        {
            return DetachedCriteria.For(typeof(T), alias);
        }

        public static DetachedCriteria For(Type type,string alias)
        {
            var daoDump = CriteriaUtility.GetDAOInstanceByEntityType(type) as IWriterDAO;
            return daoDump.CreateDetachedCriteria(alias);
        }

        #region useless
        public override object UniqueResult()
        {
            throw new InvalidMethodDetachedCriteria();
        }

        public override T UniqueResult<T>()
        {
            throw new InvalidMethodDetachedCriteria();
        }

        public override IList List()
        {
            throw new InvalidMethodDetachedCriteria();
        }

        public override IList<T> List<T>()
        {
            throw new InvalidMethodDetachedCriteria();
        }
        #endregion
    }
}
