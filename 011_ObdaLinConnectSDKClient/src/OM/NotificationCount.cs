/*
 * Holds notification counters and a list of recent activities; every counter is int?, so a count
 * missing from the JSON reads as null, not zero.
 */
using System.Collections.Generic;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class NotificationCount
    {
        public int? documents;

        public int? invoices;

        public int? messages;

        public int? threads;

        public int? tasks;

        public int? tasksOverdue;

        public int? customerDeskDocuments;

        public int? customerDocumentsToApprove;

        public List<Activity> activities;

        public class Activity
        {
            public int? id;

            /// <summary>
            /// An integer, not a date string.
            /// </summary>
            public int? created_at;

            public int? author;

            public string type;

            public string content;
        }
    }
}
