// Stand-in for CDO.Message (Microsoft CDO for Windows 2000, CDOSYS), because that COM library can't be had here.
// Only the members 024 LinkToCW calls: MimeFormatted, CreateMHTMLBody(url, ...) and GetStream(), which give the page at url
// as an MHTML (multipart/related) message, the form CDOSYS writes for a web page.
using System;
using System.Net;
using System.Text;

namespace CDO
{
    public enum CdoMHTMLFlags
    {
        cdoSuppressNone = 0
    }

    public class Message
    {
        private string _body;

        public bool MimeFormatted { get; set; }

        public void CreateMHTMLBody(string URL, CdoMHTMLFlags Flags, string UserName, string Password)
        {
            var client = new WebClient();
            if (!string.IsNullOrEmpty(UserName))
                client.Credentials = new NetworkCredential(UserName, Password);
            var page = client.DownloadData(URL);
            var contentType = client.ResponseHeaders[HttpResponseHeader.ContentType] ?? "text/html";
            var boundary = "----=_NextPart_000_0000_" + Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper();

            var sb = new StringBuilder();
            sb.Append("MIME-Version: 1.0\r\n");
            sb.Append("Content-Type: multipart/related;\r\n\ttype=\"text/html\";\r\n\tboundary=\"" + boundary + "\"\r\n");
            sb.Append("Content-Location: " + URL + "\r\n\r\n");
            sb.Append("This is a multi-part message in MIME format.\r\n\r\n");
            sb.Append("--" + boundary + "\r\n");
            sb.Append("Content-Type: " + contentType + "\r\n");
            sb.Append("Content-Transfer-Encoding: base64\r\n");
            sb.Append("Content-Location: " + URL + "\r\n\r\n");
            sb.Append(Convert.ToBase64String(page, Base64FormattingOptions.InsertLineBreaks) + "\r\n\r\n");
            sb.Append("--" + boundary + "--\r\n");
            _body = sb.ToString();
        }

        public ADODB.Stream GetStream()
        {
            var stream = new ADODB.Stream();
            stream.WriteText(_body ?? "");
            return stream;
        }
    }
}
