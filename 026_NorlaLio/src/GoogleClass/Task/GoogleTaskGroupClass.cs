/*
 * Represents a Google Tasks task list. It can fetch all of the user's task lists, or the tasks of
 * this list. Each entry of the reply's "items" array becomes a new object through InitFields. A
 * failed request gives null, and a reply without items gives an empty list.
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
            // The items array of the reply is looked up by name; a reply without one gives an
            // empty list.
            JsonClass.JsonDocumentClass partGoogle = JsonRequest("https://www.googleapis.com/tasks/v1/users/@me/", "lists", null, "", "");
            if (partGoogle != null)
            {
                List olstTask = new List();
                List<JsonClass.JsonElementClass> olstItems = partGoogle.GetByElementName("items");
                if (olstItems == null)
                {
                    return olstTask;
                }
                // Only the first element named "items" is used.
                foreach (JsonClass.JsonElementClass item in ( (JsonClass.JsonListClass)olstItems[0]).Elements )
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
            // Uses this list's ID followed by the tasks segment as the request path. An empty ID leaves the ID segment empty.
            JsonClass.JsonDocumentClass partGoogle = JsonRequest("https://www.googleapis.com/tasks/v1/lists/", GetID() + "/tasks", null, "", "");
            if (partGoogle != null)
            {
                List olstTask = new List();
                List<JsonClass.JsonElementClass> olstItems = partGoogle.GetByElementName("items");
                if (olstItems == null)
                {
                    return olstTask;
                }
                foreach (JsonClass.JsonElementClass item in ((JsonClass.JsonListClass)olstItems[0]).Elements)
                {
                    // Tasks are wrapped as GoogleTaskClass, while the list call above wraps
                    // GoogleTaskGroupClass.
                    GoogleTaskClass oTask = new GoogleTaskClass();
                    oTask.InitFields((JsonClass.JsonListClass)item);

                    olstTask.AddValue(oTask);
                }
                return olstTask;
            }
            return null;
        }

        /// <summary>
        /// Reads the element named "ID" from Json and returns an empty string when it is absent. A
        /// non-value element with that name throws an InvalidCastException.
        /// </summary>
        public string GetID()
        {
            JsonClass.JsonValueClass oID = (JsonClass.JsonValueClass)Json.GetFirstElement("ID");
            if (oID != null)
            {
                return oID.strValue;
            }
            return "";
        }

    }
}
