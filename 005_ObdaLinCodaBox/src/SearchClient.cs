/*
 * One search hit for a client: id, name, code, enterprise number, representative, state and
 * language, all held as strings.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace ObdaLin.CodaBox
{
    [Guid("4D740DEA-D304-49B9-960C-C1FE1B8E9FD8")]
    [ComVisible(true)]
    public class SearchClient
    {
        public string id;
	    public string name;
	    public string client_code;
	    public string enterprise_num;
	    public string representative_name;
        public string state;
        public string language;
    }
}
