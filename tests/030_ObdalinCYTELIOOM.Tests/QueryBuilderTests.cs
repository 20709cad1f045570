/*
 * Checks the shape of the trees built by the ConditionExpress and ProjectionsExpress factory
 * methods. Each node carries an Operator, a PropertyName and a Values array, whose entries are
 * further nodes or plain values. The tests walk a tree by casting Values entries back to node
 * types and comparing each operator, name and argument by position. They also pin the null result
 * for a blank property name and the null Values of nodes that take no operands.
 */
using System;
using Obdalin.CYTELIO.OM.Accounting;
using Xunit;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// The condition and projection trees the model hands to the DAL.
    /// </summary>
    public class QueryBuilderTests
    {
        [Fact]
        public void A_filter_on_a_code_and_a_moving_date_builds_one_tree()
        {
            // "Code = 'X' and Modified > now - 30 days"
            var condition = ConditionExpress.And(
                ConditionExpress.Eq(Journal.Names.Code, "X"),
                ConditionExpress.Gt(Journal.Names.Modified, ProjectionsExpress.DateAdd(DatepartEx.Day, -30, ProjectionsExpress.Now())));

            // An And node keeps its two operands in Values in call order, so index 0 is the
            // equality and index 1 is the comparison.
            Assert.Equal(OperatorExpress.And, condition.Operator);
            var eq = (ConditionExpress)condition.Values[0];
            var gt = (ConditionExpress)condition.Values[1];
            Assert.Equal(OperatorExpress.Eq, eq.Operator);
            // Journal.Names.Code resolves to the column name "Code".
            Assert.Equal("Code", eq.PropertyName);
            Assert.Equal(new object[] { "X" }, eq.Values);
            Assert.Equal(OperatorExpress.Gt, gt.Operator);
            // Gt stores its right-hand side, here a projection rather than a literal, as the first
            // entry of Values.
            var dateAdd = (ProjectionsExpress)gt.Values[0];
            Assert.Equal(OperatorExpress.DateAdd, dateAdd.Operator);
            Assert.Equal(DatepartEx.Day, dateAdd.Values[0]);
            // DateAdd keeps the datepart, the amount and then the base projection; the amount
            // stays the boxed int -30.
            Assert.Equal(-30, dateAdd.Values[1]);
            Assert.Equal(OperatorExpress.Now, ((ProjectionsExpress)dateAdd.Values[2]).Operator);
        }

        [Fact]
        public void A_string_value_is_a_value_not_another_column()
        {
            // Eq goes through the object overload, so "Name" is compared as text, not as column.
            var eq = ConditionExpress.Eq("Code", "Name");
            // OtherPropertyName stays empty, so the string is held as a literal and not as a
            // second column.
            Assert.Equal(new object[] { "Name" }, eq.Values);
            Assert.Equal(string.Empty, eq.OtherPropertyName);
        }

        [Fact]
        public void IsNull_and_Or_carry_no_value_of_their_own()
        {
            var or = ConditionExpress.Or(ConditionExpress.IsNull("Parent_Id"), ConditionExpress.Eq("Parent_Id", Guid.Empty));
            Assert.Equal(OperatorExpress.Or, or.Operator);
            // Or has an empty PropertyName; its operands live only in Values.
            Assert.Equal("", or.PropertyName);
            var isNull = (ConditionExpress)or.Values[0];
            Assert.Equal(OperatorExpress.IsNull, isNull.Operator);
            // IsNull leaves Values null rather than an empty array.
            Assert.Null(isNull.Values);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("  ")]
        public void A_blank_property_name_gives_no_condition(string name)
        {
            var now = ProjectionsExpress.Now();
            // A null, empty or whitespace-only name makes each of these factories return null, not
            // a node.
            Assert.Null(ConditionExpress.Eq(name, 1));
            Assert.Null(ConditionExpress.IsNull(name));
            Assert.Null(ConditionExpress.Gt(name, now));
            Assert.Null(ConditionExpress.Ge(name, now));
            Assert.Null(ConditionExpress.Lt(name, now));
        }

        [Fact]
        public void DateDiff_keeps_datepart_start_and_projection_in_that_order()
        {
            var start = new DateTime(2020, 1, 1);
            var diff = ProjectionsExpress.DateDiff(DatepartEx.Month, start, ProjectionsExpress.Now());
            Assert.Equal(OperatorExpress.DateDiff, diff.Operator);
            Assert.Equal(DatepartEx.Month, diff.Values[0]);
            // The start is stored as the DateTime that was passed in.
            Assert.Equal(start, diff.Values[1]);
            Assert.Equal(OperatorExpress.Now, ((ProjectionsExpress)diff.Values[2]).Operator);
            // Now takes no operands, so its Values is null.
            Assert.Null(ProjectionsExpress.Now().Values);
        }
    }
}
