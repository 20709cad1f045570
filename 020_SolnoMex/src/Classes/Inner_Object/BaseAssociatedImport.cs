/*
 * Holds fifteen on/off flags, each with a plain get/set property over a private field. The flags
 * are independent: no property reads or changes another, and the class has no methods. Whatever
 * code reads an instance decides what each flag triggers.
 */
using System.Windows.Forms;
using SolnoMex.Classes;
using SolnoMex.Classes.SQL;
using SolnoMex.Tools;

namespace SolnoMex.Classes.Inner_Object
{
//Objet d'import des champs associés.

//For localy inner associated objects we don't have to watch for compatibility issues.

internal class BaseAssociatedImport
{

    #region Variables for which objects we need to add
    /// <summary>
    /// Every field starts false, so a new instance has every flag off until a caller sets the
    /// matching property; setters store the value with no check or side effect.
    /// </summary>
    private bool m_dbACT = false;
    public bool dbACT
    {
        get
        {
            return m_dbACT;
        }
        set
        {
            m_dbACT = value;
        }
    }
    private bool m_dbCSF = false;
    public bool dbCSF
    {
        get
        {
            return m_dbCSF;
        }
        set
        {
            m_dbCSF = value;
        }
    }
    private bool m_dbACF = false;
    public bool dbACF
    {
        get
        {
            return m_dbACF;
        }
        set
        {
            m_dbACF = value;
        }
    }
    private bool m_dbTABLE = false;
    public bool dbTABLE
    {
        get
        {
            return m_dbTABLE;
        }
        set
        {
            m_dbTABLE = value;
        }
    }
    private bool m_dbCOUNTRY = false;
    public bool dbCOUNTRY
    {
        get
        {
            return m_dbCOUNTRY;
        }
        set
        {
            m_dbCOUNTRY = value;
        }
    }
    private bool m_dbCURRENCY = false;
    public bool dbCURRENCY
    {
        get
        {
            return m_dbCURRENCY;
        }
        set
        {
            m_dbCURRENCY = value;
        }
    }
    private bool m_dbZIPCODE = false;
    public bool dbZIPCODE
    {
        get
        {
            return m_dbZIPCODE;
        }
        set
        {
            m_dbZIPCODE = value;
        }
    }
    private bool m_dbDBK = false;
    public bool dbDBK
    {
        get
        {
            return m_dbDBK;
        }
        set
        {
            m_dbDBK = value;
        }
    }
    private bool m_dbMEMO = false;
    public bool dbMEMO
    {
        get
        {
            return m_dbMEMO;
        }
        set
        {
            m_dbMEMO = value;
        }
    }
    private bool m_dbCODEVAT = false;
    public bool dbCODEVAT
    {
        get
        {
            return m_dbCODEVAT;
        }
        set
        {
            m_dbCODEVAT = value;
        }
    }
    private bool m_dbPARAM = false;
    public bool dbPARAM
    {
        get
        {
            return m_dbPARAM;
        }
        set
        {
            m_dbPARAM = value;
        }
    }
    private bool m_dbANT = false;
    public bool dbANT
    {
        get
        {
            return m_dbANT;
        }
        set
        {
            m_dbANT = value;
        }
    }

    /// <summary>
    /// Setting this or any other flag leaves the rest unchanged, so callers must set each flag they
    /// need one by one.
    /// </summary>
    private bool m_dbANF = false;
    public bool dbANF
    {
        get
        {
            return m_dbANF;
        }
        set
        {
            m_dbANF = value;
        }
    }

    private bool m_dbANMEMO = false;
    public bool dbANMEMO
    {
        get
        {
            return m_dbANMEMO;
        }
        set
        {
            m_dbANMEMO = value;
        }
    }

    /// <summary>
    /// Last of the fifteen flags; it follows the same pattern of a false default and a plain
    /// setter.
    /// </summary>
    private bool m_dbASF = false;
    public bool dbASF
    {
        get
        {
            return m_dbASF;
        }
        set
        {
            m_dbASF = value;
        }
    }
    #endregion
}
}
