using System.Configuration;
using System.Windows.Forms;

namespace ObdaLin.Functions.Security
{
    /// <summary>
    /// Values are distinct bits, so several failures can be combined with bitwise OR, for example
    /// 0x4 | 0x8 gives 0xC for both a failed browser initialization and a failed URL display;
    /// NoError is zero, so any set bit means failure.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,

        /// <summary>Security provider not found.</summary>
        ProviderNotFound = 0x1,

        /// <summary>Configuration file could not be loaded.</summary>
        ConfigFileNotLoaded = 0x2,

        /// <summary>Intializing web browser has failed.</summary>
        IntializingWebBrowser = 0x4,

        /// <summary>When showing the URL in the web browser control has failed.</summary>
        ShowingURL = 0x8,

        /// <summary>Getting the token failed.</summary>
        GettingToken = 0x10,

        /// <summary>Malformat exception.</summary>
        MalFormated = 0x20
    }

    /// <summary>
    /// Values are passed as plain integers across the boundary, so renumbering them changes meaning
    /// for existing callers.
    /// </summary>
    public enum RequestType
    {
        /// <summary>Requesting authorization.</summary>
        Authorization = 0,

        /// <summary>Requesting request token.</summary>
        RequestToken = 1,

        /// <summary>Requesting refresh token.</summary>
        RefreshToken = 2
    };
}
