/*
 * Represents a Google task list. GetTaskGroupList fetches the user's task lists as
 * GoogleTaskGroupClass objects, and GetTaskList fetches the items of this list, found through
 * GetID, as GoogleTaskClass objects. Both return null when the request fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorlaLio.GoogleClass.Task
{
    public class GoogleTaskGroupClass: GoogleJsonRequestClass
    {
        public GoogleTaskGroupClass()
        {
            strKind = "tasks#taskList";
            _strApiUrl = "https://www.googleapis.com/tasks/v1/users/";
        }
        public List GetTaskGroupList()
        {
            JsonClass.JsonDocumentClass partGoogle = JsonRequest("https://www.googleapis.com/tasks/v1/users/@me/", "lists", null, "", "");
            if (partGoogle != null)
            {
                List olstTask = new List();
                // Treats the third top-level element of the response as the array of lists, so
                // this depends on the field order of the response. GetTaskList relies on the same
                // position.
                foreach (JsonClass.JsonElementClass item in ( (JsonClass.JsonArrayClass)partGoogle.Elements[2]).Elements )
                {
                    GoogleTaskGroupClass oTask = new GoogleTaskGroupClass();
                    oTask.InitFields((JsonClass.JsonListClass)item);

                    olstTask.AddValue(oTask);
                }
                return olstTask;
            }
            return null;
        }

        public List GetTaskList()
        {
            JsonClass.JsonDocumentClass partGoogle = JsonRequest("https://www.googleapis.com/tasks/v1/lists/", GetID(), null, "", "");
            if (partGoogle != null)
            {
                List olstTask = new List();
                foreach (JsonClass.JsonElementClass item in ((JsonClass.JsonArrayClass)partGoogle.Elements[2]).Elements)
                {
                    GoogleTaskClass oTask = new GoogleTaskClass();
                    oTask.InitFields((JsonClass.JsonListClass)item);

                    olstTask.AddValue(oTask);
                }
                return olstTask;
            }
            return null;
        }

        public string GetID()
        {
            // Returns "" when there is no "ID" element, in which case GetTaskList sends the lists
            // base URL with no id appended.
            JsonClass.JsonValueClass oID = (JsonClass.JsonValueClass)Json.GetFirstElement("ID");
            if (oID != null)
            {
                return oID.strValue;
            }
            return "";
        }

    }
}
