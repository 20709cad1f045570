/*
 * Holds the settings and messages of one import run: a flag for skipping locked records, a
 * direct-import flag, a skip-log string and the last error text. Execute clears the error text and
 * returns 0, the value its summary defines as no error.
 */
using System.Windows.Forms;


namespace SolnoMex.Classes
{
internal class ImportProcess
{
    private bool bolSkipRecord = false;
    public bool SkipRecordLocked
    {
        get
        {
            return bolSkipRecord;
        }
        set
        {
            bolSkipRecord = value;
        }
    }
    private bool bolDirectImport = false;
    public bool DirectImport
    {
        get
        {
            return bolDirectImport;
        }
        set
        {
            bolDirectImport = value;
        }
    }


    public string LogRecordSkip
    {
        set
        {
            m_LogRecordSkip = value;
        }
        get
        {
            return m_LogRecordSkip;
        }
    }

    /// <summary>
    /// Starts empty, so LogRecordSkip reads "" rather than null until a caller assigns it.
    /// </summary>
    private string m_LogRecordSkip = "";

    public string LastErrorMsg
    {
        set
        {
            m_LastErrorMsg = value;
        }
        get
        {
            return m_LastErrorMsg;
        }
    }
    private string m_LastErrorMsg = "";


    /// <summary>
    /// Méthode de lancement du process (Retour 0 pas d'erreur)
    /// </summary>
    /// <param name="Deuxpasse"></param>
    /// <returns></returns>
    public int Execute(bool Deuxpasse = false)
    {

        int lReturn = 0;
        // Cleared at the start of each run, so a message left by an earlier call is not read as
        // this run's error.
        LastErrorMsg = "";

        return lReturn;
    }

}

}
