/*
 * Exercises the on-disk Index with xUnit. Each test opens an index in a fresh temporary folder,
 * inserts records built by Record, then flushes or disposes it. The tests check Count, Query and
 * List, including through new instances opened on the same folder after Dispose.
 */
using System;
using System.IO;
using api_index.OM;
using Xunit;

namespace api_index.Tests
{
    public class IndexTests
    {
        /// <summary>
        /// Builds a record with four stored fields. The "empty" field holds an empty string, which
        /// QueryAndListFindTheRightRecord expects to be missing when the record is read back.
        /// </summary>
        static Data Record(string id, DateTime updated, string title, string vat, int year)
        {
            var data = new Data { infos = new DataInfo(id, updated) };
            data.AddRange(new[]
            {
                new Data.DataItem { type = Data.DataItem.DataType.Text, field = "title", value = title, store = true },
                new Data.DataItem { type = Data.DataItem.DataType.String, field = "vat", value = vat, store = true },
                new Data.DataItem { type = Data.DataItem.DataType.Integer, field = "year", value = year, store = true },
                new Data.DataItem { type = Data.DataItem.DataType.String, field = "empty", value = "", store = true },
            });
            return data;
        }

        /// <summary>
        /// A GUID-named folder under the temp path keeps every test, and every run, on its own
        /// index.
        /// </summary>
        static string NewFolder() => Path.Combine(Path.GetTempPath(), "index-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void InsertReplaceDeleteFlushCount()
        {
            string folder = NewFolder();
            var t0 = new DateTime(2024, 1, 31, 10, 0, 0);
            var index = new Index(folder);
            Assert.True(index.Insert(Record(@"C:\Docs\Facture 1", t0, "facture électricité", "BE0123456789", 2024)));
            Assert.True(index.Insert(Record(@"C:\Docs\Facture 2", t0, "facture gaz", "BE0999999999", 2023)));
            index.Flush();
            Assert.Equal(2, index.Count());

            // Same update time: nothing to do. A newer one replaces the record (ids are normalised).
            Assert.False(index.Insert(Record(@"C:\Docs\Facture 1", t0, "ignored", "X", 1)));
            // This id differs from C:\Docs\Facture 1 only in case and in ':', '\' and space each
            // becoming '_'. It must still hit the same record, so the count stays 2.
            Assert.True(index.Insert(Record("c__docs_facture_1", t0.AddHours(1), "facture électricité corrigée", "BE0123456789", 2024)));
            index.Flush();
            Assert.Equal(2, index.Count());

            Assert.True(index.Delete(@"C:\Docs\Facture 2"));
            Assert.False(index.Delete("unknown"));
            index.Flush();
            Assert.Equal(1, index.Count());
            index.Dispose();

            // Committed on disk: a new instance sees the same.
            Assert.Equal(1, new Index(folder).Count());
            // Delete with no argument wipes the whole index, unlike Delete(id), which removes one
            // record and reports whether it existed.
            new Index(folder).Delete();
            Assert.Equal(0, new Index(folder).Count());
        }

        [Fact]
        public void SameInstanceSeesItsOwnInsertsAndWipes()
        {
            var t0 = new DateTime(2024, 1, 31, 10, 0, 0);
            var index = new Index(NewFolder());
            Assert.True(index.Insert(Record("doc 1", t0, "facture", "BE0123456789", 2024)));
            // Same id with a later time: the second insert replaces the first even though no Flush
            // came between them, so the count is 1.
            Assert.True(index.Insert(Record("doc 1", t0.AddHours(1), "facture corrigée", "BE0123456789", 2024)));
            index.Flush();
            Assert.Equal(1, index.Count());

            // Wiping after the cached writer exists: no lock error, nothing left.
            index.Delete();
            Assert.Equal(0, index.Count());
            index.Dispose();
        }

        [Fact]
        public void AFreshLocationReadsAsEmpty()
        {
            var index = new Index(NewFolder());
            Assert.Equal(0, index.Count());
            Assert.Empty(index.Query("title:facture"));
            Assert.True(index.Insert(Record("doc 1", DateTime.Now, "facture", "BE0123456789", 2024)));
            index.Flush();
            Assert.Equal(1, index.Count());
            index.Dispose();
        }

        [Fact]
        public void QueryAndListFindTheRightRecord()
        {
            string folder = NewFolder();
            var index = new Index(folder);
            index.Insert(Record("doc 1", DateTime.Now, "facture électricité janvier", "BE0123456789", 2024));
            index.Insert(Record("doc 2", DateTime.Now, "note de crédit gaz", "BE0999999999", 2023));
            // No Flush here: Dispose alone must commit both inserts, since the instance reopened
            // below finds them.
            index.Dispose();

            index = new Index(folder);
            DataList byText = index.Query("title:électricité");
            Assert.Single(byText);
            Assert.Equal("doc 1", byText[0].id);
            Assert.Equal("BE0123456789", byText[0].data["vat"]);
            // A field whose value is an empty string is not returned with the record.
            Assert.False(byText[0].data.ContainsKey("empty"));

            DataList byVat = index.List("vat", "BE0999999999");
            Assert.Equal(1, byVat.TotalHits);
            Assert.Equal("note de crédit gaz", byVat[0].data["title"]);

            // An empty query string matches nothing rather than everything.
            Assert.Empty(index.Query(""));
            // TotalHits counts every match of the OR query: doc 1 through "facture" and doc 2
            // through "gaz".
            Assert.Equal(2, index.Query("title:facture OR title:gaz").TotalHits);
        }
    }
}
