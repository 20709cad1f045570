/*
 * Tests the XMLHttp-style classes against a LocalHttpServer whose handler answers by path and
 * method. The cases are synchronous GET and POST, a request header echoed back, several requests
 * through one object, a response header, and error statuses. ObdaLinXmlHttpRequest stands where an
 * ObdaLinXmlHttp is expected, and ObdaLinXmlHttpServer where an ObdaLinXmlHttpRequest is. All
 * three share the Open, Send, Status and ResponseText calls used here.
 */
using ObdaLin.Functions.ObdaLinXml;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    public class XmlHttpTests
    {
        [Fact]
        public void GetAndPost()
        {
            using (var server = new LocalHttpServer((request, body, response) =>
            {
                if (request.Url.AbsolutePath == "/missing")
                    LocalHttpServer.Write(response, 404, "text/plain", "no");
                else if (request.HttpMethod == "POST")
                    LocalHttpServer.Write(response, 200, "text/xml", "<echo type=\"" + request.ContentType + "\">" + body + "</echo>");
                else
                    LocalHttpServer.Write(response, 200, "text/xml", "<rates><rate>1.08</rate></rates>");
            }))
            {
                var http = new ObdaLinXmlHttpServer();
                // The third argument false makes the call synchronous, so Status and ResponseText
                // are set when Send returns.
                http.Open("GET", server.Url + "rates", false);
                http.Send();
                Assert.Equal(200, http.Status);
                // ReadyState 4 is the done state of the XMLHttpRequest model.
                Assert.Equal(4, http.ReadyState);
                Assert.Equal("<rates><rate>1.08</rate></rates>", http.ResponseText);

                var post = new ObdaLinXmlHttpRequest();
                // This class's Open takes no async flag.
                post.Open("POST", server.Url + "orders");
                post.SetRequestHeader("Content-Type", "text/xml");
                post.Send("<order>7</order>");
                Assert.Equal(200, post.Status);
                // LastMethod records what the server received, confirming a real POST was sent.
                Assert.Equal("POST", server.LastMethod);
                Assert.Equal("<echo type=\"text/xml\"><order>7</order></echo>", post.ResponseText);

                var doc = new ObdaLinXmlDocument();
                Assert.True(doc.LoadXml(post.ResponseText));
                Assert.Equal("7", doc.SelectSingleNode("/echo/order").Text);

            }
        }

        [Fact]
        public void SameUrlTwiceAndHeaders()
        {
            LocalHttpServer.Handler handler = (request, body, response) =>
            {
                response.AddHeader("X-Rate-Date", "2026-01-02");
                LocalHttpServer.Write(response, 200, "text/plain", "accept=" + request.Headers["Accept"]);
            };
            // Four requests to one server: each response is closed, so the connections are free again.
            using (var server = new LocalHttpServer(handler))
            {
                var plain = new ObdaLinXmlHttp();
                var request = new ObdaLinXmlHttpRequest();
                for (int i = 0; i < 4; i++)
                {
                    // The first two rounds reuse one ObdaLinXmlHttp and the last two one
                    // ObdaLinXmlHttpRequest, each reopened before sending.
                    ObdaLinXmlHttp http = i < 2 ? plain : request;
                    if (i < 2)
                        plain.Open("GET", server.Url + "rates", false);
                    else
                        request.Open("GET", server.Url + "rates");
                    // The header is set after each Open, and each response must carry it back.
                    http.SetRequestHeader("Accept", "text/xml");
                    http.Send();
                    Assert.Equal(200, http.Status);
                    Assert.Equal("accept=text/xml", http.ResponseText);
                    Assert.Equal("2026-01-02", http.GetResponseHeader("X-Rate-Date"));
                }
            }
        }

        [Fact]
        public void ErrorStatusGivesKO()
        {
            using (var server = new LocalHttpServer((request, body, response) =>
                LocalHttpServer.Write(response, request.Url.AbsolutePath == "/missing" ? 404 : 200, "text/plain", "no")))
            {
                // An error status lands in the catch: Status stays 0 and StatusText tells the failure.
                var http = new ObdaLinXmlHttp();
                http.Open("GET", server.Url + "missing", false);
                http.Send();
                Assert.Equal(0, http.Status);
                Assert.Equal(0, http.ReadyState);
                Assert.StartsWith("KO:", http.StatusText);

                // After a success, Open resets Status, so the failed Send does not report the earlier 200.
                foreach (var request in new ObdaLinXmlHttpRequest[] { new ObdaLinXmlHttpRequest(), new ObdaLinXmlHttpServer() })
                {
                    request.Open("GET", server.Url + "rates");
                    request.Send();
                    Assert.Equal(200, request.Status);
                    request.Open("GET", server.Url + "missing");
                    request.Send();
                    Assert.Equal(0, request.Status);
                    Assert.StartsWith("KO:", request.StatusText);
                }
            }
        }
    }
}
