/*
 * Carries the outcome of a service call to COM callers as settable properties. The three cartridge
 * methods expose ListCartridgeInfo in forms COM can use (an array, a count and indexed access),
 * and each treats a null list as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// COM result of every DepService call: success flag, error, token and the values a call returns.
    /// </summary>
    [Guid("E1AA8B6A-F358-41DA-A196-9CA46AC1CBC0")]
    [ComVisible(true)]
    public class Result : IResult
    {
        public string Tag { get; set; }
        public string TokenSession { get; set; }
        public string Id { get; set; }
        public string[] ListId { get; set; }
        public string[] List { get; set; }
        public string[] ListVATNumber { get; set; }
        public string[] ListCheckSum { get; set; }
        public ContactInfo ContactInfo { get; set; }
        public DepWebService.CartridgeType CartridgeType { get; set; }
        public CartridgeInfo CartridgeInfo { get; set; }
        public IList<CartridgeInfo> ListCartridgeInfo { get; set; }
        public DepWebService.Module Module { get; set; }
        public DepWebService.DropMail DropMail { get; set; }
        public DepWebService.User User { get; set; }
        public DepWebService.Folder Folder { get; set; }
        public int Count { get; set; }
        public bool IsClosed { get; set; }
        public bool IsSuccess { get; set; }
        public bool IsInternalError { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
        public string ResultString { get; set; }

        /// <summary>
        /// Returns a new array on each call, never null; with no list it is empty, so callers can
        /// loop without a null check.
        /// </summary>
        public CartridgeInfo[] ListCartridgeInfoToArray()
        {
            return ListCartridgeInfo == null ? new CartridgeInfo[0] : ListCartridgeInfo.ToArray();
        }

        /// <summary>
        /// Reads Count from the list's current contents, so it follows later changes to
        /// ListCartridgeInfo.
        /// </summary>
        public int GetCartridgeinfoListCount()
        {
            return ListCartridgeInfo == null ? 0 : ListCartridgeInfo.Count;
        }

        /// <summary>
        /// Out-of-range or negative indexes give null instead of an exception; with a 3-item list,
        /// index 3 returns null and index 2 returns the last item.
        /// </summary>
        public CartridgeInfo GetCartridgeinfoAtIndex(int nIndex)
        {
            if (ListCartridgeInfo == null || nIndex < 0 || nIndex >= ListCartridgeInfo.Count) return null;
            return ListCartridgeInfo[nIndex];
        }
    }
}
