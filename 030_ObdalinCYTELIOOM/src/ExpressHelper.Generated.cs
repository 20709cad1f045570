/*
 * Describes projection nodes for query expressions. Static factories fill in the operator and its
 * arguments, and a node can hold another node so calls nest, e.g. DateAdd(part, 5, Now()).
 */
using Obdalin.CYTELIO.OM;
using System.Linq.Expressions;

namespace Obdalin.CYTELIO.OM
{
    public class ProjectionsExpress
    {
        /// <summary>
        /// The setters are internal, so outside this assembly nodes are filled only by the
        /// factories.
        /// </summary>
        public string Property { get; internal set; }
        public string Alias { get; internal set; }
        public OperatorExpress Operator { get; internal set; }
        /// <summary>
        /// Holds the arguments in factory order; Now leaves it null.
        /// </summary>
        public object[] Values { get; internal set; }

        public static ProjectionsExpress Now()
        {
            return new ProjectionsExpress() { Operator = OperatorExpress.Now };
        }

        public static ProjectionsExpress DateAdd(DatepartEx datepart, int start, ProjectionsExpress projections)
        {
            return new ProjectionsExpress()
            {
                Operator = OperatorExpress.DateAdd,
                Values = new object[] { datepart, start, projections }
            };
        }
        /// <summary>
        /// Unlike DateAdd's int, startdate is typed object and is stored exactly as passed.
        /// </summary>
        public static ProjectionsExpress DateDiff(DatepartEx datepart, object startdate, ProjectionsExpress projections)
        {
            return new ProjectionsExpress()
            {
                Operator = OperatorExpress.DateDiff,
                Values = new object[] { datepart, startdate, projections }
            };
        }
    }
}
