using Obdalin.Database;
using Obdalin.Database.Core;

namespace Obdalin.Database.Migration;

/// <summary>
/// InitDB takes the BrideVio by ref and sets its options before Connect26.
/// </summary>
static class Program
{
    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] Args)
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MigrationForm(Args));
    }

    internal static int InitDB(ref BrideVio ads)
    {
        int pnError = 0;
        ads.SetDateFormat("DD/MM/YYYY");
        ads.SetEpoch(2000);
        ads.ShowDeleted(0);
        ads.CacheOpenCursors(0);
        // Connects on the root of the machine's windir drive, e.g. "C:\"; any nonzero return maps
        // to -1, otherwise pnError is returned.
        string windir = Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine);
        // No machine-level windir outside Windows (Mono): the root of the program's own drive stands in.
        if (string.IsNullOrEmpty(windir)) windir = AppDomain.CurrentDomain.BaseDirectory;
        if (ads.Connect26(new DirectoryInfo(windir).Root.Name, 1, ref pnError) != 0)
            return -1;
        else return pnError;
    }

    /// <summary>
    /// Valeur du "code de cryptage" à utilisé dans le "nom de DB"
    /// * les 7 derniers caractères du N° série société
    /// ** Le code de résidence n'est pas utilisé
    /// </summary>
    internal static string GetUsersEncryptCode(string serial)
    {
        //Code de cryptage des "Admincomptes" = Série soc 8 chiffres => 7 derniers chiffres
        string serialTrim = serial.Trim();
        // Serials shorter than 7 characters come back whole after trimming, so the code is then
        // shorter than 7; Substring below would throw on them.
        if (serialTrim.Length < 7) return serialTrim;
        else
        {
            // Keeps the last 7 characters, e.g. "12345678" gives "2345678".
            return serialTrim.Substring(serialTrim.Length - 7);
        }
    }
} 
