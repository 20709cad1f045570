/*
 * Checks the collections over the CONFLICTS table. A helper writes four open conflict rows, opens
 * the table and builds its two tags, and each test reads the rows through FatalErrors, Warnings or
 * ErrorCodes, all sharing that one DBClass_ADS. Positions count within a scope and follow record
 * order, so the second fatal error is the fourth record. Resolutions are set on a code or on a
 * warning and read back. A value the code does not allow leaves the earlier one in place.
 */
using System.Collections.Generic;
using SolnoMex.Classes.Inner_Object;
using SolnoMex.Enumerations;
using SolnoMex.Tools;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>Error codes, fatal errors and warnings of the CONFLICTS table.</summary>
    public class ErrorCollectionTests
    {
        /// <summary>
        /// Writes the table with forward slashes in its path for WriteDbf, then opens it shared
        /// under the alias CONFLICTS on the handle from Tables.Open. Both tags go into the same
        /// CONFLICTS.CDX file. The Assert stops the test at once if the open is refused, before any
        /// collection reads a table that is not there.
        /// </summary>
        static DBClass_ADS Conflicts(Installation install)
        {
            // STATE "1" = open conflict, KIND "E" fatal error / "W" warning; CONFLENUM and CONFLTAB
            // are the tags the collections scope on ("1E", "1W" and "1").
            Installation.WriteDbf(Tables.In(install, "CONFLICTS.DBF").Replace('\\', '/'),
                new[] { ("STATE", 'C', 1), ("KIND", 'C', 1), ("CODE", 'C', 10), ("COMMENT", 'C', 40), ("ACTION", 'C', 1) },
                new List<object[]> {
                    new object[] { "1", "E", "ACC_MISS", "Account 400100 is missing", "" },
                    new object[] { "1", "W", "DOC_NUM", "Document 12 already booked", "" },
                    new object[] { "1", "W", "DOC_NUM", "Document 13 already booked", "4" },
                    new object[] { "1", "E", "DBK_MISS", "Journal VEN is missing", "" } });
            DBClass_ADS db = Tables.Open(install);
            Assert.True(db.OpenFileExternal("CONFLICTS", Tables.In(install, "CONFLICTS.DBF"), "SHARED", false, false, false));
            db.CreateNewIndexes(new DBClass_ADS.IndexStructure("CONFLICTS", "CONFLENUM", Tables.In(install, "CONFLICTS.CDX"), "STATE+KIND", DBClass_ADS.IndexStructure.IndexType.idxNone));
            db.CreateNewIndexes(new DBClass_ADS.IndexStructure("CONFLICTS", "CONFLTAB", Tables.In(install, "CONFLICTS.CDX"), "STATE", DBClass_ADS.IndexStructure.IndexType.idxNone));
            return db;
        }

        [Fact]
        public void Fatal_errors_and_warnings_are_counted_and_read_from_their_scope()
        {
            using (var install = new Installation())
            {
                DBClass_ADS db = Conflicts(install);
                var fatal = new FatalErrors { CurrentDB = db };
                var warnings = new Warnings { CurrentDB = db };

                // Two of the four rows have KIND E and two have KIND W, all with STATE 1.
                Assert.Equal(2, fatal.Count);
                // Item is 1-based within the E scope, so Item(2) is the last record, the second
                // with KIND E.
                Assert.Equal("DBK_MISS", fatal.Item(2).Code.Trim());
                Assert.Equal("Journal VEN is missing", fatal.Item(2).Param.Trim());
                Assert.Equal(2, warnings.Count);
                Assert.Equal("Document 13 already booked", warnings.LItem(2).Param.Trim());
                // IsRepaired is true for the warning whose ACTION holds 4, the only row with a
                // non-blank ACTION.
                Assert.True(warnings.LItem(2).IsRepaired);
            }
        }

        [Fact]
        public void A_resolution_is_kept_only_when_the_code_allows_it_and_fills_the_open_rows()
        {
            using (var install = new Installation())
            {
                DBClass_ADS db = Conflicts(install);
                var codes = new ErrorCodes { CurrentDB = db, WbLanguage = "E" };
                ErrorCode docNum = codes.Item("DOC_NUM");

                // wbBlankRecord is not among the resolutions DOC_NUM allows, so GetResolution
                // still gives wbToResolve. wbEraseAll is allowed and kept.
                docNum.SetResolution = TypeSolution.wbBlankRecord;
                Assert.Equal((int)TypeSolution.wbToResolve, docNum.GetResolution());
                docNum.SetResolution = TypeSolution.wbEraseAll;
                Assert.Equal((int)TypeSolution.wbEraseAll, docNum.GetResolution());

                var warnings = new Warnings { CurrentDB = db };
                // After the code's resolution is set, the first warning, whose ACTION was blank,
                // reads 6, while the second keeps the 4 of its own row.
                Assert.Equal(6, warnings.LItem(1).GetResolution);
                Assert.Equal(4, warnings.LItem(2).GetResolution);
                // The description is looked up in the WbLanguage set above. Only that it is not
                // empty is checked.
                Assert.False(string.IsNullOrEmpty(codes.Item("ACC_MISS").Description));
            }
        }

        [Fact]
        public void A_resolution_set_on_a_warning_is_stored_when_its_code_allows_it()
        {
            using (var install = new Installation())
            {
                var warnings = new Warnings { CurrentDB = Conflicts(install) };

                // The resolution is set through the warning itself, not through ErrorCodes, and
                // reads back because DOC_NUM allows wbReplace.
                warnings.LItem(1).SetResolution = TypeSolution.wbReplace;

                Assert.Equal((int)TypeSolution.wbReplace, warnings.LItem(1).GetResolution);
            }
        }
    }
}
