/*
 * Defines the approval payload shapes. MetaData wraps an AApproval, which holds the rule, a stamp,
 * a list of stamps and attachments. Each stamp carries partial approvals and signatory names.
 * DocumentDAO.Create sends an AApproval as its request body.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace EvteRioRestApproval.OM
{
    /// <summary>
    /// Approval structure
    /// </summary>
    public struct AApproval
    {
        public string GUID;
        public string RuleType;
        public string RuleName;
        public AStamp Stamp;
        public List<AStamp> Stamps;
        public List<AAttachment> Attachments;
    }

    /// <summary>
    /// Stamp data structure
    /// </summary>
    public struct AStamp
    {
        public string Name;
        public string Date;
        public string FirstName;
        public string LastName;
        public string Note;
        /// <summary>
        /// Amount, id and Date are strings, so any numeric or date parsing is left to the caller.
        /// </summary>
        public List<APartial> PartialApproval;
        public List<string> Signatory;
    }

    /// <summary>
    /// Signature stucture
    /// </summary>
    public class ASignatory
    {
        public string FirstName;
        public string Name;
        public string ApprovalStamp;
    }

    /// <summary>
    /// Partial approval structure
    /// </summary>
    public struct APartial
    {
        public string Amount;
        public string id;
        public string Date;
        public string Comment;
    }

    /// <summary>
    /// Attachment structure
    /// </summary>
    public struct AAttachment
    {
        public string FirstName;
        public string LastName;
        public string id;
        public string Name;
        public string OriginalName;
    }

    /// <summary>
    /// MetaData structure
    /// </summary>
    public struct MetaData
    {
        /// <summary>
        /// Because MetaData and AApproval are structs, assigning Data copies these fields, yet the
        /// copies still share the same List instances for Stamps and Attachments.
        /// </summary>
        public AApproval Approval;
    }
}
