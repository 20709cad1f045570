/*
 * Builds criteria on DAOs and checks the exact SQL text and parameter map that DbCommandFactory
 * produces. Every literal value becomes an "@pN" parameter, numbered in the order the values are
 * met. The root table is aliased "_this", or "_" plus the alias of a detached criteria.
 * Projections replace "*" in the select list, and paging wraps the query in a ROW_NUMBER subquery.
 * Commands are compared after Trim, because the generator leaves spaces at the ends.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL;
using Xunit;
using OM = Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Tests
{
    /// <summary>
    /// A DAO's criteria (conditions, projections, orders, joins, paging) turned into the SQL
    /// text and parameters the session would send to SQL Server.
    /// </summary>
    [Collection("DALEngine")]
    public class CriteriaSqlTests
    {
        /// <summary>
        /// Only the command object is built and nothing is executed, so these tests need no server.
        /// </summary>
        private static IDbCommandPhase Select(ICriteria criteria)
        {
            return DbCommandFactory.Instance.GetSelectCommand(criteria);
        }

        [Fact]
        public void DaoCriteria_WithConditionAndOrder_GivesParameterisedSelect()
        {
            var command = Select(new CountryDAO().CreateCriteria()
                .Add(Condition.Eq(OM.Country.Names.Code, "BE"))
                .Order(OM.Country.Names.Code, false));

            // Trim touches only the ends; the double space before WHERE is part of the generated
            // text and must match exactly.
            Assert.Equal("SELECT * FROM [Country] _this  WHERE _this.[Code] = @p0 ORDER BY _this.[Code] DESC", command.Command.Trim());
            Assert.Equal(new Dictionary<string, object> { { "@p0", "BE" } }, command.Params);
        }

        [Fact]
        public void OrBetweenLike_AreGroupedAndEveryValueIsAParameter()
        {
            var command = Select(new CountryDAO().CreateCriteria()
                .Add(Condition.Or(Condition.Between("Version", 1, 3), Condition.Like("Code", "B", MatchMode.Start))));

            // Or wraps both sides in one pair of parentheses; Between takes @p0 and @p1, so the
            // Like value becomes @p2.
            Assert.Equal("SELECT * FROM [Country] _this  WHERE (_this.[Version] BETWEEN @p0 AND @p1 OR _this.[Code] LIKE @p2)", command.Command.Trim());
            Assert.Equal(1, command.Params["@p0"]);
            Assert.Equal(3, command.Params["@p1"]);
            // MatchMode.Start appends "%" to the parameter value rather than to the SQL text.
            Assert.Equal("B%", command.Params["@p2"]);
        }

        [Fact]
        public void GroupByWithHaving_AndCountAlias()
        {
            var grouped = Select(new CountryDAO().CreateCriteria()
                .SetProjection(Projections.GroupBy("Code"), Projections.Sum("Version"))
                .Having(Condition.Gt(Projections.Sum("Version"), 2)));
            // GroupBy prefixes the column with "_this.", while Sum writes the bare "[Version]";
            // the Having value is the only parameter, so it is @p0.
            Assert.Equal("SELECT  _this.[Code], SUM([Version]) FROM [Country] _this GROUP BY _this.[Code]  HAVING SUM([Version]) > @p0", grouped.Command.Trim());
            Assert.Equal(2, grouped.Params["@p0"]);

            var counted = Select(new CountryDAO().CreateCriteria().SetProjection(Projections.Count(OM.Country.Names.Id, "n")));
            // The second argument of Count becomes the "as [n]" column alias.
            Assert.Equal("SELECT  COUNT([Id]) as [n] FROM [Country] _this", counted.Command.Trim());
        }

        [Fact]
        public void PropertyAndConditionalProjections_GiveColumnAndCaseWhen()
        {
            var command = Select(new CountryDAO().CreateCriteria()
                .SetProjection(Projections.Property(OM.Country.Names.Code),
                               Projections.Conditional(Condition.IsNull(OM.Country.Names.Code),
                                                       Projections.Constant(1, DataType.Int32),
                                                       Projections.Constant(2, DataType.Int32))));

            // Each constant is written as a cast to int, and the condition and both branches are
            // each put in parentheses.
            Assert.Equal("SELECT  _this.[Code], (CASE WHEN (_this.[Code] IS NULL) THEN (cast(1 as int)) ELSE (cast(2 as int)) END) FROM [Country] _this", command.Command.Trim());
        }

        [Fact]
        public void ExistsSubQuery_FromDetachedCriteria()
        {
            var sub = DetachedCriteria.For<OM.Language>("lg")
                .SetProjection(Projections.Property("Id"))
                .Add(Condition.Eq("Code", "nl"));

            var command = Select(new CountryDAO().CreateCriteria().Add(Condition.Exists(Projections.SubQuery(sub))));

            // The detached criteria's alias "lg" becomes the table alias "_lg"; its value is the
            // only one in the command, so it is @p0.
            Assert.Equal("SELECT * FROM [Country] _this  WHERE EXISTS(SELECT  _lg.[Id] FROM [Language] _lg  WHERE _lg.[Code] = @p0)", command.Command.Trim());
            Assert.Equal("nl", command.Params["@p0"]);
        }

        [Fact]
        public void NoLockJoin_IsWrittenAsCommaSeparatedTable()
        {
            var command = Select(new CountryDAO().CreateCriteria()
                .CreateAlias(JoinType.NoLock, "l", typeof(OM.Language), "Id", "Language_Id")
                .Add(Condition.Eq("l.Code", "fr")));

            // A NoLock join adds the second table after a comma and narrows the select list to
            // "_this.*"; no ON clause is written.
            Assert.StartsWith("SELECT _this.* FROM [Country] _this , [Language] _l  WHERE", command.Command.Trim());
            Assert.DoesNotContain(" ON ", command.Command);
        }

        [Fact]
        public void GlobalEntity_PagedWithIn_UsesTheConfiguredGlobalDatabase()
        {
            // Global tables are named through the database of the configured connection (App.config).
            var command = Select(new Obdalin.CYTELIO.DAL.Global.CountryDAO().CreateCriteria()
                .Add(Condition.In("Code", new object[] { "BE", "FR" }))
                .SetFirstResult(10)
                .SetMaxResults(5));

            // Trace: FirstResult 10 skips rows numbered 0 to 9, because ROW_NUMBER minus 1 starts
            // the numbering at 0, so the filter is "> 9" and TOP 5 returns rows 10 to 14. The
            // global table is qualified with the configured database and uses the alias
            // "_global_this".
            Assert.Equal("SELECT TOP 5 * FROM (SELECT *, (CAST(ROW_NUMBER() OVER(ORDER BY CURRENT_TIMESTAMP) as bigint) - 1) AS _dal_sort_row FROM [ObdalinGlobal].[dbo].[Country] _global_this  WHERE _global_this.[Code] IN (@p0, @p1)) as _dal_query WHERE _dal_query._dal_sort_row > 9 ORDER BY _dal_query._dal_sort_row", command.Command.Trim());
            Assert.Equal("BE", command.Params["@p0"]);
            Assert.Equal("FR", command.Params["@p1"]);
        }

        [Fact]
        public void UnionWithOrder_PutsOrderByAfterTheUnion()
        {
            var command = Select(new CountryDAO().CreateCriteria()
                .SetProjection(Projections.Property(OM.Country.Names.Code, OM.Country.Names.Code))
                .Order(OM.Country.Names.Code)
                .Union(new CountryDAO().CreateCriteria().SetProjection(Projections.Property(OM.Country.Names.Code, OM.Country.Names.Code))));

            // The first criteria's ORDER BY is written once, after the whole UNION, not inside the
            // first SELECT.
            Assert.Equal("SELECT  _this.[Code] as [Code] FROM [Country] _this UNION SELECT  _this.[Code] as [Code] FROM [Country] _this ORDER BY _this.[Code] ASC", command.Command.Trim());
        }

        [Fact]
        public void PagingWithoutMaxResult_IsRefused()
        {
            // Setting FirstResult without MaxResults raises a plain Exception whose message
            // mentions the invalid max result.
            var ex = Assert.Throws<Exception>(() => Select(new CountryDAO().CreateCriteria().SetFirstResult(3)));
            Assert.Contains("max result is invalid", ex.Message);
        }
    }
}
