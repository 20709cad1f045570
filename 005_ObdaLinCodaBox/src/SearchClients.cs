/*
 * Search result: a count as an int next to the list of SearchClient results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace ObdaLin.CodaBox
{
    [Guid("4D740DEA-D304-49B9-960C-C1FE1B8E9FD7")]
    [ComVisible(true)]
    public class SearchClients
    {
        public int count; 
        public List<SearchClient> results;
    }
}
