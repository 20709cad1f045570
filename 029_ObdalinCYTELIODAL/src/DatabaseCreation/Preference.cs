/*
 * Plain data holder for one keyed preference, carrying Key, Type and one string slot for each
 * value kind: int, date-time, decimal, string, binary and guid.
 */
using System;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public class Preference
    {
        public Preference()
        { }

        public string Id { get; set; }
        public string Folder_Id { get; set; }
        public string User_Id { get; set; }
        public string Key { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Nothing here ties Type to which value slot is filled.
        /// </summary>
        public string ValueInt { get; set; }
        public string ValueDateTime { get; set; }
        public string ValueDecimal { get; set; }
        public string ValueString { get; set; }
        public string ValueBinary { get; set; }
        public string ValueGuid { get; set; }
        public string Index { get; set; }
    }
}
