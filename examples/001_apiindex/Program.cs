/*
 * Calls Delete on the index folder (the first argument, or one under the temp path) before
 * inserting two documents, each with one stored text field. It then flushes, prints the count and
 * lists the hits of a field query.
 */
using System;
using System.IO;
using api_index;
using api_index.OM;

// A caller's part: index two documents, then query and list them.
class Program
{
    static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "api-index-example");
        var index = new Index(folder);
        index.Delete();
        foreach (var (id, title) in new[] { ("doc 1", "facture électricité"), ("doc 2", "note de crédit gaz") })
        {
            var data = new Data { infos = new DataInfo(id) };
            data.Add(new Data.DataItem { type = Data.DataItem.DataType.Text, field = "title", value = title, store = true });
            index.Insert(data);
        }
        index.Flush();
        Console.WriteLine("count: " + index.Count());
        // The query names the title field, and each hit's title is read back through r.data, from
        // the field that was stored on insert.
        foreach (DataResult r in index.Query("title:facture"))
            Console.WriteLine("found: " + r.id + " = " + r.data["title"]);
        index.Dispose();
    }
}
