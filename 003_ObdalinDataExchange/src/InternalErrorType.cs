/*
 * Defines a COM-visible enumeration of numeric error codes for the data-exchange layer, with a
 * fixed GUID so COM callers see a stable type.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("3327E55D-E43C-40A6-9869-BC1D393D0FCD")]
    [ComVisible(true)]
    public enum InternalErrorType
    {
        /// <summary>
        /// None is -1 rather than 0, so an unset value, which defaults to 0, matches no member.
        /// </summary>
        None = -1,
        NoSession = 1,
        LoginGoogle = 2,
        NoBatch = 3,
        NoJournal = 4,
        NoDocument = 5,
        NoUser = 6,
        NoFolder = 7,
        NoLicense = 8,
        NoCartridgeType = 9,
        NoDownloadPath = 10,
        BadCustomer = 11,
        NoFile = 12,
        NoCustomer = 13,
        NoContact = 14,
        NoPartner = 15,
        NoLicenseType = 16,
        LicenseDisabled = 17,
        BadEndPoint = 18,
        EndPointUnavailable = 19,
        DifferentChecksum = 20,
        ErrorSendingByte = 21,
        ErrorDownloadingFile = 22,
        ErrorGettingOriginalInfo = 23,
        BadPassword = 24,
        NoWebSocket = 25,
        NoSettingID = 26,
        NoSettings = 27,
        NoFileId = 28,
        NoModuleType = 29,
        NoModule = 30,
        BadDate = 31,
        NoProduct = 32,
        DepError = 33,
        NoProductFolder = 35,
        PostPluginsBathes = 36,
        /// <summary>
        /// This member is listed last but numbered 34, between DepError and NoProductFolder; every
        /// code is assigned explicitly, so the order of the list has no effect.
        /// </summary>
        NoZip = 34
    }
}
