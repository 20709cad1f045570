/*
 * Unpacks the positional Values of a Projections into named properties for two layouts,
 * conditional and group-by. Each GetFrom builds and returns a fresh object instead of filling the
 * instance it is called on, which matches how Projections.GetMeta uses it, and a null projection
 * throws.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public class ConditionalProjection : IProjectionMeta
    {
        public Condition Condition { get; set; }
        public Projections TrueProjections { get; set; }
        public Projections FalseProjections { get; set; }

        public object GetFrom(Projections projections)
        {
            if (projections == null)
                throw new Exception("Can't get meta from an empty projection");

            var values = projections.Values;
            var result = new ConditionalProjection();

            // Any other length leaves all three properties null instead of throwing.
            if (values != null && values.Length == 3)
            {
                result.Condition = (Condition)values[0];
                result.TrueProjections = (Projections)values[1];
                result.FalseProjections = (Projections)values[2];
            }

            return result;
        }
    }

    public class GroupByProjections : IProjectionMeta
    {
        public GroupByOption Option { get; set; }
        public Projections Projections { get; set; }
        public string PropertyName { get; set; }

        public object GetFrom(Projections projections)
        {
            if (projections == null)
                throw new Exception("Can't get meta from an empty projection");

            var values = projections.Values;
            var result = new GroupByProjections();
            result.PropertyName = projections.PropertyName;

            if (values != null)
            {
                // Only the two-element layout from GroupBy(Projections, option) has a nested
                // projection; GroupBy(string) gives one element, so Projections stays null and
                // PropertyName holds the name.
                if (values.Length == 2)
                    result.Projections = (Projections)values[0];

                result.Option = SqlBuilder.GetGroupByOption(projections);
            }

            return result;
        }
    }
}
