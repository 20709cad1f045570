/*
 * Holds one period: its date range, year and month, closed and archived flags, and a nested list
 * of book periods of the same type.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Models;

namespace Obdalin.CYTELIO.DAL
{
    internal class CPeriod
    {
        public Guid Id { get; set; }
        public String Name { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public IList<CPeriod> BookPeriods { get; set; }
        public Int16 RelatedYear { get; set; }
        public Int16 RelatedMonth { get; set; }
        public Boolean IsClosed { get; set; }
        public Boolean Archived { get; set; }

        /// <summary>
        /// Each new instance gets a fresh Id from IdentifierGenerator and an empty BookPeriods
        /// list, so children can be added without a null check.
        /// </summary>
        public CPeriod() { Id = DAL.IdentifierGenerator.NewGuids(); BookPeriods = new List<CPeriod>(); }
    }
}
