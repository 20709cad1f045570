/*
 * Approver record: first and last name, four stamp strings, one per approval outcome, and a list
 * of ASignatory entries under NotForMeSignatory.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Approval
{
    public class AApprobator
    {
        public string FirstName;
        public string LastName;
        public string ApprovalStamp;
        public string ApprovedStamp;
        public string RejectedStamp;
        public string NotForMeStamp;
        public List<ASignatory> NotForMeSignatory;
    }
}
