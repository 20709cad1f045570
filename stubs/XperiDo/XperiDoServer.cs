// Small working replacement of the XperiDo document server, because the vendor's server cannot be
// had here. HttpListener on 127.0.0.1 under /xbi/rest/xperido/, basic authentication for one user.
// A template is a text with {Element} fields; creating a document fills them from the XML data
// (first element of that local name) and keeps the result, as a one-page PDF when PDF is asked
// (plain text for the other formats), under a new request id to fetch with documents/{id}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace XperiDoStandIn
{
    public class XperiDoServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string user, password;
        readonly Dictionary<string, string[]> templates = new Dictionary<string, string[]>(); // name -> dataset, text
        readonly Dictionary<string, byte[]> documents = new Dictionary<string, byte[]>();
        public readonly string BaseUrl;

        public XperiDoServer(int port, string user, string password)
        {
            this.user = user;
            this.password = password;
            BaseUrl = "http://127.0.0.1:" + port + "/xbi/rest/xperido/";
            listener.Prefixes.Add(BaseUrl);
        }

        public void AddTemplate(string name, string dataSetName, string text)
        {
            lock (templates) templates[name] = new[] { dataSetName, text };
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                string auth = ctx.Request.Headers["Authorization"] ?? "";
                string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
                if (auth != expected)
                {
                    Reply(ctx, 401, "<Error>Unauthorized</Error>");
                    return;
                }
                string path = ctx.Request.Url.AbsolutePath.Substring(new Uri(BaseUrl).AbsolutePath.Length).Trim('/');
                string[] parts = path.Split('/');
                if (ctx.Request.HttpMethod == "GET" && path == "templates")
                {
                    StringBuilder sb = new StringBuilder("<Templates>");
                    lock (templates)
                        foreach (var t in templates)
                            sb.Append("<Template><Name>" + Esc(t.Key) + "</Name><DataSetName>" + Esc(t.Value[0]) + "</DataSetName><TemplateItemType><Name>TEMPLATE_ITEM_V4</Name></TemplateItemType><IsActive>true</IsActive></Template>");
                    Reply(ctx, 200, sb.Append("</Templates>").ToString());
                }
                else if (ctx.Request.HttpMethod == "GET" && path == "datasets")
                {
                    StringBuilder sb = new StringBuilder("<DataSets>");
                    lock (templates)
                        foreach (string ds in templates.Values.Select(v => v[0]).Distinct())
                            sb.Append("<DataSet><Name>" + Esc(ds) + "</Name><Path>" + Esc(ds) + "</Path></DataSet>");
                    Reply(ctx, 200, sb.Append("</DataSets>").ToString());
                }
                else if (ctx.Request.HttpMethod == "POST" && path == "documents")
                {
                    string name = ctx.Request.QueryString["template"] ?? "";
                    string format = ctx.Request.QueryString["format"] ?? "PDF";
                    string[] template;
                    lock (templates)
                        if (!templates.TryGetValue(name, out template))
                        {
                            Reply(ctx, 404, "<Error>Unknown template " + Esc(name) + "</Error>");
                            return;
                        }
                    string data = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    XDocument xml = XDocument.Parse(data);
                    string text = Regex.Replace(template[1], @"\{(\w+)\}", m =>
                    {
                        XElement e = xml.Descendants().FirstOrDefault(x => x.Name.LocalName == m.Groups[1].Value);
                        return e == null ? "" : e.Value;
                    });
                    string id = Guid.NewGuid().ToString("N");
                    lock (documents) documents[id] = format == "PDF" ? Pdf(text) : Encoding.UTF8.GetBytes(text);
                    Reply(ctx, 200, "<DocumentInfo><RequestId>" + id + "</RequestId><IsFinished>true</IsFinished><FileExtension>" + format + "</FileExtension><FileLocation></FileLocation></DocumentInfo>");
                }
                else if (ctx.Request.HttpMethod == "GET" && parts.Length >= 2 && parts[0] == "documents")
                {
                    byte[] doc;
                    lock (documents) documents.TryGetValue(parts[1], out doc);
                    if (doc == null)
                        Reply(ctx, 404, "<Error>Unknown document</Error>");
                    else if (parts.Length == 3 && parts[2] == "info")
                        Reply(ctx, 200, "<DocumentInfo><RequestId>" + parts[1] + "</RequestId><IsFinished>true</IsFinished></DocumentInfo>");
                    else
                    {
                        ctx.Response.ContentType = "application/octet-stream";
                        ctx.Response.OutputStream.Write(doc, 0, doc.Length);
                        ctx.Response.Close();
                    }
                }
                else
                {
                    Reply(ctx, 404, "<Error>Not served by the stand-in: " + Esc(path) + "</Error>");
                }
            }
            catch (Exception ex)
            {
                try { Reply(ctx, 500, "<Error>" + Esc(ex.Message) + "</Error>"); } catch { }
            }
        }

        static string Esc(string s)
        {
            return System.Security.SecurityElement.Escape(s ?? "");
        }

        static void Reply(HttpListenerContext ctx, int status, string xml)
        {
            byte[] data = Encoding.UTF8.GetBytes(xml);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        /// <summary>A one-page PDF showing the text, one line a row.</summary>
        static byte[] Pdf(string text)
        {
            StringBuilder content = new StringBuilder("BT /F1 12 Tf 50 800 Td 14 TL\n");
            foreach (string line in text.Replace("\r", "").Split('\n'))
                content.Append("(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
            content.Append("ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.GetEncoding(1252).GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = Encoding.GetEncoding(1252).GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.GetEncoding(1252).GetBytes(pdf.ToString());
        }
    }

    internal static class Program
    {
        // XperiDoNucleusRestServicesAPI.exe <port> <user> <password> [<template name> <dataset> <template file>]...
        static void Main(string[] args)
        {
            XperiDoServer server = new XperiDoServer(int.Parse(args[0]), args[1], args[2]);
            for (int i = 3; i + 2 < args.Length; i += 3)
                server.AddTemplate(args[i], args[i + 1], File.ReadAllText(args[i + 2]));
            server.Start();
            Console.WriteLine("XperiDo stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
