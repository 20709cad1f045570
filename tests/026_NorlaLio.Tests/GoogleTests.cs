/*
 * Drives the Google calendar and task wrappers against a local API server. LocalRoute sends
 * requests for the public API base address to it. The server accepts one token and one API key and
 * is seeded with two calendars and one task list. Each wrapper object carries its own token, so
 * each new object gets one before it is used. The second and third tests check the date
 * conversions and all-day events offline.
 */
using System;
using GoogleApiStandIn;
using NorlaLio.GoogleClass;
using NorlaLio.GoogleClass.Calendar;
using NorlaLio.GoogleClass.Task;
using Xunit;

namespace NorlaLio.Tests
{
    public class GoogleTests
    {
        [Fact]
        public void CalendarEventAndTaskCalls()
        {
            int port = LocalRoute.FreePort();
            // Only the token "token-1" and the key "key-1" are accepted. Any other token makes the
            // requests fail.
            GoogleApiServer server = new GoogleApiServer(port, "token-1", "key-1");
            server.AddCalendar("primary-id", "Agenda", true);
            server.AddCalendar("team-id", "Team", false);
            server.AddTask("list-1", "Office", "Call the accountant");
            server.Start();
            LocalRoute.Register("https://www.googleapis.com/", server.BaseUrl);
            try
            {
                GoogleCalendarClass calendar = new GoogleCalendarClass();
                calendar.SetToken("token-1");
                calendar.SetApiKey("key-1");
                // An empty calendar id selects the calendar added with true, whose summary is
                // "Agenda".
                calendar.SetCalendarID("");
                Assert.Equal("Agenda", ((JsonClass.JsonValueClass)calendar.GetFirstField("summary")).strValue);
                Assert.Equal(2, calendar.GetCalendarList().Size());

                // SetDate writes a trace to c:\temp\log.txt: that folder must exist, as on the host's machine.
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine("c:", "temp"));
                GoogleEventClass ev = new GoogleEventClass();
                // The quotes in the summary check that it survives the JSON write and read
                // unchanged.
                ev.SetSummary("Closing \"2026\"");
                ev.SetStart(new DateTime(2026, 12, 14, 9, 0, 0));
                ev.SetEnd(new DateTime(2026, 12, 14, 10, 30, 0));
                // InsertEvent returns the server's JSON answer, and the new event's id is read
                // from it.
                JsonClass.JsonDocumentClass created = calendar.InsertEvent(ev);
                string id = ((JsonClass.JsonValueClass)created.GetFirstElement("id")).strValue;

                // Lists the events in a one-day window. The window for the following day finds
                // nothing.
                List found = calendar.GetEventList(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15));
                Assert.Equal(1, found.Size());
                GoogleEventClass read = (GoogleEventClass)found.GetValue(0);
                Assert.Equal("Closing \"2026\"", read.GetSummary());
                Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0), read.GetEnd());
                Assert.Equal(0, calendar.GetEventList(new DateTime(2026, 12, 15), new DateTime(2026, 12, 16)).Size());
                Assert.Equal(id, calendar.GetEvent(id).strGoogleID);
                // An event read back and changed is updated under its own ID.
                GoogleEventClass changed = calendar.GetEvent(id);
                changed.SetSummary("Cl\u00f4ture \"2026\", salle 2");
                Assert.Equal(id, ((JsonClass.JsonValueClass)calendar.InsertEvent(changed).GetFirstElement("id")).strValue);
                found = calendar.GetEventList(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15));
                Assert.Equal(1, found.Size());
                Assert.Equal("Cl\u00f4ture \"2026\", salle 2", ((GoogleEventClass)found.GetValue(0)).GetSummary());
                Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0), ((GoogleEventClass)found.GetValue(0)).GetEnd());
                // A successful delete returns null and leaves RequestError false. A read of an
                // unknown id also returns null, but sets RequestError.
                Assert.Null(calendar.DeleteEvent(id));
                Assert.False(calendar.RequestError);
                Assert.Equal(0, calendar.GetEventList(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15)).Size());
                Assert.Null(calendar.GetEvent("nothing"));
                Assert.True(calendar.RequestError);

                // A calendar taken from the list reads and writes its own events.
                GoogleCalendarClass team = (GoogleCalendarClass)calendar.GetCalendarList().GetValue(1);
                team.SetToken("token-1");
                // The event is written to that calendar only. The same day in the primary calendar
                // stays empty.
                team.InsertEvent(ev);
                Assert.Equal(1, team.GetEventList(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15)).Size());
                Assert.Equal(0, calendar.GetEventList(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15)).Size());

                // Each object sends its own token: the host gives it to every object it calls.
                GoogleTaskGroupClass groups = new GoogleTaskGroupClass();
                groups.SetToken("token-1");
                List lists = groups.GetTaskGroupList();
                Assert.Equal(1, lists.Size());
                // The task list read from the group list is itself a GoogleTaskGroupClass and
                // needs its own token before GetTaskList.
                GoogleTaskGroupClass group = (GoogleTaskGroupClass)lists.GetValue(0);
                Assert.Equal("list-1", group.GetID());
                group.SetToken("token-1");
                List tasks = group.GetTaskList();
                Assert.Equal("Call the accountant", ((JsonClass.JsonValueClass)((GoogleTaskClass)tasks.GetValue(0)).GetFirstField("title")).strValue);

                // With a token the server refuses, selecting a calendar throws and RequestError is
                // set.
                calendar.SetToken("expired");
                Assert.Throws<Exception>(() => calendar.SetCalendarID("team-id"));
                Assert.True(calendar.RequestError);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void GoogleDatesRoundTrip()
        {
            // a UTC time is sent as such, a local one with the machine's offset at that date
            Assert.Equal("2021-03-05T09:07:04+00:00", GoogleRequestClass.ConvertToGoogleUrlDateFormat(new DateTime(2021, 3, 5, 9, 7, 4, DateTimeKind.Utc)));
            // A local time is compared through LocalDateTime, so the check holds whatever the
            // machine's offset is.
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), DateTimeOffset.Parse(GoogleRequestClass.ConvertToGoogleUrlDateFormat(new DateTime(2021, 3, 5, 9, 7, 4, DateTimeKind.Local))).LocalDateTime);
            // The offset is ignored on reading: "+02:00" still gives the clock time 09:07:04 as
            // written, not a converted time.
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), GoogleRequestClass.ConvertGoogleDateFormatToDateTime("2021-03-05T09:07:04+02:00"));
            // the clock time as written, whatever the offset's sign, or UTC
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), GoogleRequestClass.ConvertGoogleDateFormatToDateTime("2021-03-05T09:07:04-05:00"));
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), GoogleRequestClass.ConvertGoogleDateFormatToDateTime("2021-03-05T09:07:04Z"));
            // fractional seconds, as Google may send them, are dropped
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), GoogleRequestClass.ConvertGoogleDateFormatToDateTime("2021-03-05T09:07:04.000Z"));
            Assert.Equal(new DateTime(2021, 3, 5, 9, 7, 4), GoogleRequestClass.ConvertGoogleDateFormatToDateTime("2021-03-05T09:07:04.5+01:00"));
        }

        [Fact]
        public void AllDayEventHasNoTime()
        {
            JsonClass.JsonDocumentClass doc = new JsonClass.JsonDocumentClass();
            // An all-day event has "date" instead of "dateTime" in start and end.
            doc.Load("{\"id\":\"e1\",\"summary\":\"Holiday\",\"start\":{\"date\":\"2026-12-24\"},\"end\":{\"date\":\"2026-12-25\"}}");
            GoogleEventClass ev = new GoogleEventClass(doc);
            // Both start and end come back as DateTime.MinValue instead of a date.
            Assert.Equal(DateTime.MinValue, ev.GetStart());
            Assert.Equal(DateTime.MinValue, ev.GetEnd());
        }
    }
}
