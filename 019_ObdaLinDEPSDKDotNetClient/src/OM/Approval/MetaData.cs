/*
 * Structs that describe approval metadata. MetaData wraps one AApproval, which holds rule fields,
 * a single Stamp, a Stamps list and an Attachments list, and each AStamp holds PartialApproval and
 * Signatory lists. Assigning one of these structs copies it, but its List fields still refer to
 * the same list objects.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Approval
{
    public struct APartial
    {
        public string Amount;
        public string id;
        public string Date;
        public string Comment;
    }

    public struct AStamp
    {
        public string Name;
        public string Date;
        public string FirstName;
        public string LastName;
        public string Note;
        public List<APartial> PartialApproval;
        public List<string> Signatory;
    }

    public struct AAttachment
    {
        public string FirstName;
        public string LastName;
        public string id;
        public string Name;
        public string OriginalName;
    }

    public struct AApproval
    {
        public string GUID;
        public string RuleType;
        public string RuleName;
        public AStamp Stamp;
        public List<AStamp> Stamps;
        public List<AAttachment> Attachments;
    }

    public struct MetaData
    {
        public AApproval Approval;
    }
}
