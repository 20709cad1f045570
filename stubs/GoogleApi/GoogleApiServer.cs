// Plain stand-in for the Google Calendar v3 and Tasks v1 REST APIs, because Google's services
// (and a signed-in account) cannot be had here. On 127.0.0.1 it answers the calls 026's
// GoogleClass makes, for one bearer token and API key: the calendar list, a calendar, its events
// (list between timeMin and timeMax, read one, insert, update, delete), the task lists and their
// tasks. Calendars, events and tasks are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GoogleApiStandIn
{
    public class GoogleApiServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string token, apiKey;
        readonly List<JObject> calendars = new List<JObject>();
        readonly Dictionary<string, List<JObject>> events = new Dictionary<string, List<JObject>>();
        readonly List<JObject> taskLists = new List<JObject>();
        readonly Dictionary<string, List<JObject>> tasks = new Dictionary<string, List<JObject>>();
        int next;
        public readonly string BaseUrl;

        public GoogleApiServer(int port, string token, string apiKey)
        {
            this.token = token;
            this.apiKey = apiKey;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
        }

        public void AddCalendar(string id, string summary, bool primary)
        {
            lock (calendars)
            {
                calendars.Add(new JObject { ["kind"] = "calendar#calendarListEntry", ["id"] = id, ["summary"] = summary, ["primary"] = primary });
                events[id] = new List<JObject>();
            }
        }

        public void AddTask(string listId, string listTitle, string title)
        {
            lock (calendars)
            {
                if (!tasks.ContainsKey(listId))
                {
                    taskLists.Add(new JObject { ["kind"] = "tasks#taskList", ["id"] = listId, ["title"] = listTitle });
                    tasks[listId] = new List<JObject>();
                }
                tasks[listId].Add(new JObject { ["kind"] = "tasks#task", ["id"] = "t" + (++next), ["title"] = title, ["status"] = "needsAction" });
            }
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

        // As Google answers: calendar lists and events carry a nextSyncToken before the items, task lists not.
        static JObject Collection(string kind, IEnumerable<JObject> items)
        {
            JObject answer = new JObject { ["kind"] = kind, ["etag"] = "\"" + Guid.NewGuid().ToString("N") + "\"" };
            if (kind.StartsWith("calendar#"))
                answer["nextSyncToken"] = "sync";
            answer["items"] = new JArray(items);
            return answer;
        }

        static DateTimeOffset When(JObject ev, string field)
        {
            return DateTimeOffset.Parse((string)ev[field]?["dateTime"] ?? "0001-01-01T00:00:00+00:00");
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                // Both the bearer token and the key must match, so a request with a valid token
                // but no key gets 401; Google accepts an OAuth token without an API key.
                if (ctx.Request.Headers["Authorization"] != "Bearer " + token || ctx.Request.QueryString["key"] != apiKey)
                {
                    Reply(ctx, 401, new JObject { ["error"] = new JObject { ["code"] = 401, ["message"] = "Invalid Credentials" } });
                    return;
                }
                string[] p = ctx.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                string path = string.Join("/", p);
                JObject answer = null;
                lock (calendars)
                {
                    if (path == "calendar/v3/users/me/calendarList")
                        answer = Collection("calendar#calendarList", calendars);
                    else if (p.Length >= 4 && p[0] == "calendar" && p[2] == "calendars")
                    {
                        string id = p[3] == "primary" ? (string)calendars.FirstOrDefault(c => (bool)c["primary"])?["id"] : p[3];
                        JObject calendar = calendars.FirstOrDefault(c => (string)c["id"] == id);
                        // The calendar's timeZone and etag are fixed values here; Google answers
                        // with the calendar's own time zone and an etag that changes.
                        if (calendar != null && p.Length == 4)
                            answer = new JObject { ["kind"] = "calendar#calendar", ["etag"] = "\"1\"", ["id"] = id, ["summary"] = calendar["summary"], ["timeZone"] = "Europe/Brussels" };
                        else if (calendar != null && p.Length == 5 && p[4] == "events" && ctx.Request.HttpMethod == "POST")
                        {
                            JObject ev = JObject.Load(new JsonTextReader(new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None });
                            // Only kind, id and status are added; Google also fills in fields such
                            // as etag, created, updated, htmlLink, iCalUID, creator and organizer.
                            ev["kind"] = "calendar#event";
                            ev["id"] = "ev" + (++next);
                            ev["status"] = "confirmed";
                            events[id].Add(ev);
                            answer = ev;
                        }
                        else if (calendar != null && p.Length == 5 && p[4] == "events")
                        {
                            DateTimeOffset min = DateTimeOffset.Parse(ctx.Request.QueryString["timeMin"] ?? "0001-01-01T00:00:00+00:00");
                            DateTimeOffset max = DateTimeOffset.Parse(ctx.Request.QueryString["timeMax"] ?? "9999-12-31T00:00:00+00:00");
                            // An all-day event, whose start and end carry date rather than
                            // dateTime, counts as 0001-01-01 and drops out once timeMin is given,
                            // where Google lists it; maxResults and pageToken are ignored, so
                            // every match comes in one page.
                            answer = Collection("calendar#events", events[id].Where(e => When(e, "end") > min && When(e, "start") < max));
                        }
                        else if (calendar != null && p.Length == 6 && p[4] == "events" && ctx.Request.HttpMethod == "PUT")
                        {
                            // An update replaces the whole event, which keeps its ID; a missing event gives 404.
                            int at = events[id].FindIndex(e => (string)e["id"] == p[5]);
                            if (at >= 0)
                            {
                                JObject ev = JObject.Load(new JsonTextReader(new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None });
                                ev["kind"] = "calendar#event";
                                ev["id"] = p[5];
                                events[id][at] = ev;
                                answer = ev;
                            }
                        }
                        else if (calendar != null && p.Length == 6 && p[4] == "events" && ctx.Request.HttpMethod == "DELETE")
                        {
                            // Google answers a delete with 204 and no body, a missing event with 404.
                            if (events[id].RemoveAll(e => (string)e["id"] == p[5]) > 0)
                            {
                                // The event is removed outright, so deleting it again gives 404;
                                // Google keeps a deleted event as cancelled and answers a second
                                // delete with 410.
                                ctx.Response.StatusCode = 204;
                                ctx.Response.Close();
                                return;
                            }
                        }
                        else if (calendar != null && p.Length == 6 && p[4] == "events")
                            answer = events[id].FirstOrDefault(e => (string)e["id"] == p[5]);
                    }
                    else if (path == "tasks/v1/users/@me/lists")
                        answer = Collection("tasks#taskLists", taskLists);
                    else if (p.Length == 5 && p[0] == "tasks" && p[2] == "lists" && p[4] == "tasks" && tasks.ContainsKey(p[3]))
                        answer = Collection("tasks#tasks", tasks[p[3]]);
                }
                if (answer == null)
                    Reply(ctx, 404, new JObject { ["error"] = new JObject { ["code"] = 404, ["message"] = "Not Found" } });
                else
                    Reply(ctx, 200, answer);
            }
            catch (Exception ex)
            {
                try { Reply(ctx, 500, new JObject { ["error"] = new JObject { ["code"] = 500, ["message"] = ex.Message } }); } catch { }
            }
        }

        static void Reply(HttpListenerContext ctx, int status, JObject json)
        {
            byte[] data = Encoding.UTF8.GetBytes(json.ToString());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }

    internal static class Program
    {
        // GoogleApiStandIn.exe <port> <bearer token> <api key>
        static void Main(string[] args)
        {
            GoogleApiServer server = new GoogleApiServer(int.Parse(args[0]), args[1], args[2]);
            server.AddCalendar("primary-id", "Agenda", true);
            server.Start();
            Console.WriteLine("Google API stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
