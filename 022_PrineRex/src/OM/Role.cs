/*
 * Data object for a role tied to a license and an application.
 */
using System;

namespace PrineRex.OM
{
    public class Role
    {
        public DateTime creationtime;
        public string id;
        public string license_id;
        public string application_id;
        public string name;

    }
}
