/*
 * Holds task search criteria and filters SDK tasks against them. A COM client sets the criteria
 * through properties or loads them from a tagged query string. Each property stores its value
 * under its own name in the base class's property store. IsInFilter walks propertiesDic, so only
 * criteria recorded there take part. LoadQueryString parses tags such as [#id#] or [#status#] into
 * those same properties. FilterList then keeps the tasks that pass every recorded criterion and
 * wraps each in a TaskCOM. The constructor clears propertiesDic after seeding the two arrays, so a
 * fresh instance matches every task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;
using OMTask = ObdaLin.Connect.SDK.Client.OM.Task;

namespace PrivoMex
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("DD496550-6426-4A0D-A475-B856EF011690")]
    public class SearchTaskOptionsCOM : DataPropertiesManagement
    {
        /// <summary>
        /// Each accessor reads or records its value under the property's own name. The accessor
        /// method is named get_taskId or set_taskId, and Substring(4) drops that four-character
        /// prefix, leaving "taskId". That is the same key IsInFilter switches on, so renaming a
        /// property also renames its key.
        /// </summary>
        public int taskId { 
           get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } 
           set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public int taskAssigner
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }        
        public int taskDoc
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string taskName
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string taskDescription
        { 
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string taskDateBegin
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string taskDateEnd
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// The setter is internal, so outside the assembly this list grows only through
        /// AddAssignedTo or LoadQueryString. A task passes this criterion when its assigned_to is
        /// one of the listed values.
        /// </summary>
        public int[] taskAssigned_to
        { 
            get { return GetProperty<int[]>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } 
            internal set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } 
        }
        /// <summary>
        /// Wraps the raw int array in ArrayCOM, so COM clients receive it in a form they can index.
        /// </summary>
        public ArrayCOM TaskAssigned_toArray()
        {
            return new ArrayCOM(taskAssigned_to);
        }     
        /// <summary>
        /// Like taskAssigned_to, this is filled through AddtaskStatus or LoadQueryString. A task
        /// passes when its status equals any listed value.
        /// </summary>
        public int[] taskStatus
        {
            get { return GetProperty<int[]>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            internal set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public ArrayCOM TaskStatusArray()
        {
            return new ArrayCOM(taskStatus);
        }
        public bool taskNotify
        {
            get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// Set only by the catch in LoadQueryString. It keeps the exception that made a load return
        /// false.
        /// </summary>
        internal Exception readQueryException { get; private set; }
        /// <summary>
        /// The two arrays start empty so the Add methods always have an array to extend. Clearing
        /// propertiesDic afterwards removes whatever those setter calls recorded, so an empty
        /// filter is not treated as a criterion that rejects every task.
        /// </summary>
        public SearchTaskOptionsCOM() : base()
        {
            taskAssigned_to = new int[]{};
            taskStatus = new int[] { };
            propertiesDic.Clear();
        }
        /// <summary>
        /// Runs the parameterless constructor first, so the load starts from empty arrays and no
        /// criteria. A parse failure is not thrown; the return value of LoadQueryString is dropped,
        /// and only readQueryException shows the failure.
        /// </summary>
        public SearchTaskOptionsCOM(string queryString) : this()
        {
            LoadQueryString(queryString);
        }
    
        /// <summary>
        /// Expects each value to follow its tag after one separator character, either in double
        /// quotes or, for the two list tags, inside square brackets. For example, [#id#]:"42" sets
        /// taskId to 42. It returns false on a null or empty string, or when any step throws. Tags
        /// missing from the string leave their properties untouched.
        /// </summary>
        public bool LoadQueryString(string queryString)
        {
            // Tags are handled in this order, and each is found by its first occurrence only. If a
            // later tag fails, the properties already set by earlier tags stay set.
            string[] attributesArray = { "[#id#]", "[#name#]", "[#description#]", "[#idDoc#]", "[#notify#]", "[#assigner#]", "[#status#]", "[#assigned_to#]", "[#date#]" };
            string[] attributesArrayArrayType = { "[#status#]", "[#assigned_to#]" };
            if (string.IsNullOrEmpty(queryString))
            {
                return false;
            }
            string end = "";
            try
            {
                for (int attributeIndex = 0; attributeIndex < attributesArray.Length; attributeIndex++)
                {
                    int pos = queryString.IndexOf(attributesArray.ElementAt(attributeIndex));
                    if (pos != -1)
                    {
                        // Moves pos past the tag and the separator onto the opening quote or
                        // bracket. For [#id#]:"42", the tag has length 6, so pos becomes 7, which
                        // is the quote. The closing quote is then searched for from position 8
                        // onward.
                        pos = pos + attributesArray.ElementAt(attributeIndex).Length + 1;
                        int endPos = queryString.IndexOf("\"", pos + 1);
                        // For [#status#] and [#assigned_to#], a '[' right at pos means a list. In
                        // that case the value runs to the next ']' instead of the next quote. This
                        // lets quoted items inside the list, such as [1,"2"], keep their quotes
                        // until they are split.
                        if(attributesArrayArrayType.Contains(attributesArray.ElementAt(attributeIndex)) && queryString.IndexOf('[', pos) == pos)
                        {
                            endPos = queryString.IndexOf(']', pos);
                        }
                        // This check reduces to endPos < queryString.Length.
                        if (pos + (endPos - pos) < queryString.Length)
                        {
                            // Takes the text strictly between the opening and closing delimiters.
                            // In the [#id#]:"42" trace, this is Substring(8, 10 - 7 - 1), which
                            // gives "42".
                            end = queryString.Substring(pos + 1, endPos - pos - 1);
                            switch (attributesArray.ElementAt(attributeIndex))
                            {
                                case "[#id#]":
                                    // Convert.ToInt32 throws on text that is not a whole number,
                                    // and the catch turns that into a false return.
                                    taskId = Convert.ToInt32(end);
                                    break;
                                case "[#idDoc#]":
                                    taskDoc = Convert.ToInt32(end);
                                    break;
                                case "[#name#]":
                                    taskName = end;
                                    break;
                                // The [#date#] tag fills only the lower bound. taskDateEnd can be
                                // set only through its property or SetProperty.
                                case "[#date#]":
                                    taskDateBegin = end;
                                    break;
                                case "[#status#]":
                                    // Strips a leading bracket, a trailing bracket and a leading
                                    // quote, in case they are still around the list text.
                                    if (end.StartsWith("["))
                                    {
                                        end = end.Substring(1);
                                    }
                                    if (end.EndsWith("]"))
                                    {
                                        end = end.Substring(0, end.Length - 1);
                                    }
                                    if (end.StartsWith("\""))
                                    {
                                        end = end.Substring(1);
                                    }
                                    // Splits on commas, then trims each item and strips one
                                    // surrounding quote on each side. For [#status#]:[1, "2"], the
                                    // extracted text is 1, "2", which yields the statuses 1 and 2.
                                    string[] statusarray = end.Split(',');
                                    for (int index = 0; index < statusarray.Length; index++)
                                    {
                                        statusarray[index] = statusarray[index].TrimStart();
                                        statusarray[index] = statusarray[index].TrimEnd();
                                        if (statusarray[index].StartsWith("\""))
                                        {
                                            statusarray[index] = statusarray[index].Substring(1);
                                        }
                                        if (statusarray[index].EndsWith("\""))
                                        {
                                            statusarray[index] = statusarray[index].Substring(0, statusarray[index].Length - 1);
                                        }
                                        // Each value is appended to any statuses already held, so
                                        // loading twice accumulates. An empty list [] leaves one
                                        // empty item, and Convert.ToInt32 throws on it, so the
                                        // load returns false.
                                        AddtaskStatus(Convert.ToInt32(statusarray[index]));
                                    }
                                    break;
                                        
                                case "[#assigned_to#]":
                                    if (end.StartsWith("["))
                                    {
                                        end = end.Substring(1);
                                    }
                                    if (end.EndsWith("]"))
                                    {
                                        end = end.Substring(0, end.Length - 1);
                                    }
                                    if (end.StartsWith("\""))
                                    {
                                        end = end.Substring(1);
                                    }
                                    string[] assignarray = end.Split(',');
                                    for (int index = 0; index < assignarray.Length; index++)
                                    {
                                        assignarray[index] = assignarray[index].TrimStart();
                                        assignarray[index] = assignarray[index].TrimEnd();
                                        if (assignarray[index].StartsWith("\""))
                                        {
                                            assignarray[index] = assignarray[index].Substring(1);
                                        }
                                        if (assignarray[index].EndsWith("\""))
                                        {
                                            assignarray[index] = assignarray[index].Substring(0, assignarray[index].Length - 1);
                                        }
                                        // Appends in the same way as the status list. The same
                                        // empty-item case makes the load fail.
                                        AddAssignedTo(Convert.ToInt32(assignarray[index]));
                                    }
                                    break;
                                case "[#notify#]":
                                    // Any text other than exactly "0" turns notification on,
                                    // including an empty value.
                                    taskNotify = false;
                                    if (end != "0")
                                    {
                                        taskNotify = true;
                                    }
                                    break;
                                case "[#assigner#]":
                                    taskAssigner = Convert.ToInt32(end);
                                    break;
                                case "[#description#]":
                                    taskDescription = end;
                                    break;
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                // Keeps the exception for the caller and reports failure. The properties set
                // before the throw are not rolled back.
                readQueryException = e;
                return false;
            }
            return true;
        }
        public void AddAssignedTo(int value)
        {
            taskAssigned_to = this.AddToArray<int>(taskAssigned_to, value);
        }
        public void AddtaskStatus(int value)
        {
            taskStatus = this.AddToArray<int>(taskStatus, value);
        }
    
        /// <summary>
        /// Keeps the input order and wraps each passing task in a TaskCOM. An empty input or an
        /// empty result gives an empty array, not null.
        /// </summary>
        internal TaskCOM[] FilterList(IEnumerable<OMTask> listToFilter)
        {
            List<TaskCOM> taskResultList = new List<TaskCOM>();
            foreach (var item in listToFilter)
            {
                if (IsInFilter(item))
                {
                    taskResultList.Add(new TaskCOM(item));
                }
            }
            return taskResultList.ToArray();
        }
        /// <summary>
        /// Treats every recorded criterion as an AND condition. It walks propertiesDic, re-tests
        /// isInFilter after each entry, and stops at the first one that fails. An empty dictionary,
        /// or keys that no case handles, leave the result true.
        /// </summary>
        internal bool IsInFilter(OMTask task)
        {
            bool isInFilter = true;
            // These are shared by both date cases. TryParse overwrites them on every call, so no
            // value carries over from one criterion to the next.
            DateTime filterTime = new DateTime();
            DateTime taskTime = new DateTime();
            foreach(var criteria in propertiesDic)
            {
                switch (criteria.Key)
                {
                    case "taskId":
                                int taskId = (int)criteria.Value;
                                // Casts the stored object straight to int. The task also has to
                                // carry an id for the comparison to pass.
                                isInFilter = ((taskId == task.id) && task.id != null);
                        break;
                    case "taskAssigner":
                                int taskAssigner = (int)criteria.Value;
                                isInFilter = ((taskAssigner == task.assigner) && task.assigner != null);
                                break;
                    case "taskDoc":
                                int taskDoc = (int)criteria.Value;
                                isInFilter = ((taskDoc == task.document_id) && task.document_id != null);
                                break;
                    case "taskName":
                                // Uses object.Equals, so the match is exact and case-sensitive. A
                                // null criterion matches only a task whose value is also null.
                                isInFilter = object.Equals(criteria.Value, task.name);
                        break;
                    case "taskDescription":
                                isInFilter = object.Equals(criteria.Value, task.description);
                        break;                       
                    case "taskAssigned_to":
                                // Passes when the task's assigned_to occurs anywhere in the
                                // criterion array. If the array was set explicitly to empty, every
                                // task fails.
                                isInFilter = Array.IndexOf((int[])criteria.Value, task.assigned_to) > -1;
                        break;
                    case "taskStatus":
                                isInFilter = Array.IndexOf((int[])criteria.Value, task.status) > -1;
                                break;
                    case "taskDateBegin":
                        // Both the filter string and task.date are parsed with DateTime.TryParse
                        // under the current culture. If either string does not parse, the task is
                        // excluded. The bound is inclusive, so a task dated exactly at the begin
                        // time passes.
                        if (DateTime.TryParse((string)criteria.Value, out filterTime) && DateTime.TryParse(task.date, out taskTime))
                        {
                            isInFilter = (taskTime >= filterTime);
                        }
                        else
                        {
                            isInFilter = false;
                        }
                        break;
                    case "taskDateEnd":
                        if (DateTime.TryParse((string)criteria.Value, out filterTime) && DateTime.TryParse(task.date, out taskTime))
                        {
                            isInFilter = (taskTime <= filterTime);
                        }
                        else
                        {
                            isInFilter = false;
                        }
                        break;
                }
                // Returning on the first failure keeps a later criterion from overwriting a false
                // result with true.
                if(!isInFilter)
                {
                    break;
                }
            }
            return isInFilter;
        }

        //COM interface
        public void SetProperty(string property, object value)
        {
            // The COM entry point for setting a criterion by name. It forwards the name and value
            // unchanged to the base class's SetPropertyData.
            SetPropertyData(property,value);
        }
    }
}
