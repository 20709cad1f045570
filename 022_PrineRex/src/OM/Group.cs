/*
 * Data object for a group tied to a license and an application.
 */
using System;

namespace PrineRex.OM
{
    public class Group
    {
        public DateTime creationtime;
        public string id;
        public string license_id;
        public string application_id;
        public string name;
    }
}
