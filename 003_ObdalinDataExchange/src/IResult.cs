/*
 * Reply contract. A success flag, an internal-error flag, an error code and a message describe the
 * outcome. The remaining members are slots filled according to the call: a token, an id, string
 * lists, a count, a closed flag, or one domain object such as a contact, cartridge, module, user
 * or folder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("2084D24F-A831-4F18-7137-4FB981819D23")]
    [ComVisible(true)]
    public interface IResult
    {
        //  For get some information on elements
        string Tag { get; set; }

        //  For login
        string TokenSession { get; set; }

        //  Bare result of a query
        string Id { get; set; }
        string[] ListId { get; set; }
        string[] List { get; set; }     // A return list
        string[] ListVATNumber { get; set; }
        string[] ListCheckSum { get; set; }
        ContactInfo ContactInfo { get; set; }
        DepWebService.CartridgeType CartridgeType { get; set; }
        CartridgeInfo CartridgeInfo { get; set; }
        /// <summary>
        /// A generic IList cannot be exported to COM, so the array, count and index methods at the
        /// end serve as its non-generic counterparts for COM callers.
        /// </summary>
        IList<CartridgeInfo> ListCartridgeInfo { get; set; }
        DepWebService.Module Module { get; set; }
        DepWebService.DropMail DropMail { get; set; }
        DepWebService.User User { get; set; }
        DepWebService.Folder Folder { get; set; }
        int Count { get; set; }

        //  Status
        bool IsClosed { get; set; }

        //  Errors if any
        bool IsSuccess { get; set; }
        bool IsInternalError { get; set; }
        string ErrorMessage { get; set; }
        int ErrorCode { get; set; }
        string ResultString { get; set; }

        //  Methods
        CartridgeInfo[] ListCartridgeInfoToArray();
        int GetCartridgeinfoListCount();
        CartridgeInfo GetCartridgeinfoAtIndex(int nIndex);

    }
}
