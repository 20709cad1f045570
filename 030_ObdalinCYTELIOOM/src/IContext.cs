/*
 * Read-only session context visible inside this assembly: the licence, the global folder and user,
 * the local folder, the current book year, and three languages (default, reporting and third).
 */
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Current working context of a session
    /// </summary>
    internal interface IContext
    {
        Obdalin.CYTELIO.OM.Global.Licence Licence { get; }

        Obdalin.CYTELIO.OM.Global.Folder GlobalFolder { get; }

        Obdalin.CYTELIO.OM.Global.User GlobalUser { get; }

        Folder LocalFolder { get; }

        Obdalin.CYTELIO.OM.Accounting.BookYear BookYear { get; }

        Language LanguageDefault { get; }

        Language LanguageReporting { get; }

        Language LanguageThird { get; }
    }
}
