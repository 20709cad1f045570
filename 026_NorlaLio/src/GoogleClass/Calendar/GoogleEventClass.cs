/*
 * Wraps one Google Calendar event held as a JSON document, read and edited in place. The
 * constructor that takes a document keeps it as Json and takes its "id" value as strGoogleID.
 * GetDate and SetDate work on the dateTime inside the "start" or "end" structure, converting
 * through GoogleRequestClass. Commit builds a fresh body only while strGoogleID is empty, from
 * start, end, summary, location and description; otherwise it returns null.
 */
using System;
using System.IO;

namespace NorlaLio.GoogleClass.Calendar
{
    public class GoogleEventClass : GoogleJsonRequestClass
    {
        public string CalendarID;

        public GoogleEventClass()
        {
            strKind = "calendar#event";
            _strApiUrl = "https://www.googleapis.com/calendar/v3/calendars/";
        }
        /// <summary>
        /// Only the top-level elements are scanned, so an "id" nested inside start or end is never
        /// taken; if several top-level "id" elements exist, the last one wins.
        /// </summary>
        public GoogleEventClass(JsonClass.JsonDocumentClass pGoogleData)
        {
            Json = pGoogleData;
            // A document with no top-level "id" leaves strGoogleID unset by this constructor, so
            // Commit later treats the event as new.
            foreach ( JsonClass.JsonElementClass element in pGoogleData.Elements )
            { 
                if ( element.strElementName == "id" )
                {
                    strGoogleID = ((JsonClass.JsonValueClass)element).strValue;
                }
            }
        }

        /// <summary>
        /// Only "start" and "end" are read. Any other name, or a missing field, gives
        /// DateTime.MinValue. An all-day event has no dateTime and also gives DateTime.MinValue.
        /// </summary>
        DateTime GetDate(string pstrDateType)
        {
            if (pstrDateType == "start" || pstrDateType == "end")
            {
                JsonClass.JsonElementClass start = GetFirstField(pstrDateType);
                if (start != null)
                {
                    JsonClass.JsonElementClass dateTime = ((JsonClass.JsonListClass)start).GetFirstElement("dateTime");
                    if (dateTime != null)
                    {
                        // The offset in the string is ignored: "2021-03-05T09:07:04+01:00" gives
                        // 2021-03-05 09:07:04 with an unspecified Kind.
                        return GoogleRequestClass.ConvertGoogleDateFormatToDateTime(((JsonClass.JsonValueClass)dateTime).strValue);
                    }
                }
            }
            return new DateTime();
        }

        public string GetSummary()
        {
            // A missing summary gives an empty string rather than null.
            string strReturn = "";
            JsonClass.JsonElementClass summary = GetFirstField("summary");
            if (summary != null)
            {
                strReturn = ((JsonClass.JsonValueClass)summary).strValue;
            }
            return strReturn;
        }
        public DateTime GetEnd()
        {
            return GetDate("end");
        }
        public DateTime GetStart()
        {
            return GetDate("start");
        }

        void SetDate(string pstrDateType, DateTime pDate)
        {
            // Writes a fixed file on every call; a failure when c:\temp is missing or not
            // writable is ignored.
            try
            {
                System.IO.File.WriteAllText("c:\\temp\\log.txt", "On est bien là");
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            // There are three cases. An existing dateTime is overwritten. A start or end structure
            // without dateTime, such as an all-day one, gets a dateTime added next to what it
            // holds. With no structure at all, a new one is built and appended to Json.
            if (pstrDateType == "start" || pstrDateType == "end")
            {
                JsonClass.JsonElementClass start = GetFirstField(pstrDateType);
                JsonClass.JsonElementClass dateTime = null;
                if (start != null)
                {
                    dateTime = ((JsonClass.JsonListClass)start).GetFirstElement("dateTime");
                }
                if (dateTime != null)
                {
                    ((JsonClass.JsonValueClass)dateTime).SetValue(GoogleRequestClass.ConvertToGoogleUrlDateFormat(pDate), "TEXT");
                }
                else if (start != null)
                {
                    ((JsonClass.JsonStructureClass)start).AddElement(new JsonClass.JsonValueClass("dateTime", GoogleRequestClass.ConvertToGoogleUrlDateFormat(pDate), "TEXT", start));
                }
                else
                {
                    // The new structure is given Json as its parent before being added to it, and
                    // its dateTime gets the structure as parent.
                    JsonClass.JsonStructureClass parStart = new JsonClass.JsonStructureClass(pstrDateType, Json);
                    parStart.AddElement(new JsonClass.JsonValueClass("dateTime", GoogleRequestClass.ConvertToGoogleUrlDateFormat(pDate), "TEXT", parStart));
                    Json.AddElement(parStart);
                }
            }
        }
        public void SetStart(DateTime pDate)
        {
            SetDate("start", pDate);
        }
        public void SetEnd(DateTime pDate)
        {
            SetDate("end", pDate);
        }
        public void SetSummary(string pValue)
        {
            SetField("summary", pValue, "TEXT");
        }
        public void SetDescription(string pValue)
        {
            SetField("description", pValue, "TEXT");
        }
        public void SetLocation(string pValue)
        {
            SetField("location", pValue, "TEXT");
        }
        /// <summary>
        /// Returns null for an event that already has an ID. For a new event, only end, start,
        /// summary, location and description go into the returned document; any other field in Json
        /// is left out.
        /// </summary>
        public JsonClass.JsonDocumentClass Commit( )
        {
            JsonClass.JsonDocumentClass oStructure = null;
            if (string.IsNullOrEmpty(strGoogleID))
            {
                oStructure = new JsonClass.JsonDocumentClass();
                // End is added before start, so the body lists them in that order.
                JsonClass.JsonStructureClass parEnd = new JsonClass.JsonStructureClass("end", oStructure);
                // Start and end are re-read through GetDate, so unset dates become MinValue, sent
                // as "1-01-01T00:00:00" with the local offset.
                parEnd.AddElement(new JsonClass.JsonValueClass("dateTime", GoogleRequestClass.ConvertToGoogleUrlDateFormat(GetEnd()), "TEXT", oStructure));
                oStructure.AddElement(parEnd);
                JsonClass.JsonStructureClass parStart = new JsonClass.JsonStructureClass("start", oStructure);
                parStart.AddElement(new JsonClass.JsonValueClass("dateTime", GoogleRequestClass.ConvertToGoogleUrlDateFormat(GetStart()), "TEXT", oStructure));
                oStructure.AddElement(parStart);
                // A missing summary, location or description is simply left out of the body.
                JsonClass.JsonElementClass oElement = GetFirstField("summary");
                if (oElement != null)
                {
                    oStructure.AddElement(oElement);
                }
                oElement = GetFirstField("location");
                if (oElement != null)
                {
                    oStructure.AddElement(oElement);
                }
                oElement = GetFirstField("description");
                if (oElement != null)
                {
                    oStructure.AddElement(oElement);
                }

            }
            return oStructure;
        }
    }
}
