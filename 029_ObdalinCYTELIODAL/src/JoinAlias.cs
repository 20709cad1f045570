/*
 * Describes one join of a query as data: the joined Type under AliasName, the JoinType, the
 * LeftProperty and RightProperty that link it, an optional extra Condition and, when given, the
 * OwnerAlias it joins from; JSON goes through JoinAliasConverter.
 */
using Newtonsoft.Json;
using System;

namespace Obdalin.CYTELIO.DAL
{
    [JsonConverter(typeof(JoinAliasConverter))]
    public class JoinAlias
    {
        public string OwnerAlias { get; internal set; }
        public string AliasName { get; internal set; }
        public Type Type { get; internal set; }
        public JoinType JoinType { get; internal set; }
        public string LeftProperty { get; internal set; }
        public string RightProperty { get; internal set; }
        public Condition Condition { get; internal set; }

        /// <summary>
        /// Left out of JSON and settable only inside the assembly; neither constructor here fills
        /// it.
        /// </summary>
        [JsonIgnore]
        internal Condition DefaultCondition { get; set; }

        public JoinAlias(JoinType joinType, string aliasName, Type type, string leftProperty, string rightProperty, Condition condition = null)
        {
            this.JoinType = joinType;
            this.AliasName = aliasName;
            this.Type = type;
            this.LeftProperty = leftProperty;
            this.RightProperty = rightProperty;
            this.Condition = condition;
        }

        public JoinAlias() { }

        /// <summary>
        /// Runs the shorter constructor first and then sets OwnerAlias, which the other
        /// constructors leave null.
        /// </summary>
        public JoinAlias(JoinType joinType, string ownerAlias, string aliasName, Type type, string leftProperty, string rightProperty, Condition condition = null) : this(joinType, aliasName, type, leftProperty, rightProperty, condition)
        {
            this.OwnerAlias = ownerAlias;
        }
    }
}
