/*
 * Keeps a Lucene.Net index in a file-system directory, with one document per record. Each document
 * holds the record's field values, its info object serialized as JSON in "internal_storage", and a
 * normalized id in "internal_id". A writer and a reader are created lazily and cached. Every path
 * that adds documents drops the cached reader, so the next read reopens it from the writer and
 * sees uncommitted changes. Insert uses GetInfo to find any earlier version of the record. Query
 * and List rebuild hits through GetResult, and Dispose commits pending writes before closing.
 */
using Lucene.Net.Analysis;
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
using System.Collections.Generic;
using System.IO;

namespace api_index
{
    public class Index
    {
        /// <summary>
        /// Owned by this instance and closed in Dispose; once that happens the instance cannot be
        /// used again.
        /// </summary>
        protected FSDirectory directory;
        protected StopwordAnalyzerBase analyzer;
        /// <summary>
        /// Null until the first write; GetWriter creates it and later reads are taken from it.
        /// </summary>
        protected IndexWriter writer;
        /// <summary>
        /// Cached snapshot that is reset to null whenever it may be stale; GetReader rebuilds it on
        /// demand.
        /// </summary>
        protected IndexReader reader;

        /// <summary>
        /// Used for the analyzer, for both writer configurations and for the query parser.
        /// </summary>
        protected Lucene.Net.Util.LuceneVersion version = Lucene.Net.Util.LuceneVersion.LUCENE_48;
        public string CatalogueLocation;
        public Index(string indexLocation)
        {
            CatalogueLocation = indexLocation;
            // Opening the directory does not create an index; GetReader treats an empty location
            // as an empty index until a writer commits.
            directory = FSDirectory.Open(CatalogueLocation);
            
        }

        /// <summary>
        /// Closes the reader before the writer, and the writer before the directory both of them
        /// use.
        /// </summary>
        public void Dispose()
        {
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }

            if (writer != null)
            {
                // Pending adds and deletes are lost unless they are committed before the writer is
                // disposed.
                writer.Commit();
                writer.Dispose();
                writer = null;
                
            }

            if (directory != null)
            {
                directory.Dispose();
                directory = null;
            }
        }

        public void Flush()
        {
            if (writer != null)
            {
                // The first flag allows merges and the second applies pending deletes before the
                // commit makes them durable.
                writer.Flush(true,true);
                writer.Commit();
                // The cached reader is a snapshot taken before these writes: drop it so that
                // Count and the searches see what was just committed.
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        public int Count()
        {
            // NumDocs leaves out deleted documents, and a reader taken from the writer has pending
            // deletes applied.
            return this.GetReader().NumDocs;
        }

        /// <summary>
        /// Returns false for null data, or when a stored record with the same id has an equal
        /// update_time; no write happens in either case. Otherwise it removes any earlier version
        /// and adds the new document, which stays uncommitted until Flush or Dispose.
        /// </summary>
        public bool Insert(api_index.OM.Data data)
        {
            if (data == null)
                return false;

            IndexWriter wr = GetWriter();

            // Lookup, delete and the stored internal_id all use this same normalized form, so the
            // three stay consistent.
            string requestId = Tools.NormalizePath(data.infos.id);
            api_index.OM.DataInfo info = GetInfo(requestId);

            if (info != null)
            {
                // For example, a stored update_time equal to the incoming one means the record is
                // unchanged, so the method returns false.
                if (info.update_time == data.infos.update_time)
                    return false;
                //ici on delete
                wr.DeleteDocuments(new Term("internal_id", requestId));
            }



            Document doc = new Document();
            for (int i = 0; i < data.Count; i++)
            {
                var item = data[i];
                // Values that are null or whose string form is empty add no field.
                if (item.value == null || String.IsNullOrEmpty(item.value.ToString()))
                    continue;
                // Text values are tokenized by the analyzer, while String values are indexed as a
                // single exact term. Integer and Double values are cast straight from value, so a
                // value of any other runtime type throws. A type not handled in the switch adds no
                // field.
                switch (item.type)
                {                    
                    case api_index.OM.Data.DataItem.DataType.Text:
                        doc.Add(new Lucene.Net.Documents.TextField(item.field,
                            (string)item.value,
                            item.store ? Lucene.Net.Documents.Field.Store.YES : Lucene.Net.Documents.Field.Store.NO
                        ));
                        break;
                    case api_index.OM.Data.DataItem.DataType.String:
                        doc.Add(new Lucene.Net.Documents.StringField(item.field,
                            (string)item.value,
                            item.store ? Lucene.Net.Documents.Field.Store.YES : Lucene.Net.Documents.Field.Store.NO
                        ));
                        break;
                    case api_index.OM.Data.DataItem.DataType.Integer:
                        doc.Add(new Lucene.Net.Documents.Int32Field(item.field,
                            (int)item.value,
                            item.store ? Lucene.Net.Documents.Field.Store.YES : Lucene.Net.Documents.Field.Store.NO
                        ));
                        break;
                    case api_index.OM.Data.DataItem.DataType.Double:
                        doc.Add(new Lucene.Net.Documents.DoubleField(item.field,
                            (double)item.value,
                            item.store ? Lucene.Net.Documents.Field.Store.YES : Lucene.Net.Documents.Field.Store.NO
                        ));
                        break;                  
                }
            }

            // This JSON is stored but not indexed; GetInfo and GetResult deserialize it back into
            // objects.
            doc.Add(new Lucene.Net.Documents.StoredField("internal_storage",Newtonsoft.Json.JsonConvert.SerializeObject(data.infos)));
            // Indexed as one untokenized term, so deletes and lookups match the normalized id
            // exactly.
            doc.Add(new Lucene.Net.Documents.StringField("internal_id", requestId, Lucene.Net.Documents.Field.Store.YES));

            System.Console.WriteLine(data.infos.id);

            
            wr.AddDocument(doc);
            // Drops the old snapshot so the next read includes this add.
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
            return true;

        }

        /// <summary>
        /// Returns true only when a document with the normalized id exists; the delete is pending
        /// until it is committed.
        /// </summary>
        public bool Delete(string id)
        {
            IndexWriter wr = GetWriter();

            string requestId = Tools.NormalizePath(id);
            api_index.OM.DataInfo info = GetInfo(requestId);

            if (info != null)
            {
                wr.DeleteDocuments(new Term("internal_id", requestId));
                return true;
            }

            return false;
        }

        public void Delete(string field, string value)
        {
            IndexWriter wr = GetWriter();
            // The term is not analyzed, so for a Text field it must equal one token the analyzer
            // produced.
            wr.DeleteDocuments(new Lucene.Net.Search.TermQuery(new Term(field, value)));
        }

        //Suppression de tout les dossiers
        public void Delete()
        {


            // OpenMode.CREATE wipes the index on disk through a separate writer, after closing
            // the cached writer and reader.
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
            if (this.writer != null)
            {
                this.writer.Dispose();
                this.writer = null;
            }
            // No document is added, so the analyzer has no effect here.
            IndexWriterConfig indexConfig = new Lucene.Net.Index.IndexWriterConfig(version, new Lucene.Net.Analysis.Fr.FrenchAnalyzer(version));
            indexConfig.OpenMode = Lucene.Net.Index.OpenMode.CREATE;
            
            IndexWriter writer = new Lucene.Net.Index.IndexWriter(directory, indexConfig);
            
            // Committing the empty CREATE writer is what replaces the index on disk.
            writer.Flush(true, true);
            writer.Commit();
            writer.Dispose();
        }

        /// <summary>
        /// An empty query returns an empty list, and invalid syntax throws from Parse. resultCount
        /// caps the hits returned, while TotalHits counts every match.
        /// </summary>
        public api_index.OM.DataList Query(string query, int resultCount = 10)
        {
            if (String.IsNullOrEmpty(query))
                return new OM.DataList();
            IndexReader reader = this.GetReader();
            // Terms without a field prefix search internal_id, yet they still pass through the
            // French analyzer, unlike the untokenized ids stored there.
            QueryParser parser = new QueryParser(version, "internal_id", GetAnalyzer());
            Query luceneQuery = null;
            luceneQuery = parser.Parse(query);

            IndexSearcher searcher = new IndexSearcher(reader);
            TopDocs foundDocs = searcher.Search(luceneQuery, resultCount);
            return GetResult(searcher, foundDocs);
        }

        public api_index.OM.DataList List(string field, string value, int resultCount = 10)
        {
            IndexReader reader = this.GetReader();

            // This is an exact term match with no analysis, unlike Query.
            TermQuery luceneQuery = new TermQuery(new Term(field, value));

            IndexSearcher searcher = new IndexSearcher(reader);
            TopDocs foundDocs = searcher.Search(luceneQuery, resultCount);

            return GetResult(searcher, foundDocs);
        }
        
        /// <summary>
        /// Returns null when no document has this id; if there are duplicates, it reads only the
        /// first hit.
        /// </summary>
        protected api_index.OM.DataInfo GetInfo(string id)
        {
            IndexReader reader = this.GetReader();
            TermQuery luceneQuery = new TermQuery(new Term("internal_id", id));
            IndexSearcher searcher = new IndexSearcher(reader);

            TopDocs foundDocs = searcher.Search(luceneQuery, 1);
            if (foundDocs.ScoreDocs.Length > 0)
            {
                ScoreDoc sdoc = foundDocs.ScoreDocs[0];
                int docId = sdoc.Doc;
                Document doc = searcher.Doc(docId);
                // Any document without internal_storage passes null to the deserializer here.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<api_index.OM.DataInfo>(doc.Get("internal_storage"));                
            }
            return null;

        }
        /// <summary>
        /// Builds each result from its stored JSON and then adds every other stored field as a
        /// string. For example, a stored field "title" with value "x" gives data["title"] = "x".
        /// Fields indexed with Store.NO are absent from the retrieved document.
        /// </summary>
        protected api_index.OM.DataList GetResult(IndexSearcher searcher,TopDocs topDocs)
        {
            api_index.OM.DataList array = new OM.DataList();

            int returnedHits = topDocs.ScoreDocs.Length;
            // This can exceed the number of entries added, because only the top hits are loaded.
            array.TotalHits = topDocs.TotalHits;
            for (int i = 0; i < returnedHits; i++)
            {
                ScoreDoc sdoc = topDocs.ScoreDocs[i];
                int docId = sdoc.Doc;
                Document doc = searcher.Doc(docId);                             
                
                api_index.OM.DataResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<api_index.OM.DataResult>(doc.Get("internal_storage"));
                for (int j = 0; j < doc.Fields.Count; j++)
                {
                    if (doc.Fields[j].Name == "internal_storage"|| doc.Fields[j].Name=="internal_id")
                        continue;
                    if (result.data == null)
                        result.data = new Dictionary<string, string>();
                    // Dictionary.Add throws if one document stores the same field name twice.
                    result.data.Add(doc.Fields[j].Name, doc.Fields[j].GetStringValue());
                }                
                array.Add(result);
            }

            return array;
        }

        protected StopwordAnalyzerBase GetAnalyzer()
        {
            // The same instance is shared by the writer configuration and the query parser.
            if (analyzer == null)
            {

                analyzer = new Lucene.Net.Analysis.Fr.FrenchAnalyzer(version);
            }
            return analyzer;
        }
        protected IndexWriter GetWriter()
        {
            if (writer == null)
            {
                Lucene.Net.Index.IndexWriterConfig indexConfig = new Lucene.Net.Index.IndexWriterConfig(version, GetAnalyzer());
                // Appends to an existing index, or creates one if the location holds none.
                indexConfig.OpenMode = Lucene.Net.Index.OpenMode.CREATE_OR_APPEND;


                writer = new IndexWriter(directory, indexConfig);
                // A reader opened straight from the directory would not see this writer's changes,
                // so it is dropped here.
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
                // A reader taken from the writer includes uncommitted changes and applied deletes;
                // a location that holds no index yet reads as empty.
                if (writer != null)
                    reader = writer.GetReader(true);
                else if (DirectoryReader.IndexExists(directory))
                    reader = DirectoryReader.Open(directory);
                else
                    reader = new MultiReader();
            }
            // The cached reader is reused until a write path or Flush resets it to null.
            return reader;
        }
    }
}
