/*
 * Holds an approver's name, the stamp strings for the approval, approved, rejected and not-for-me
 * states, and the not-for-me signatories.
 */
using System.Collections.Generic;

namespace EvteRioRestApproval.OM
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
