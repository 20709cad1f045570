// Replacement for the company-information web service that 024 LinkToCW calls, because the real one can't be reached here.
// Answers what the part sends: alacarte_onvat.asp?login=&pswd=&vat=&lang= with the company XML it reads from its company folder
// (<folder>/<vat>.xml, new or old format; by default the companies/ folder beside it) or an error document (wrong login, unknown VAT), and the documents the company XML points at:
// pub.asp (publication PDF), rft.asp (publication text page), jrca.asp (balance sheet page), report.asp / rappLoad.asp (full report page).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace CompanyWebServer
{
    public class CompanyWebService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _login;
        private readonly string _password;
        private readonly string _companies;

        public CompanyWebService(string prefix, string login, string password, string companiesFolder = null)
        {
            _listener.Prefixes.Add(prefix);
            _login = login;
            _password = password;
            _companies = companiesFolder ?? Path.Combine(Path.GetDirectoryName(typeof(CompanyWebService).Assembly.Location), "companies");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var q = ctx.Request.QueryString;
            var page = ctx.Request.Url.AbsolutePath.TrimStart('/').ToLowerInvariant();
            var baseUrl = ctx.Request.Url.GetLeftPart(UriPartial.Authority) + "/";
            var vat = NormalizeVat(q["vat"]);
            var lang = (q["lang"] ?? "").ToUpperInvariant().StartsWith("N") || q["lang"] == "2" ? "N" : "F";
            try
            {
                if (page == "alacarte_onvat.asp")
                {
                    string xml;
                    if (q["login"] != _login || q["pswd"] != _password)
                        xml = ErrorDocument("1", "Invalid login or password");
                    else
                        xml = CompanyXml(vat, baseUrl, lang) ?? ErrorDocument("2", "Unknown VAT number " + q["vat"]);
                    Send(ctx, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(xml));
                    return;
                }
                var firm = Firm(vat, baseUrl, lang);
                if (firm == null)
                {
                    Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Unknown VAT number"));
                    return;
                }
                switch (page)
                {
                    case "pub.asp":
                        var pub = (XmlElement)firm.SelectSingleNode("Publications/Publication[PubID='" + (q["id"] ?? "").Replace("'", "") + "']");
                        if (pub == null) break;
                        Send(ctx, 200, "application/pdf", Pdf(Text(firm, "Name") + " - " + Text(pub, "PubDate") + " - " + Text(pub, "PubType") + ": " + Text(pub, "PubText")));
                        return;
                    case "rft.asp":
                        var rft = (XmlElement)firm.SelectSingleNode("Publications/Publication[PubID='" + (q["id"] ?? "").Replace("'", "") + "']");
                        if (rft == null) break;
                        SendHtml(ctx, Text(firm, "Name"), Rows(rft));
                        return;
                    case "jrca.asp":
                        var year = (XmlElement)firm.SelectSingleNode("Balans/Year");
                        var rows = year != null ? Rows(year) : Rows(firm, "AnnualAccount", "Turnover", "Margin", "Result", "Employees");
                        SendHtml(ctx, (lang == "N" ? "Jaarrekening " : "Comptes annuels ") + Text(firm, "Name") + " " + q["year"], rows);
                        return;
                    case "report.asp":
                    case "rappload.asp":
                        SendHtml(ctx, (lang == "N" ? "Volledig rapport " : "Rapport complet ") + Text(firm, "Name"), Rows(firm));
                        return;
                }
                Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            }
            catch (Exception e)
            {
                Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        private static string NormalizeVat(string vat)
        {
            var digits = new StringBuilder();
            foreach (var c in vat ?? "") if (char.IsDigit(c)) digits.Append(c);
            return digits.Length == 9 ? "0" + digits : digits.ToString();
        }

        // The company file kept for this number, with its links pointing at this server and in the asked language.
        private string CompanyXml(string vat, string baseUrl, string lang)
        {
            var file = Path.Combine(_companies, vat + ".xml");
            if (vat.Length == 0 || !File.Exists(file)) return null;
            return File.ReadAllText(file, Encoding.UTF8).Replace("{base}", baseUrl).Replace("{lang}", lang);
        }

        private XmlElement Firm(string vat, string baseUrl, string lang)
        {
            var xml = CompanyXml(vat, baseUrl, lang);
            if (xml == null) return null;
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return (XmlElement)doc.SelectSingleNode("/Companies/firm");
        }

        private static string ErrorDocument(string code, string description)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Companies>\r\n  <ErrorCode>" + code + "</ErrorCode>\r\n  <ErrorDescription>"
                + SecurityElement.Escape(description) + "</ErrorDescription>\r\n</Companies>\r\n";
        }

        private static string Text(XmlElement e, string child)
        {
            var n = e.SelectSingleNode(child);
            return n == null ? "" : n.InnerText;
        }

        // Table rows of the element's simple children (all of them, or the ones named).
        private static string Rows(XmlElement e, params string[] names)
        {
            var sb = new StringBuilder();
            var list = new List<XmlElement>();
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement c && !(c.FirstChild is XmlElement) && (names.Length == 0 || Array.IndexOf(names, c.Name) >= 0))
                    list.Add(c);
            foreach (var c in list)
                sb.Append("<tr><th>" + SecurityElement.Escape(c.Name) + "</th><td>" + SecurityElement.Escape(c.InnerText) + "</td></tr>\r\n");
            return sb.ToString();
        }

        private static void SendHtml(HttpListenerContext ctx, string title, string rows)
        {
            var t = SecurityElement.Escape(title);
            var html = "<html><head><meta charset=\"utf-8\"><title>" + t + "</title></head><body><h1>" + t + "</h1><table>\r\n" + rows + "</table></body></html>";
            Send(ctx, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
        }

        // A one-page PDF showing the text.
        private static byte[] Pdf(string text)
        {
            var safe = new StringBuilder();
            foreach (var c in text) safe.Append(c > 126 ? '?' : c == '(' || c == ')' || c == '\\' ? ' ' : c);
            var content = "BT /F1 12 Tf 40 800 Td (" + safe + ") Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            var xref = sb.Length;
            sb.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10") + " 00000 n \n");
            sb.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        private static void Send(HttpListenerContext ctx, int status, string contentType, byte[] body)
        {
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { }
        }
    }
}
