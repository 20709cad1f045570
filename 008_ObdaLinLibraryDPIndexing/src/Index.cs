/*
 * Keeps a Lucene full-text catalogue on disk. Each Data record becomes one document, keyed by a
 * normalized id in the untokenized "internal_id" field, with its serialized DataInfo stored in
 * "internal_storage". One IndexWriter and one IndexReader are opened lazily and cached in fields.
 * While a writer exists, the reader is taken from it, so lookups, counts and queries see adds and
 * deletes that are not yet committed. Insert and Delete change only the writer, so Flush or
 * Dispose must be called for those changes to reach disk. Query and List search the reader and
 * turn the hits back into DataResult objects through GetResult.
 */
using Lucene.Net.Analysis.Fr;
using Lucene.Net.Analysis.Util;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Newtonsoft.Json;
using System;
using System.IO;
using ObdaLin.Library.DP.Indexing.OM;

namespace ObdaLin.Library.DP.Indexing
{
    public class Index
    {
        /// <summary>
        /// Opened once in the constructor and used only when GetReader opens a reader while no
        /// writer is present.
        /// </summary>
        protected FSDirectory directory;
        protected StopwordAnalyzerBase analyzer;
        protected IndexWriter writer;
        protected IndexReader reader;
        public string CatalogueLocation;
        /// <summary>
        /// Version passed to every analyzer, writer config and query parser in this class.
        /// </summary>
        protected LuceneVersion version = LuceneVersion.LUCENE_48;

        public Index(string indexLocation)
        {
            CatalogueLocation = indexLocation;
            this.directory = FSDirectory.Open(CatalogueLocation);
        }
        /// <summary>
        /// Commits pending writer changes and closes the writer, and does nothing when no writer is
        /// open. The next write call opens a new writer through GetWriter.
        /// </summary>
        public void Dispose()
        {
            if (writer != null)
            {
                this.writer.Commit();
                this.writer.Dispose();
                this.writer = null;
            }
        }

        public void Flush()
        {
            if (writer != null)
            {
                // Flushes with merges triggered and all deletes applied, then commits, so the
                // changes are durable while the writer stays open.
                this.writer.Flush(true, true);
                this.writer.Commit();
            }
        }

        public int Count()
        {
            // NumDocs leaves out deleted documents. With a writer open, the reader also counts
            // uncommitted adds.
            return (GetReader().NumDocs);
        }

        public bool Insert(Data data)
        {
            if (data == null)
                return false;

            // The writer is fetched before GetInfo, which drops any reader opened from the
            // directory. The lookup then runs against the writer's view, including records
            // inserted earlier and not yet committed.
            IndexWriter indexWriter = this.GetWriter();
            string normId = Tools.NormalizePath(data.infos.id);
            DataInfo info = GetInfo(normId);

            // An existing record with the same update_time is left alone and reported as not
            // inserted. A different update_time replaces it: for example, a stored time of 10 and
            // an incoming time of 12 deletes the old document and adds the new one.
            if (info != null)
            {
                if (info.update_time == data.infos.update_time)
                    return false;
                else
                {
                    indexWriter.DeleteDocuments(new Term("internal_id", normId));
                }
            }

            Document document = new Document();
            for (int i = 0; i < data.Count; i++)
            {
                Data.DataItem item = data[i];
                // Null values, and values whose string form is empty, are left out of the
                // document. Item types outside the four cases are dropped without error.
                if (item.value != null && string.IsNullOrEmpty(item.value.ToString()) == false)
                {
                    switch (item.type)
                    {
                        case Data.DataItem.DataType.Text:
                            // TextField is analyzed by the French analyzer, while StringField is
                            // indexed as one exact term. The store flag decides whether the value
                            // comes back in search results.
                            document.Add(new TextField(item.field, (string)item.value, item.store ? Field.Store.YES : Field.Store.NO));
                            break;
                        case Data.DataItem.DataType.Integer:
                            document.Add(new Int32Field(item.field, (int)item.value, item.store ? Field.Store.YES : Field.Store.NO));
                            break;
                        case Data.DataItem.DataType.Double:
                            document.Add(new DoubleField(item.field, (double)item.value, item.store ? Field.Store.YES : Field.Store.NO));
                            break;
                        case Data.DataItem.DataType.String:
                            document.Add(new StringField(item.field, (string)item.value, item.store ? Field.Store.YES : Field.Store.NO));
                            break;
                    }
                }
            }
            // Stored but not indexed. GetInfo and GetResult rebuild DataInfo and DataResult from
            // this JSON.
            document.Add(new StoredField("internal_storage", JsonConvert.SerializeObject(data.infos)));
            // StringField keeps the id as one untokenized term, which the Term lookups in GetInfo
            // and Delete need in order to match exactly.
            document.Add(new StringField("internal_id", normId, Field.Store.YES));
            System.Console.WriteLine(data.infos.id);

            indexWriter.AddDocument(document);

            return true;
        }

        public bool Delete(string id)
        {
            IndexWriter indexWriter = this.GetWriter();

            string normId = Tools.NormalizePath(id);
            // Returns false without touching the index when no document has this id.
            if (GetInfo(normId) != null)
            {
                indexWriter.DeleteDocuments(new Term("internal_id", normId));

                return true;
            }

            return false;
        }

        public void Delete(string field, string value)
        {
            // TermQuery is not analyzed, so value must equal an indexed term exactly. For
            // TextField fields that means the analyzed token, not the raw text.
            this.GetWriter().DeleteDocuments(new TermQuery(new Term(field, value)));
        }

        public void Delete()
        {
            // OpenMode.CREATE replaces whatever index is in the directory with an empty one once
            // committed.
            IndexWriterConfig config = new IndexWriterConfig(this.version, new FrenchAnalyzer(version))
            {
                OpenMode = OpenMode.CREATE
            };
            // A separate writer is opened here, not the cached one, so the cached writer is
            // committed and closed first to free the directory's write lock.
            Dispose();
            // The cached reader is dropped so the next GetReader opens on the emptied index.
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
            IndexWriter ixw = new IndexWriter(FSDirectory.Open(new DirectoryInfo(CatalogueLocation)), config);
            ixw.Flush(true, true);
            ixw.Commit();
            ixw.Dispose();
        }

        public DataList Query(string query, int resultCount = 10)
        {
            if (string.IsNullOrEmpty(query))
                return new DataList();

            IndexReader reader = this.GetReader();

            // Terms without a field prefix search internal_id. The query text goes through the
            // French analyzer, and a syntax error makes Parse throw.
            QueryParser parser = new QueryParser(version, "internal_id", GetAnalyzer());
            Query q = parser.Parse(query);

            IndexSearcher searcher = new IndexSearcher(reader);
            // Only the top resultCount hits are returned, but TotalHits in the result keeps the
            // full match count.
            TopDocs docs = searcher.Search(q, resultCount);
            return GetResult(searcher, docs);
        }

        public DataList List(string field, string value, int resultCount = 10)
        {
            IndexReader reader = this.GetReader();
            // Same exact-term matching as Delete(field, value), with no analysis of value.
            TermQuery q = new TermQuery(new Term(field, value));
            IndexSearcher searcher = new IndexSearcher(reader);
            TopDocs docs = searcher.Search(q, resultCount);
            return GetResult(searcher, docs);
        }

        protected DataInfo GetInfo(string id)
        {
            IndexReader reader = this.GetReader();
            TermQuery q = new TermQuery(new Term("internal_id", id));
            IndexSearcher searcher = new IndexSearcher(reader);
            // One hit is enough because Insert removes any earlier document with the same id
            // before adding.
            TopDocs topDocs = searcher.Search(q, 1);
            if (topDocs.ScoreDocs.Length > 0)
            {
                int docId = topDocs.ScoreDocs[0].Doc;
                Document document = searcher.Doc(docId);
                return JsonConvert.DeserializeObject<DataInfo>(document.Get("internal_storage"));
            }

            // Null means no document carries this id, which Insert and Delete(id) read as "not
            // present".
            return null;
        }

        protected DataList GetResult(IndexSearcher searcher, TopDocs topDocs)
        {
            DataList result = new DataList();
            int count = topDocs.ScoreDocs.Length;
            result.TotalHits = topDocs.TotalHits;
            for (int i = 0; i < count; i++)
            {
                int docId = topDocs.ScoreDocs[i].Doc;
                Document document = searcher.Doc(docId);
                // DataResult is read from the same JSON that Insert wrote from data.infos.
                DataResult dr = JsonConvert.DeserializeObject<DataResult>(document.Get("internal_storage"));
                // Only stored fields are present in a retrieved document, so fields inserted with
                // store false never reach dr.data. Values are copied as strings; for example, an
                // Int32Field holding 5 becomes "5".
                for (int u = 0; u < document.Fields.Count; u++)
                {
                    if (document.Fields[u].Name != "internal_storage" &&
                        document.Fields[u].Name != "internal_id")
                    {
                        // The dictionary is created only when the document has at least one field
                        // besides the two internal ones.
                        if (dr.data == null)
                            dr.data = new System.Collections.Generic.Dictionary<string, string>();
                        dr.data.Add(document.Fields[u].Name, document.Fields[u].GetStringValue());
                    }
                }

                result.Add(dr);
            }

            return result;
        }

        protected StopwordAnalyzerBase GetAnalyzer()
        {
            // Created once and shared by the writer config and the query parser.
            if (analyzer == null)
            {
                analyzer = new FrenchAnalyzer(version);
            }

            return analyzer;
        }

        protected IndexWriter GetWriter()
        {
            if (writer == null)
            {
                IndexWriterConfig config = new IndexWriterConfig(version, GetAnalyzer())
                {
                    OpenMode = OpenMode.CREATE_OR_APPEND
                };

                // A new FSDirectory is opened on the same path rather than reusing the directory
                // field.
                FSDirectory dir = FSDirectory.Open(new DirectoryInfo(CatalogueLocation));
                writer = new IndexWriter(dir, config);

                // A reader opened before the writer existed would not see the writer's pending
                // changes, so it is dropped and GetReader next takes one from the writer.
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }

            return writer;
        }

        protected IndexReader GetReader()
        {
            if (reader == null)
            {
                // A reader taken from the writer shows uncommitted adds and deletes. It is cached
                // and reopened below when the writer has changed.
                if (writer != null)
                {
                    //we permit the dirty read from writer
                    reader = writer.GetReader(applyAllDeletes: true);
                }
                else
                {
                    reader = DirectoryReader.Open(directory);
                }
            }
            else if (writer != null)
            {
                // OpenIfChanged returns null when nothing has changed since this reader was
                // opened, and the cached reader is then kept.
                DirectoryReader newReader = DirectoryReader.OpenIfChanged((DirectoryReader)reader, writer, true);
                if (newReader != null)
                {
                    // The replaced reader is disposed to release its hold on the index files.
                    reader.Dispose();
                    reader = newReader;
                }
            }

            return reader;
        }
    }
}
