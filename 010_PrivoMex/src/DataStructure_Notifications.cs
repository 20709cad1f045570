/*
 * Maps the JSON counters for documents, messages, uncompleted tasks and overdue tasks onto
 * COM-visible classes.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("F2BD711F-4814-4518-918A-7F9F5753694A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Notification
    {
    }

    /// <summary>
    /// All four counts are plain ints, so a key missing from the JSON leaves its count at 0.
    /// </summary>
    [ComVisible(true)]
    [Guid("13711694-9938-4FD8-AC73-E4CF2C3EAB44")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NotificationCount : INotificationCount
    {
        //"documents": 1,
        [JsonProperty(PropertyName = "documents")]
        public int documents { get; set; }
        //"messages": 0,
        [JsonProperty(PropertyName = "messages")]
        public int messages { get; set; }
        //"tasks_uncompleted": 0,
        [JsonProperty(PropertyName = "tasks_uncompleted")]
        public int tasks_Uncompleted { get; set; }
        //"tasks_overdue": 0
        [JsonProperty(PropertyName = "tasks_overdue")]
        public int tasks_Overdue { get; set; }
    }
}
