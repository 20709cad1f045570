/*
 * Dealer record: its id, the partner and contact it points to by id, a name and creation time.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A dealer model 
    /// </summary>
    public class Dealer
    {
        #region Properties

        public string id;
        public string partner_id;
        public string contact_id;
        public string name;
        public DateTime creationtime;

        #endregion

        public Dealer() : base()
        { }
    }
}
