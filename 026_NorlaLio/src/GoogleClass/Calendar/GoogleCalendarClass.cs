using System;
using System.Collections.Generic;

namespace NorlaLio.GoogleClass.Calendar
{
    /// <summary>
    /// Defaults to the primary calendar. strGoogleID is used as the path segment after the
    /// calendars URL.
    /// </summary>
    public class GoogleCalendarClass : GoogleJsonRequestClass
    {
        public GoogleCalendarClass( )
        {
            strGoogleID = "primary";
            strKind = "calendar#calendar";
            _strApiUrl = "https://www.googleapis.com/calendar/v3/calendars/";
        }

        /// <summary>
        /// initialize the calendar with the given calendar id ("primary" when empty)
        /// </summary>
        /// <param name="pstrCalendarID">calendar id</param>
        public void SetCalendarID ( string pstrCalendarID )
        {
            // Null or empty falls back to "primary". The thrown message still shows the value that
            // was passed in.
            if ( string.IsNullOrEmpty(pstrCalendarID))
            {
                strGoogleID = "primary";
            }
            else
            {
                strGoogleID = pstrCalendarID;
            }
            try
            {
                // Request failures are caught inside Request, so a failure shows up here as Json
                // being null.
                Json = JsonRequest(strGoogleID, null, "", "");
            }
            catch ( Exception e )
            {
                Console.WriteLine(e.Message);
            }
            if ( Json == null )
            {
                throw new Exception("Can't initialize the calendar " + pstrCalendarID);
            }
            InitFields( Json );
        }

        /// <summary>
        /// returns the list of events between pdtStart and pdtEnd
        /// </summary>
        /// <param name="pdtStart">start date</param>
        /// <param name="pdtEnd">end date</param>
        public List GetEventList(DateTime pdtStart, DateTime pdtEnd)
        {
            List<string> parUrl = new List<string>();
            parUrl.Add("timeMax=" + ConvertToGoogleUrlDateFormat(pdtEnd).Replace(":", "%3A").Replace("+", "%2B"));
            parUrl.Add("timeMin=" + ConvertToGoogleUrlDateFormat(pdtStart).Replace(":", "%3A").Replace("+", "%2B"));
            JsonClass.JsonDocumentClass part = JsonRequest(strGoogleID + "/events", parUrl, "", "");
            if (part == null)
            {
                return null;
            }

            // Returns null when the reply has no "items" element. Only the first match is used.
            List<JsonClass.JsonElementClass> olst = part.GetByElementName("items");
            if (olst == null)
            {
                return null;
            }
            List olstFullList = new List();
            // Each event is copied into its own document so that GoogleEventClass can read its
            // fields from the root.
            foreach (JsonClass.JsonStructureClass element in ((JsonClass.JsonListClass)olst[0]).Elements)
            {
                JsonClass.JsonDocumentClass gp = new JsonClass.JsonDocumentClass();
                gp.Load(element);
                olstFullList.AddValue(new GoogleEventClass(gp));
            }
            return olstFullList;
        }

        public List GetCalendarList()
        {
            JsonClass.JsonDocumentClass gp = JsonRequest("https://www.googleapis.com/calendar/v3/users/me/", "calendarList", null, "", "");
            if (gp != null)
            {
                List olstCalendarLst = new List();
                // The items array of the calendarList reply is looked up by name.
                List<JsonClass.JsonElementClass> olstItems = gp.GetByElementName("items");
                if (olstItems == null)
                {
                    return null;
                }
                foreach (JsonClass.JsonElementClass item in ((JsonClass.JsonListClass)olstItems[0]).Elements)
                {
                    GoogleCalendarClass oCalendar = new GoogleCalendarClass();
                    oCalendar.InitFields(( JsonClass.JsonListClass) item);
                    // Each calendar of the list reads and writes its own events, by its own ID.
                    oCalendar.strGoogleID = ((JsonClass.JsonValueClass)oCalendar.GetFirstField("id")).strValue;

                    olstCalendarLst.AddValue(oCalendar);
                }
                return olstCalendarLst;
            }
            return null;
        }

        /// <summary>
        /// An event without an ID is posted as a new event. An event that already has an ID (one
        /// read back from the calendar) is sent whole with a PUT to its own address, which updates
        /// it.
        /// </summary>
        public JsonClass.JsonDocumentClass InsertEvent(GoogleEventClass pEvent)
        {
            JsonClass.JsonDocumentClass result = null;
            if (pEvent != null)
            {
                if (string.IsNullOrEmpty(pEvent.strGoogleID))
                {
                    result = JsonRequest("https://www.googleapis.com/calendar/v3/calendars/", strGoogleID + "/events", null, "", pEvent.Commit().ToJson());
                }
                else
                {
                    _strMethod = "PUT";
                    result = JsonRequest("https://www.googleapis.com/calendar/v3/calendars/", strGoogleID + "/events/" + pEvent.strGoogleID, null, "", pEvent.Json.ToJson());
                    _strMethod = "GET";
                }
            }
            return result;
        }

        public GoogleEventClass GetEvent(string pstrEventID)
        {
            if (!string.IsNullOrEmpty(strGoogleID))
            {
                // Null is passed for both the header and the body, and the null-or-empty checks in
                // Request keep this a plain GET.
                JsonClass.JsonDocumentClass partRead = JsonRequest(strGoogleID + "/events/" + pstrEventID, null, null, null);
                if (partRead != null)
                {
                    return new GoogleEventClass(partRead);
                }
            }
            return null;
        }
        /// <summary>
        /// Google answers a delete with an empty body, so this returns null; RequestError tells
        /// whether the delete failed.
        /// </summary>
        public JsonClass.JsonDocumentClass DeleteEvent(string pstrIdEvent)
        {
            _strMethod = "DELETE";
            JsonClass.JsonDocumentClass partRead = JsonRequest("https://www.googleapis.com/calendar/v3/calendars/", strGoogleID + "/events/" + pstrIdEvent, null, "", "");
            _strMethod = "GET";
            return partRead;
        }
    }
}
