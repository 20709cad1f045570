/*
 * Builds a SAF-T XML export from accounting data, driven by an XML template. LoadFAIAXML and
 * LoadSaftTTypeXML must run first. WriteSaftResult then runs on a worker thread: it opens the
 * folder and book years through m_WBCAPI, turns the template into a SafTItem tree and calls
 * CreateSaftResultStruct, which runs the queries each item names and fills a SafTItemResult tree.
 * ReplaceStringByIndice and ConvertWhere fill bracket tokens in the template's settings from the
 * current book year, period bounds, field index and row values. WriteXMLResultAndCheckError writes
 * the tree and runs the template's checks; errors and missing counts go to a separate error file
 * and the closing message.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Obdalin.Database.Core.Sql.SafT;
using System.IO;
using ComWraper.win32.com;
using WindowsFormsApplication1;
using FAIA;
using System.Globalization;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// One instance serves one export. The constructor stores the choices, the two Load methods
    /// read the template and type table, and WriteSaftResult runs once. During that run all methods
    /// share m_WBCAPI, the book-year and period bounds it carries, and the two VAT code
    /// dictionaries.
    /// </summary>
    internal class SafTXML
    {
        /// <summary>
        /// Template document from LoadFAIAXML; CreateSaftConvertorStruct returns null when it was
        /// never loaded.
        /// </summary>
        private XmlDocument m_XML = null;
        /// <summary>
        /// Type table from LoadSaftTTypeXML. GetCSharpFormat and FormatFindedValue search it, and
        /// initWBCSQLObject receives it, so it has to be loaded before the export starts.
        /// </summary>
        private List<SafTType> m_SaftTypes = null;
        /// <summary>
        /// Data access for the run. WriteSaftResult replaces it with a new instance first; every
        /// query, cursor move, token lookup and SQL call afterwards goes through it.
        /// </summary>
        private CObdalinAPI m_WBCAPI = null;
        /// <summary>
        /// Target paths of the main file and the error file, built by the caller from the export
        /// folder, company and year.
        /// </summary>
        private string m_strOutputFileName = "";
        private string m_strOutputErrorFileName = "";
        /// <summary>
        /// Login, password and folder are replayed into the new API at the start of
        /// WriteSaftResult; the folder name is trimmed there before use.
        /// </summary>
        private string m_strLogin = "";
        private string m_strPWD = "";
        private string m_strFolder = "";
        /// <summary>
        /// The year text the user chose: a civil year when m_bCivilYear is true, otherwise a
        /// book-year short label.
        /// </summary>
        private string m_strBookingYear = "";
        private bool m_bCivilYear = false;
        private string m_strTmpPath = "";
        /// <summary>
        /// Checked by the pre-check loop in WriteSaftResult and by CreateSaftResultStruct with its
        /// row, field and child loops; once true they stop at their next test.
        /// </summary>
        private bool m_bSTOPTHREAD = false;
        private Form1 m_ParentForm = null;

        /// <summary>
        /// Culture used for every decimal parse and format in this class, so amounts use a dot
        /// separator whatever the machine's culture is.
        /// </summary>
        private const String CULTUREINFO_CONVERT_TO_DECIMAL = "en-CA";

        private String strCountryCode = null;
        public List<Obdalin.Database.Core.Sql.SafT.SafTType> SaftTypes { get { return m_SaftTypes; } }

        /// <summary>
        /// Chooses how ConvertWhere renders a token. WHERE wraps values in single quotes and builds
        /// clauses for SELECTEDPERIOD; INDEXFROM and INDEXTO build book-year-plus-period keys;
        /// INDEX and FIELD leave SELECTEDPERIOD as it is.
        /// </summary>
        public enum CONVERTTYPE { WHERE, INDEXFROM, INDEXTO, INDEX, FIELD };
        /// <summary>
        /// Tells ReplaceStringByIndice which part of a bracket token to test. FIELD matches the
        /// whole token text, the others the text after its last dot, and CONDITION replaces only
        /// that dotted suffix.
        /// </summary>
        public enum ZALRINEX_WHERE_FIELD_CONDITION { WHERE, FIELD, CONDITION, INDEX };
        /// <summary>
        /// Per-message counters filled by the EMPTY check: ElementCount nodes seen, ElementMissing
        /// of them counted as missing, and Percent the threshold taken from EMPTY(n).
        /// </summary>
        public struct MISSINGELEMENT
        {
            public double ElementMissing;
            public double ElementCount;
            public double Percent;
        }
        /// <summary>
        /// One failed EXIST or NBLINE check: the dotted node path, the message, and the arrow path
        /// with key values. WriteXMLError writes each as an Error element.
        /// </summary>
        public struct ERRORSAFT
        {
            public string strXMLNode;
            public string strDescription;
            public string strInfo;
        }
        

        /// <summary>
        /// Path of Parameters.xml; WriteSaftResult hands it to LoadParamXML before Init.
        /// </summary>
        public String ParametersPath { get { return strParametersPath; } set { strParametersPath = value; } }
        private String strParametersPath = null;
        /// <summary>
        /// Tax codes, each with one rate. A TaxCode whose row matches a code and its rate gets "_2"
        /// appended; see the FIELD case of CreateSaftResultStruct.
        /// </summary>
        private Dictionary<String, decimal> mVATCodeToChange = new Dictionary<string, decimal> { { "123200", 5 }, { "123201", 16 }, { "123297", 5 }, { "123298", 16 }, { "123296", 16 }, { "129997", 5 }, { "129998", 16 } };

        /// <summary>
        /// Filled while TaxCodeDetails is built: suffixed code to rate. TaxPercentage under
        /// TaxInformation reads it, so TaxCodeDetails has to come earlier in the template.
        /// </summary>
        private Dictionary<String, decimal> mVATCodeChanged = new Dictionary<string, decimal>();

        /// <summary>
        /// Set by Form1 from the format name. "LU" turns on the REFPCN check, and the value is also
        /// passed to LoadParamXML.
        /// </summary>
        public string CountryCode { get { return strCountryCode; } set { strCountryCode = value; } }
        /// <summary>
        /// Setting this flag stops the export loops at their next check.
        /// </summary>
        public bool STOPTHREAD { get { return m_bSTOPTHREAD; } set { m_bSTOPTHREAD = value; } }


        /// <summary>
        /// Only stores the arguments; no file or data access happens until the Load methods and
        /// WriteSaftResult.
        /// </summary>
        public SafTXML(string strOutputFileName, string strOutputErrorFileName, string strLogin, string strPWD, string strFolder, string strBookingYear, bool bCivilYear, string strTmpPath, Form1 ParentForm = null)
        {
            m_ParentForm = ParentForm;
            m_strOutputFileName = strOutputFileName;
            m_strOutputErrorFileName = strOutputErrorFileName;
            m_strLogin = strLogin;
            m_strPWD = strPWD;
            m_strFolder = strFolder;
            m_strBookingYear = strBookingYear;
            m_bCivilYear = bCivilYear;
            m_strTmpPath = strTmpPath;
        }
        /// <summary>
        /// A missing file or malformed XML throws to the caller; Form1 catches it and cancels the
        /// export.
        /// </summary>
        public void LoadFAIAXML(string strFileName)
        {
            m_XML = new XmlDocument();
            m_XML.Load(strFileName);
        }

        /// <summary>
        /// Replaces [..] tokens that name INDICE or BOOKYEARNUM. With WHERE, "[AMT.INDICE]" and
        /// nIndice 2 become "3"; with CONDITION only ".INDICE" is replaced, giving "[AMT3]". With
        /// FIELD the whole token must be the keyword: "AMOUNT[INDICE]" and nIndice 0 give
        /// "AMOUNT1". Other tokens, such as [CURRENTBOOKYEAR], stay for ConvertWhere. An nIndice of
        /// -1 gives "0". Null or empty input comes back unchanged.
        /// </summary>
        public string ReplaceStringByIndice(string strString, int nIndice, ZALRINEX_WHERE_FIELD_CONDITION type)
        {
            if (strString != null && strString != "")
            {
                // Only "[" is searched for; the list holds this one opener.
                List<string> charToFind = new List<string>();
                charToFind.Add("[");
                
                for (int nIndexCharToFind = 0; nIndexCharToFind < charToFind.Count(); nIndexCharToFind++)
                {
                    int nStartIndex = strString.IndexOf(charToFind[nIndexCharToFind]);
                    int nEndIndex = -1;
                    while (nStartIndex != -1)
                    {
                        // A token without a closing bracket is left as it is, and the search moves
                        // on from the next character.
                        nEndIndex = strString.IndexOf(']', nStartIndex);
                        if (nEndIndex != -1)
                        {
                            string strCurrentBookyear = strString.Substring(nStartIndex + 1, nEndIndex - nStartIndex - 1);
                            string strNewValue = "";
                            int nIndexPoint = strCurrentBookyear.LastIndexOf(".");
                            if (type == ZALRINEX_WHERE_FIELD_CONDITION.FIELD)
                            {
                                // FIELD tests from the start of the token, so with FIELD a dotted
                                // token never matches a keyword.
                                nIndexPoint = 0;
                            }
                            if (nIndexPoint != -1)
                            {
                                // ToUpper makes the keyword match case-insensitive.
                                switch (strCurrentBookyear.Substring(nIndexPoint + ((type == ZALRINEX_WHERE_FIELD_CONDITION.FIELD) ? 0 : 1)).ToUpper())
                                {

                                    case ("INDICE"):
                                        strNewValue = (nIndice + 1).ToString();
                                        if (type == ZALRINEX_WHERE_FIELD_CONDITION.CONDITION)
                                        {
                                            // String.Replace swaps every occurrence, so repeated
                                            // identical tokens are all filled in one step.
                                            strString = strString.Replace(strCurrentBookyear.Substring(nIndexPoint), strNewValue);
                                        }
                                        else
                                        {
                                            strString = strString.Replace("[" + strCurrentBookyear + "]", strNewValue);
                                        }
                                        break;
                                    case ("BOOKYEARNUM"):
                                        // BOOKYEARNUM needs m_WBCAPI to be set; the token becomes
                                        // the current year's index from the API.
                                        strNewValue = m_WBCAPI.getSigIndiceOfCurrentYear();
                                        strString = strString.Replace("[" + strCurrentBookyear + "]", strNewValue);
                                        break;
                                }
                            }
                        }
                        // The next search starts one past the old token start, on the already
                        // edited string.
                        nStartIndex = strString.IndexOf(charToFind[nIndexCharToFind], nStartIndex + 1);
                    }
                }
            }
            return strString;

        }

        /// <summary>
        /// Forwards to m_WBCAPI, so it does nothing while no API is set; WriteSaftResult calls it
        /// right after creating its API.
        /// </summary>
        public void LoadParamXML(string strZALRINEXPath, string strFAIAApplicationPath, string strCountryCode)
        {
            if (m_WBCAPI != null)
            {
                m_WBCAPI.LoadParamXML(strZALRINEXPath, strFAIAApplicationPath, strCountryCode);
            }
        }
        /// <summary>
        /// Reads SaftTypes/SaftType elements, matching names case-insensitively, into a fresh
        /// m_SaftTypes. Name and csharp are stored in upper case, so later lookups upper-case their
        /// key as well. Length and EmptyValue are kept as written, and unknown child elements are
        /// ignored.
        /// </summary>
        public void LoadSaftTTypeXML(string strFileName)
        {
            XmlDocument saftTypeXML = new XmlDocument();
            saftTypeXML.Load(strFileName);

            // Only top-level nodes named SaftTypes are read; the XML declaration and any other
            // node fall through the switch.
            XmlNodeList nodes = saftTypeXML.ChildNodes;
            m_SaftTypes = new List<SafTType>();

            for (int nIndexNode = 0; nIndexNode < nodes.Count; nIndexNode++)
            {
                XmlNode currentNode = nodes[nIndexNode];
                switch (currentNode.Name.ToUpper())
                {
                    case ("SAFTTYPES"):

                        for (int nIndexChild = 0; nIndexChild < currentNode.ChildNodes.Count; ++nIndexChild)
                        {
                            switch (currentNode.ChildNodes[nIndexChild].Name.ToUpper())
                            {
                                case ("SAFTTYPE"):
                                    SafTType structSafTType = new SafTType();

                                    for (int nIndexInfoField = 0; nIndexInfoField < currentNode.ChildNodes[nIndexChild].ChildNodes.Count; ++nIndexInfoField)
                                    {
                                        XmlNode currentInfoField = currentNode.ChildNodes[nIndexChild].ChildNodes[nIndexInfoField];
                                        switch (currentInfoField.Name.ToUpper())
                                        {
                                            case ("SAFTTYPENAME"):
                                                structSafTType.SafTTypeName = currentInfoField.InnerText.ToUpper();
                                                break;
                                            case ("CSHARP"):
                                                structSafTType.csharp = currentInfoField.InnerText.ToUpper();
                                                break;
                                            case ("LENGTH"):
                                                try
                                                {
                                                    structSafTType.Length = currentInfoField.InnerText;
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case ("EMPTYVALUE"):
                                                structSafTType.EmptyValue = currentInfoField.InnerText;
                                                break;
                                        }
                                    }
                                    // An entry whose name is the empty string is dropped.
                                    if (structSafTType.SafTTypeName != "")
                                    {
                                        m_SaftTypes.Add(structSafTType);
                                    }
                                    break;

                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Builds the template tree from XML. Elements prefixed SafT_, ZALRINEX_ or WOW_ are settings of
        /// their parent. Other elements are output tags. Each call takes the first tag from nStart
        /// and stops at the next sibling tag.
        /// </summary>
        public SafTItem CreateSaftConvertorStruct(XmlNodeList nodelist = null, int nStart = 0)
        {
            // A top-level call starts from the loaded document and skips the "xml" declaration, so
            // the first element becomes the root item.
            if (nodelist == null)
            {
                if (m_XML == null)
                {
                    return null;
                }
                nodelist = m_XML.ChildNodes;
            }
            SafTItem convertorStruct = new SafTItem();

            for (int nIndexInfo = nStart; nIndexInfo < nodelist.Count; nIndexInfo++)
            {
                XmlNode currentNode = nodelist[nIndexInfo];
                if (
                    currentNode.Name.CompareTo("xml") != 0 &&
                    currentNode.Name.StartsWith("SafT_") == false &&
                    currentNode.Name.StartsWith("ZALRINEX_") == false &&
                    currentNode.Name.StartsWith("WOW_") == false
                    )
                {
                    // An empty or null tag name means this item has not claimed its element yet.
                    if (convertorStruct.Saft_TagName == "" || convertorStruct.Saft_TagName == null)
                    {
                        convertorStruct.Saft_TagName = currentNode.Name;
                        if (currentNode.Attributes != null && currentNode.Attributes.Count > 0)
                        {
                            // Attributes are copied once, as name and text pairs, and later
                            // written unchanged on the output element.
                            if (convertorStruct.SaftItemAttributes == null)
                            {
                                convertorStruct.SaftItemAttributes = new List<structsaftItemAttributes>();
                                for (int nAttributeIndex = 0; nAttributeIndex < currentNode.Attributes.Count; nAttributeIndex++)
                                {
                                    structsaftItemAttributes saftAttibutes = new structsaftItemAttributes();
                                    saftAttibutes.attributeName = currentNode.Attributes[nAttributeIndex].Name;
                                    saftAttibutes.Attributevalue = currentNode.Attributes[nAttributeIndex].InnerText;
                                    convertorStruct.SaftItemAttributes.Add(saftAttibutes);
                                }
                            }
                        }
                    }
                    else
                    {
                        return convertorStruct;
                    }

                    // An item's own child elements are split here. WOW_ settings and unknown
                    // setting names match no case below and are dropped.
                    for (int nIndexChild = 0; nIndexChild < currentNode.ChildNodes.Count; nIndexChild++)
                    {
                        XmlNode currentChildNode = currentNode.ChildNodes[nIndexChild];
                        if (
                            currentChildNode.Name.StartsWith("SafT_") == false &&
                            currentChildNode.Name.StartsWith("ZALRINEX_") == false &&
                            currentChildNode.Name.StartsWith("WOW_") == false)
                        {
                            if (convertorStruct.SafT_Child == null)
                            {
                                convertorStruct.SafT_Child = new List<SafTItem>();
                            }
                            if (currentChildNode.ChildNodes != null)
                            {
                                // Each output child is built by a recursive call that starts at
                                // its own index in the same list, and the returned item is added
                                // in document order.
                                convertorStruct.SafT_Child.Add(CreateSaftConvertorStruct(currentNode.ChildNodes, nIndexChild));
                            }
                        }
                        else
                        {

                            // Setting names are matched case-sensitively. Values are kept as raw
                            // text; their tokens are filled later by replaceByParamInfo,
                            // ConvertWhere and ReplaceStringByIndice.
                            switch (currentChildNode.Name)
                            {
                                case ("SafT_Type"):
                                    convertorStruct.SafT_StructType = currentChildNode.InnerText;
                                    break;

                                case ("SafT_Mandatory"):
                                    // Only text equal to TRUE, in any case, marks the item
                                    // mandatory.
                                    convertorStruct.SafT_Mandatory = currentChildNode.InnerText.ToUpper().Equals("TRUE");
                                    break;

                                case ("SafT_Field"):
                                    convertorStruct.SafT_Field = currentChildNode.InnerText;
                                    break;
                                case ("SafT_Format"):
                                    convertorStruct.Saft_Format = currentChildNode.InnerText;
                                    break;
                                case ("SafT_Length"):
                                    convertorStruct.SafT_Length = currentChildNode.InnerText;
                                    break;

                                case ("SafT_Value"):
                                    convertorStruct.SafT_Value = currentChildNode.InnerText;
                                    break;
                                case ("SafT_ActionToDo"):
                                    convertorStruct.Saft_ActionToDo = currentChildNode.InnerText;
                                    break;
                                

                                case ("ZALRINEX_Field"):
                                    convertorStruct.ZALRINEX_Field = currentChildNode.InnerText;
                                    break;

                                case ("ZALRINEX_Table"):
                                    convertorStruct.ZALRINEX_Table = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_Where"):
                                    convertorStruct.ZALRINEX_Where = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_Conditions"):
                                    convertorStruct.ZALRINEX_Conditions = currentChildNode.InnerText;
                                    break;

                                case ("ZALRINEX_DefaultValue"):
                                    convertorStruct.ZALRINEX_DefaultValue = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_Index"):
                                    convertorStruct.ZALRINEX_Index = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_IndexFrom"):
                                    convertorStruct.ZALRINEX_IndexFrom = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_IndexTo"):
                                    convertorStruct.ZALRINEX_IndexTo = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_Loop"):
                                    convertorStruct.ZALRINEX_Loop = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_DataToCheck"):
                                    convertorStruct.ZALRINEX_DataToCheck = currentChildNode.InnerText;
                                    break;
                                case ("ZALRINEX_DataToCheckMsgName"):
                                    convertorStruct.ZALRINEX_DataToCheckMsgName = currentChildNode.InnerText;
                                    break;
                                case ("SafT_UniqueKey"):
                                    convertorStruct.SafT_UniqueKey = currentChildNode.InnerText;
                                    break;
                                case ("SafT_Comment"):
                                    convertorStruct.SafT_Comment = currentChildNode.InnerText;
                                    break;

                            }
                        }
                    }
                }
            }

            return convertorStruct;
        }

        /// <summary>
        /// Runs the whole export on the worker thread: login, book-year list, template tree, result
        /// build, file writing, final message and control hand-back. Every early stop also gives
        /// the controls back and closes the log.
        /// </summary>
        public void WriteSaftResult()
        {
            // A fresh API replaces any instance set before, and the parameters are loaded into it
            // before Init.
            m_WBCAPI = new CObdalinAPI();
            m_WBCAPI.m_ParentForm = m_ParentForm;
            String strZALRINEXPath = m_WBCAPI.GetZALRINEXApplicationPath();
            LoadParamXML(strZALRINEXPath, ParametersPath, strCountryCode);

            // CivilYear is set before Init; it later decides whether CheckREFPCN receives the
            // civil year.
            m_WBCAPI.CivilYear = m_bCivilYear;
            // When Init fails nothing is exported and no message is shown; the method only gives
            // the controls back and closes the log.
            if (m_WBCAPI.Init(m_strTmpPath))
            {
                // The results of Login and openFolder are not checked here; the pre-check loop
                // below opens each folder again and stops the export when one fails.
                m_WBCAPI.Login(m_strLogin, m_strPWD);

                m_strFolder = m_strFolder.Trim();

                m_WBCAPI.openFolder(m_strFolder.Trim());
                List<CObdalinAPI.BookYear> bookyears = null;
                // A civil year may span several book years, so the API returns a list; a fiscal
                // choice gives a single entry.
                if (m_bCivilYear)
                {
                    bookyears = m_WBCAPI.getBookYearListFromCivilYear(m_strBookingYear);
                }
                else
                {
                    // Fiscal year: the short label is first tried as a book year. If that open
                    // fails, it is looked up as a civil year, and an empty result becomes BOOKYEAR
                    // "-1".
                    CObdalinAPI.BookYear structbooyear = new CObdalinAPI.BookYear();
                    structbooyear.SHORTLABEL = m_strBookingYear;
                    if (m_WBCAPI.openBookYear(m_strBookingYear) == 0)
                    {
                        structbooyear.BOOKYEAR = m_WBCAPI.getBookYear();
                    }
                    else
                    {
                        structbooyear = m_WBCAPI.getBookYearFromCivilYear(m_strBookingYear);
                        if (structbooyear.BOOKYEAR == null || structbooyear.BOOKYEAR == "")
                        {
                            structbooyear.BOOKYEAR = "-1";
                        }
                    }
                    // A single fiscal year covers every period, "00" to "99".
                    m_WBCAPI.STARTPERIOD = "00";
                    m_WBCAPI.ENDPERIOD = "99";

                    bookyears = new List<CObdalinAPI.BookYear>();
                    bookyears.Add(structbooyear);
                }

                // Without the software information the export stops: a message, the controls given
                // back, the log closed.
                if (!m_WBCAPI.InitSoftInformation())
                {
                    Form1.ShowMessageDlg(m_ParentForm, "Impossible to get the obdalin.exe information.\r\nCheck your installation or access right to the registry");
                    if (m_ParentForm != null)
                    {
                        Form1.HideControl(m_ParentForm.ProgressBar);
                        Form1.HideControl(m_ParentForm.LabelExporting);
                        Form1.EnableControl(m_ParentForm.ComboBoxCompany, true);
                        Form1.EnableControl(m_ParentForm.TxtLogin, true);
                        Form1.EnableControl(m_ParentForm.TxtPwd, true);
                        Form1.EnableControl(m_ParentForm.Button1, true);
                        Form1.EnableControl(m_ParentForm.RadioBtnCivilYear, true);
                        Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear, true);
                        Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                        Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                        Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat, true);
                        Form1.EnableControl(m_ParentForm.ButtonExportDirectory, true);
                        Form1.EnableControl(m_ParentForm.LabelCountry, true);
                        Form1.EnableControl(m_ParentForm.LabelExportDirectory, true);
                        Form1.EnableControl(m_ParentForm.LabelLogin, true);
                        Form1.EnableControl(m_ParentForm.LabelPassword, true);
                        Form1.EnableControl(m_ParentForm.LabelCompany, true);
                        Form1.EnableControl(m_ParentForm.LabelMessage, true);
                    }

                    Log.CloseFile();
                    return;
                }

                string strOldBackupFolderName = "";

                // The template tree is built once and used both for the result build and for the
                // checks at write time.
                SafTItem convertorStruct = CreateSaftConvertorStruct(null);

                SafTItemResult saftResult = new SafTItemResult();

                List<CObdalinAPI.InvalidREFPCN> invalidAccount = new List<CObdalinAPI.InvalidREFPCN>();
                Hashtable listMissingElement = new Hashtable();
                List<ERRORSAFT> listError = new List<ERRORSAFT>();
                // A null tree, meaning no template was loaded, skips the export: no file is
                // written and no message is shown.
                if (convertorStruct != null)
                {
                    // BOOKYEAR is compared as a string, so "2021" sorts before "2022"; the first
                    // and last entries then set the range bounds.
                    bookyears = bookyears.OrderBy(o => o.BOOKYEAR).ToList();
                    // An empty list makes the indexing throw, and the catch leaves the bounds as
                    // they were.
                    try
                    {
                        m_WBCAPI.STARTBOOKYEAR = bookyears[0].BOOKYEAR;
                        m_WBCAPI.ENDBOOKYEAR = bookyears[bookyears.Count - 1].BOOKYEAR;
                        if (bookyears[0].PERIOD != null)
                        {
                            m_WBCAPI.STARTPERIOD = bookyears[0].PERIOD;
                        }
                        if (bookyears[bookyears.Count - 1].PERIOD != null)
                        {
                            m_WBCAPI.ENDPERIOD = bookyears[bookyears.Count - 1].PERIOD;
                        }
                        // Null or empty periods widen to the full range, "00" at the start and
                        // "99" at the end. ConvertWhere reads these for STARTPERIOD, ENDPERIOD and
                        // SELECTEDPERIOD.
                        if (m_WBCAPI.STARTPERIOD == null)
                        {
                            m_WBCAPI.STARTPERIOD = "00";
                        }
                        else if (m_WBCAPI.STARTPERIOD == "")
                        {
                            m_WBCAPI.STARTPERIOD = "00";
                        }

                        if (m_WBCAPI.ENDPERIOD == null)
                        {
                            m_WBCAPI.ENDPERIOD = "99";
                        }
                        else if (m_WBCAPI.ENDPERIOD == "")
                        {
                            m_WBCAPI.ENDPERIOD = "99";
                        }
                    }
                    catch
                    {

                    }
                    // The folder opened above is closed, so each check below opens its own.
                    m_WBCAPI.closeFolder();
                    // Pre-check: each book year's folder, or its backup folder when one is named,
                    // must open. Book-year failures only warn, but a folder that cannot be opened
                    // stops the export before any data is read.
                    for (int nIndexYears = 0; nIndexYears < bookyears.Count && !STOPTHREAD; nIndexYears++)
                    {
                        String strFolderToOpen = m_strFolder;
                        if (bookyears[nIndexYears].BACKUPFOLDERNAME != null && bookyears[nIndexYears].BACKUPFOLDERNAME != "")
                        {
                            strFolderToOpen = bookyears[nIndexYears].BACKUPFOLDERNAME;
                        }

                        if (m_WBCAPI.openFolder(strFolderToOpen) == 0)
                        {
                            // openBookYear returns 0 on success. 2 and 3 lead to the book-year
                            // warning, 1 and 4 to the folder message, and other codes are ignored.
                            switch (m_WBCAPI.openBookYear(bookyears[nIndexYears].SHORTLABEL))
                            {
                                case (0):
                                    break;
                                case (2):
                                case (3):
                                    Form1.ShowMessageDlg(m_ParentForm, "Warning impossible to find or open the bookyear " + bookyears[nIndexYears].SHORTLABEL + " for the folder " + strFolderToOpen);
                                    break;
                                case (1):
                                case (4):
                                    Form1.ShowMessageDlg(m_ParentForm, "impossible to find or open the accounting folder " + strFolderToOpen);
                                    break;
                            }
                            m_WBCAPI.closeFolder();
                        }
                        else
                        {
                            Form1.ShowMessageDlg(m_ParentForm, "impossible to find or open the accounting folder " + strFolderToOpen);
                            if (m_ParentForm != null)
                            {
                                Form1.HideControl(m_ParentForm.ProgressBar);
                                Form1.HideControl(m_ParentForm.LabelExporting);
                                Form1.EnableControl(m_ParentForm.ComboBoxCompany, true);
                                Form1.EnableControl(m_ParentForm.TxtLogin, true);
                                Form1.EnableControl(m_ParentForm.TxtPwd, true);
                                Form1.EnableControl(m_ParentForm.Button1, true);
                                Form1.EnableControl(m_ParentForm.RadioBtnCivilYear, true);
                                Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear, true);
                                Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                                Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                                Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat, true);
                                Form1.EnableControl(m_ParentForm.ButtonExportDirectory, true);
                                Form1.EnableControl(m_ParentForm.LabelCountry, true);
                                Form1.EnableControl(m_ParentForm.LabelExportDirectory, true);
                                Form1.EnableControl(m_ParentForm.LabelLogin, true);
                                Form1.EnableControl(m_ParentForm.LabelPassword, true);
                                Form1.EnableControl(m_ParentForm.LabelCompany, true);
                                Form1.EnableControl(m_ParentForm.LabelMessage, true);
                            }

                            Log.CloseFile();
                            return;
                        }
                    }

                    // Records the book years handled by the loop below.
                    List<string> openedBook = new List<string>();

                    // Once one book year has been added to openedBook, each later iteration is
                    // skipped, so this loop exports only the first entry of the sorted list. The
                    // multi-year range still reaches the queries through STARTBOOKYEAR and
                    // ENDBOOKYEAR.
                    for (int nIndexYears = 0; nIndexYears < bookyears.Count; nIndexYears++)
                    {
                        if (openedBook.Count > 0)
                        {
                            continue;
                        }


                        // strOldBackupFolderName remembers which folder is open, so a folder is
                        // reopened only when the entry needs a different one; the first entry
                        // without a backup name opens m_strFolder.
                        if (bookyears[nIndexYears].BACKUPFOLDERNAME != null && bookyears[nIndexYears].BACKUPFOLDERNAME != "")
                        {
                            if (String.Compare(bookyears[nIndexYears].BACKUPFOLDERNAME, strOldBackupFolderName) != 0)
                            {
                                m_WBCAPI.closeFolder();
                                m_WBCAPI.openFolder(bookyears[nIndexYears].BACKUPFOLDERNAME);
                                strOldBackupFolderName = bookyears[nIndexYears].BACKUPFOLDERNAME;
                            }

                        }
                        else
                        {
                            if (String.Compare(strOldBackupFolderName, m_strFolder) != 0)
                            {
                                m_WBCAPI.closeFolder();
                                m_WBCAPI.openFolder(m_strFolder);
                                strOldBackupFolderName = m_strFolder;
                            }

                        }

                        // For an entry from a backup folder, the API's active book-year path is
                        // used when ISANA is set and either of its two .dbf files is missing under
                        // BOOKYEARPATH, or when ISASSET is set and either of its two is missing.
                        // In every other case the path is cleared.
                        if (bookyears[nIndexYears].BACKUPFOLDERNAME != null && bookyears[nIndexYears].BACKUPFOLDERNAME != "" && m_WBCAPI.ACTIVEBOOKYEARPATH != "")
                        {
                            bool bBackup = false;
                            if (m_WBCAPI.ISANA)
                            {
                                if (!File.Exists(bookyears[nIndexYears].BOOKYEARPATH + "\\" + bookyears[nIndexYears].SHORTLABEL + "_anf.dbf") ||
                                    !File.Exists(bookyears[nIndexYears].BOOKYEARPATH + "\\" + bookyears[nIndexYears].SHORTLABEL + "_ant.dbf"))
                                {
                                    bBackup = true;
                                }
                            }
                            if (m_WBCAPI.ISASSET)
                            {
                                if (!File.Exists(bookyears[nIndexYears].BOOKYEARPATH + "\\" + bookyears[nIndexYears].ToString() + "_ast.dbf") ||
                                    !File.Exists(bookyears[nIndexYears].BOOKYEARPATH + "\\" + bookyears[nIndexYears].ToString() + "_asf.dbf"))
                                {
                                    bBackup = true;
                                }
                            }
                            if (bBackup)
                            {
                                m_WBCAPI.SetSaftOpenBookYearPath(m_WBCAPI.ACTIVEBOOKYEARPATH);
                            }
                            else
                            {
                                m_WBCAPI.SetSaftOpenBookYearPath("");
                            }
                        }
                        else
                        {
                            m_WBCAPI.SetSaftOpenBookYearPath("");
                        }


                        // A null short label or a failed open adds nothing to the result, but the
                        // year is still marked as handled.
                        if (bookyears[nIndexYears].SHORTLABEL != null && m_WBCAPI.openBookYear(bookyears[nIndexYears].SHORTLABEL.Trim()) == 0)
                        {
                            bool bContinueExport = true;
                            // LU only: accounts missing a REFPCN or holding an invalid one are
                            // listed, the user decides whether to go on, and the findings go to
                            // the error file either way.
                            if (strCountryCode == "LU")
                            {
                                CObdalinAPI.InvalidREFPCN currentYearinvalidAccount = m_WBCAPI.CheckREFPCN(this, bookyears[nIndexYears].BOOKYEAR, ((m_WBCAPI.CivilYear) ? m_strBookingYear : ""));
                                if (!String.IsNullOrEmpty(currentYearinvalidAccount.strAccount) || !String.IsNullOrEmpty(currentYearinvalidAccount.strREFPCNInvalid))
                                {
                                    string strWarningMessage = "";
                                    if (!String.IsNullOrEmpty(currentYearinvalidAccount.strAccount))
                                    {
                                        strWarningMessage = "Some account(s) are not valid. Please fill the REFPCN for :\r\n" + currentYearinvalidAccount.strAccount;
                                    }
                                    if (!String.IsNullOrEmpty(currentYearinvalidAccount.strREFPCNInvalid))
                                    {
                                        if (!String.IsNullOrEmpty(strWarningMessage))
                                        {
                                            strWarningMessage += "\r\n\r\n";
                                        }
                                        strWarningMessage += "Some account(s) don't have a valid REFPCN. Please check the REFPCN for :\r\n" + currentYearinvalidAccount.strREFPCNInvalid;
                                    }
                                    // Cancel sets bContinueExport to false, so this book year adds
                                    // nothing to saftResult.
                                    bContinueExport = (Form1.ShowMessageDlg(m_ParentForm, strWarningMessage + "\r\n\r\nDo you want to continue ?", "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK);

                                    invalidAccount.Add(currentYearinvalidAccount);
                                }
                            }


                            if (bContinueExport)
                            {
                                int nDummy = -1;

								// The SQL object receives the type table before the build. For SQL
								// folders replaceByParamInfo rewrites the tree in place, so the
								// same convertorStruct later passed to WriteXMLResultAndCheckError
								// carries the rewritten settings. nDummy fills all three ref slots
								// with -1, which tells CreateSaftResultStruct there is no parent
								// counter to resume or update.
								m_WBCAPI.initWBCSQLObject(m_SaftTypes);
								CreateSaftResultStruct(replaceByParamInfo(convertorStruct), null, saftResult, ref nDummy, ref nDummy, ref nDummy, null, -1, m_WBCAPI.isSQLFolder());
                            }
                        }
                        openedBook.Add(bookyears[nIndexYears].BOOKYEAR);
                    }

                    // Nothing is written when the root result has no tag name, for example when no
                    // book year was processed.
                    if (saftResult != null && saftResult.SaftXMLTagName != null)
                    {
                        try
                        {
                            if (m_ParentForm != null)
                            {
                                Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Write FAIA file and check data validity");
                            }

                            // The writer is not disposed if an exception is thrown. Exceptions are
                            // reported, and the success message is then not shown.
                            XmlTextWriter writer = new XmlTextWriter(m_strOutputFileName, System.Text.Encoding.GetEncoding("utf-8"));

                            // WriteStartDocument(false) writes standalone="no" in the XML
                            // declaration.
                            writer.WriteStartDocument(false);
                            // Writing and checking happen in one pass; listError and
                            // listMissingElement are filled as the nodes are written.
                            WriteXMLResultAndCheckError(writer, saftResult, convertorStruct, ref listError, ref listMissingElement);

                            writer.WriteEndDocument();

                            writer.Flush();
                            writer.Close();
                        }
                        catch (System.InvalidOperationException exc)
                        {
                            System.Console.WriteLine(exc.Message);
                            Form1.ShowMessageDlg(m_ParentForm, "Error when writing the FAIA file\r\n" + exc.Message);
                            // Setting saftResult to null sends the final message into the failure
                            // branch.
                            saftResult = null;
                        }
                        catch (Exception exc)
                        {
                            Form1.ShowMessageDlg(m_ParentForm, "Error when writing the FAIA file\r\n" + exc.Message);
                            saftResult = null;
                        }
                    }

                    try
                    {
                        // The error file is written only when REFPCN findings or check errors
                        // exist, and any failure while writing it is swallowed.
                        if (invalidAccount.Count > 0 || listError.Count > 0)
                        {
                            XmlTextWriter writer = new XmlTextWriter(m_strOutputErrorFileName, System.Text.Encoding.GetEncoding("utf-8"));

                            writer.WriteStartDocument(false);

                            WriteXMLError(writer, listError, invalidAccount);

                            writer.WriteEndDocument();

                            writer.Flush();
                            writer.Close();
                        }
                    }
                    catch
                    {

                    }


                }
                m_WBCAPI.closeFolder();

                string strMessage = "";
                // Worked example: 3 missing of 10 counted under EMPTY(20) gives 3/10*100 = 30,
                // which is at least 20, so "More than 20% of <name> missing" is added. The error
                // lines are appended inside this block, so they reach the message only when an
                // EMPTY check has been recorded.
                if (listMissingElement.Count > 0)
                {
                    foreach (DictionaryEntry element in listMissingElement)
                    {
                        MISSINGELEMENT strctMISSINGELEMENT = (MISSINGELEMENT)element.Value;
                        if ((strctMISSINGELEMENT.ElementMissing / strctMISSINGELEMENT.ElementCount) * 100 >= strctMISSINGELEMENT.Percent)
                        {
                            strMessage += String.Format("More than {0}% of {1} missing\r\n", strctMISSINGELEMENT.Percent.ToString(), element.Key.ToString());
                        }
                    }
                    if (!String.IsNullOrEmpty(strMessage))
                    {
                        strMessage = "\r\nWarning\r\n" + strMessage;
                    }
                    if (listError.Count > 0)
                    {
                        strMessage += "\r\nError\r\n";
                        foreach (ERRORSAFT errorText in listError)
                        {
                            strMessage += errorText.strDescription + "\r\n";
                        }
                    }
                }
                // Success messages need a written root. After a write failure, or when nothing was
                // built, only REFPCN findings produce a message.
                if (saftResult != null && saftResult.SaftXMLTagName != null)
                {
                    if (invalidAccount.Count > 0 || listError.Count > 0)
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Data exported successfully but some error was detected\r\nAll error are exported into this file\r\n" + m_strOutputErrorFileName + strMessage);
                    }
                    else
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Data exported successfully" + strMessage);
                    }
                }
                else
                {
                    if (invalidAccount.Count > 0)
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Error when exporting data\r\nAll error are exported into this file\r\n" + m_strOutputErrorFileName + strMessage);
                    }
                }
            }
            // Runs after a normal finish and after an Init failure. The year combo boxes follow
            // the radio states, and every other control is enabled again.
            if (m_ParentForm != null)
            {
                Form1.HideControl(m_ParentForm.ProgressBar);
                Form1.HideControl(m_ParentForm.LabelExporting);
                Form1.EnableControl(m_ParentForm.ComboBoxCompany, true);
                Form1.EnableControl(m_ParentForm.TxtLogin, true);
                Form1.EnableControl(m_ParentForm.TxtPwd, true);
                Form1.EnableControl(m_ParentForm.Button1, true);
                Form1.EnableControl(m_ParentForm.RadioBtnCivilYear, true);
                Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear, true);
                Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat, true);
                Form1.EnableControl(m_ParentForm.ButtonExportDirectory, true);
                Form1.EnableControl(m_ParentForm.LabelCountry, true);
                Form1.EnableControl(m_ParentForm.LabelExportDirectory, true);
                Form1.EnableControl(m_ParentForm.LabelLogin, true);
                Form1.EnableControl(m_ParentForm.LabelPassword, true);
                Form1.EnableControl(m_ParentForm.LabelCompany, true);
                Form1.EnableControl(m_ParentForm.LabelMessage, true);
            }

            // The log file is closed on each exit path of this method.
            Log.CloseFile();
        }

		/// <summary>
		/// For SQL folders only, fills the index and period tokens ahead of the build and renames
		/// DBK tables for the current book year; other folders get the tree back untouched. The
		/// item is edited in place and returned, and each child is replaced by its edited self.
		/// </summary>
		private SafTItem replaceByParamInfo(SafTItem safTItem, int fieldindex = -1)
		{
			if (m_WBCAPI.isSQLFolder())
			{
                SafTItem itemSaft = safTItem;
				// Where, Index, IndexFrom, IndexTo and Conditions go through modifyWhereCondition.
				// Conditions is rewritten last, but the condition argument has no effect in these
				// calls because ConvertWhere is told not to read table values.
				itemSaft.ZALRINEX_Where = modifyWhereCondition(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.WHERE, CONVERTTYPE.WHERE);

				if (!String.IsNullOrWhiteSpace(itemSaft.ZALRINEX_Field))
				{
					// Field index tokens are filled only under an EACH loop or in a Table item;
					// fieldindex is the item's position among its parent's children, -1 at the
					// root.
					if ((itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0) || (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "TABLE"))
					{
						itemSaft.ZALRINEX_Field = ReplaceStringByIndice(itemSaft.ZALRINEX_Field, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
					}
				}

                itemSaft.ZALRINEX_Index = modifyWhereCondition(itemSaft.ZALRINEX_Index, itemSaft.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.FIELD);
                itemSaft.ZALRINEX_IndexFrom = modifyWhereCondition(itemSaft.ZALRINEX_IndexFrom, itemSaft.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.INDEXFROM);
                itemSaft.ZALRINEX_IndexTo = modifyWhereCondition(itemSaft.ZALRINEX_IndexTo, itemSaft.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.INDEXTO);
                itemSaft.ZALRINEX_Conditions = modifyWhereCondition(itemSaft.ZALRINEX_Conditions, itemSaft.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.CONDITION, CONVERTTYPE.WHERE);


				// Example: with getCurrentBookYearAsNumber() returning 3, table DBK becomes
				// DBK_03, and "DBK->" in the index bounds becomes "DBK_03->".
				if (itemSaft.ZALRINEX_Table != null && itemSaft.ZALRINEX_Table.Equals("DBK"))
				{
					itemSaft.ZALRINEX_Table += "_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2");
				}

				if (itemSaft.ZALRINEX_IndexFrom != null && itemSaft.ZALRINEX_IndexFrom.Contains("DBK->", StringComparison.InvariantCultureIgnoreCase))
				{
                    itemSaft.ZALRINEX_IndexFrom = itemSaft.ZALRINEX_IndexFrom.Replace("DBK->", "DBK_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2") + "->");
				}

				if (itemSaft.ZALRINEX_IndexTo != null && itemSaft.ZALRINEX_IndexTo.Contains("DBK->", StringComparison.InvariantCultureIgnoreCase))
				{
                    itemSaft.ZALRINEX_IndexTo = itemSaft.ZALRINEX_IndexTo.Replace("DBK->", "DBK_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2") + "->");
				}

				// Children under Header are left as they are; all others recurse with their child
				// index as fieldindex.
				if (itemSaft.SafT_Child != null && !itemSaft.Saft_TagName.Equals("Header", StringComparison.InvariantCultureIgnoreCase))
				{
					for (int nIndexListChild = 0; nIndexListChild < itemSaft.SafT_Child.Count; nIndexListChild++)
					{
						SafTItem itemSaftConvertorStruct = itemSaft.SafT_Child.ElementAt(nIndexListChild);
                        itemSaft.SafT_Child[nIndexListChild] = replaceByParamInfo(itemSaftConvertorStruct, nIndexListChild);
					}
				}
                return itemSaft;
			}
            return safTItem;
		}


		/// <summary>
		/// Null, empty or whitespace text comes back unchanged. Otherwise index tokens are filled
		/// first and ConvertWhere then fills the keyword tokens without reading tables, so
		/// [TABLE.FIELD] tokens stay for the build.
		/// </summary>
		private string modifyWhereCondition(String strWhere, String condition, int fieldindex, ZALRINEX_WHERE_FIELD_CONDITION type, CONVERTTYPE convertType)
        {
            String retvalue = strWhere;
            if (!String.IsNullOrWhiteSpace(strWhere))
            {
                String field = ReplaceStringByIndice(strWhere, fieldindex, type);
                retvalue = ConvertWhere(field, condition, convertType, false);
            }
            return retvalue;
        }


        /// <summary>
        /// Writes the result tree recursively. For each tagged node it builds the node's dotted
        /// path, finds the matching template item, runs that item's checks, then writes the element
        /// unless it is optional and empty. Every nested call receives the template root in
        /// _saftItem and the result root in _saftResultRoot, so path lookups start at the top.
        /// </summary>
        private void WriteXMLResultAndCheckError(XmlWriter writer, SafTItemResult saftResul, SafTItem _saftItem, ref List<ERRORSAFT> listError, ref Hashtable listMissingElement, string strxmlNode = "", string xmlNodeInfo = "", SafTItemResult _saftResultRoot = null)
        {
            // Only the outermost call passes no root; its node becomes the result root for all
            // nested calls.
            if (_saftResultRoot == null)
            {
                _saftResultRoot = saftResul;
            }

            // A node without a tag writes nothing and is not descended into, so its children are
            // dropped.
            if (saftResul.SaftXMLTagName != null && saftResul.SaftXMLTagName != "")
            {
                if (!String.IsNullOrEmpty(strxmlNode))
                {
                    strxmlNode += ".";
                }

                // strxmlNode is the dotted tag path, such as "A.B.C", used both for the template
                // lookup and in error entries.
                strxmlNode += saftResul.SaftXMLTagName;

                if (!String.IsNullOrEmpty(xmlNodeInfo))
                {
                    xmlNodeInfo += "->";
                }
                // xmlNodeInfo adds a key to each step: the node's own value, or else the value of
                // a child named tag + "ID". Example: an Item node with ItemID "C01" adds
                // "Item:C01".
                xmlNodeInfo += saftResul.SaftXMLTagName;
                if (!String.IsNullOrEmpty(saftResul.SaftValue))
                {
                    xmlNodeInfo += ":" + saftResul.SaftValue;
                }
                else if (saftResul.SaftChild != null)
                {
                    for (int nIndexchild = 0; nIndexchild < saftResul.SaftChild.Count; nIndexchild++)
                    {
                        if (saftResul.SaftChild.ElementAt(nIndexchild).SaftXMLTagName == saftResul.SaftXMLTagName + "ID")
                        {
                            xmlNodeInfo += ":" + saftResul.SaftChild.ElementAt(nIndexchild).SaftValue;
                            break;
                        }
                    }
                }


                SafTItem callingItem = _saftItem;
                SafTItem itemToWrite = null;
                string strNodeToFind = strxmlNode;

                int nSplit = -1;

                // Walks the template from its root along the dotted path. A segment with no
                // matching child, such as the root's own name, leaves the current item unchanged;
                // itemToWrite is set only when the last segment matches.
                do
                {
                    nSplit = strNodeToFind.IndexOf(".");
                    bool bIsTobewrite = false;
                    if (nSplit == -1)
                    {
                        nSplit = strNodeToFind.Length;
                        bIsTobewrite = true;
                    }
                    if (nSplit != -1)
                    {
                        if (callingItem.SafT_Child != null)
                        {
                            for (int nIndexChild = 0; nIndexChild < callingItem.SafT_Child.Count; nIndexChild++)
                            {
                                if (callingItem.SafT_Child.ElementAt(nIndexChild).Saft_TagName == strNodeToFind.Substring(0, nSplit))
                                {
                                    callingItem = callingItem.SafT_Child.ElementAt(nIndexChild);
                                    if (bIsTobewrite)
                                    {
                                        itemToWrite = callingItem;
                                    }
                                    break;
                                }
                            }
                        }

                        if ((nSplit + 1) < strNodeToFind.Length)
                        {
                            strNodeToFind = strNodeToFind.Substring(nSplit + 1);
                        }
                        else
                        {
                            strNodeToFind = "";
                        }
                    }
                } while (!String.IsNullOrEmpty(strNodeToFind));



                if (itemToWrite != null)
                {
                    // Checks run before the optional-empty test below, so nodes that are then
                    // skipped are still checked and counted.
                    if (!String.IsNullOrEmpty(itemToWrite.ZALRINEX_DataToCheck))
                    {
                        // ZALRINEX_DataToCheck lists checks as NAME(arg) joined by '+'. Entries without
                        // parentheses or without an argument are ignored.
                        string[] splitMessageToCheck ={ "+" };
                        string[] strArrayMessageToCheck = itemToWrite.ZALRINEX_DataToCheck.Split(splitMessageToCheck, StringSplitOptions.RemoveEmptyEntries);

                        for (int nIndexMessage = 0; nIndexMessage < strArrayMessageToCheck.Count(); nIndexMessage++)
                        {

                            string strMessageToCheck = strArrayMessageToCheck.ElementAt(nIndexMessage);
                            if (String.IsNullOrEmpty(strMessageToCheck))
                            {
                                continue;
                            }

                            nSplit = strMessageToCheck.IndexOf("(");
                            if (nSplit == -1)
                            {
                                continue;
                            }

                            // Example: "EXIST(A.B)" gives strDataToCheck "EXIST" and
                            // strAdditionalInfo "A.B"; every parenthesis is removed from the
                            // argument.
                            string strDataToCheck = strMessageToCheck.Substring(0, nSplit);
                            string strAdditionalInfo = strMessageToCheck.Substring(nSplit);
                            strAdditionalInfo = strAdditionalInfo.Replace("(", "");
                            strAdditionalInfo = strAdditionalInfo.Replace(")", "");

                            if (String.IsNullOrEmpty(strDataToCheck) || String.IsNullOrEmpty(strAdditionalInfo))
                            {
                                continue;
                            }

                            switch (strDataToCheck)
                            {
                                // EMPTY(n) counts each checked node under
                                // ZALRINEX_DataToCheckMsgName, counts a miss when the template
                                // item's SafT_Value is empty, and stores n as the threshold. A
                                // non-numeric n throws, which ends the write through the catch in
                                // WriteSaftResult.
                                case ("EMPTY"):
                                    {
                                        MISSINGELEMENT structElement;
                                        structElement.Percent = 0;
                                        structElement.ElementCount = 0;
                                        structElement.ElementMissing = 0;
                                        if (!String.IsNullOrEmpty(strAdditionalInfo))
                                        {
                                            // The entry is read, updated and stored back because
                                            // MISSINGELEMENT is a struct, so the Hashtable holds a
                                            // boxed copy.
                                            if (listMissingElement.ContainsKey(itemToWrite.ZALRINEX_DataToCheckMsgName))
                                            {
                                                structElement = (MISSINGELEMENT)listMissingElement[itemToWrite.ZALRINEX_DataToCheckMsgName];
                                            }
                                            structElement.Percent = Convert.ToInt32(strAdditionalInfo);
                                            structElement.ElementCount += 1;

                                            if (String.IsNullOrEmpty(itemToWrite.SafT_Value))
                                            {
                                                structElement.ElementMissing += 1;
                                            }

                                            listMissingElement[itemToWrite.ZALRINEX_DataToCheckMsgName] = structElement;

                                        }
                                    }
                                    break;


                                // EXIST(path) finds the result container at path from the result
                                // root, then searches its entries for a child with this node's tag
                                // and value.
                                case("EXIST"):
                                    {
                                        SafTItemResult searchSaftItemResult = _saftResultRoot;
                                        SafTItemResult findedContainer = null;
                                        strNodeToFind = strAdditionalInfo;
                                        // The result walk follows the same rule as the template
                                        // walk: unmatched segments leave the current node
                                        // unchanged, and only a match on the last segment sets
                                        // findedContainer.
                                        do
                                        {
                                            nSplit = strNodeToFind.IndexOf(".");
                                            bool bIsLastResult = false;
                                            if (nSplit == -1)
                                            {
                                                nSplit = strNodeToFind.Length;
                                                bIsLastResult = true;
                                            }
                                            if (nSplit != -1)
                                            {
                                                if (searchSaftItemResult.SaftChild != null)
                                                {
                                                    for (int nIndexChild = 0; nIndexChild < searchSaftItemResult.SaftChild.Count; nIndexChild++)
                                                    {
                                                        if (searchSaftItemResult.SaftChild.ElementAt(nIndexChild).SaftXMLTagName == strNodeToFind.Substring(0, nSplit))
                                                        {
                                                            searchSaftItemResult = searchSaftItemResult.SaftChild.ElementAt(nIndexChild);
                                                            if (bIsLastResult)
                                                            {
                                                                findedContainer = searchSaftItemResult;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }

                                                if ((nSplit + 1) < strNodeToFind.Length)
                                                {
                                                    strNodeToFind = strNodeToFind.Substring(nSplit + 1);
                                                }
                                                else
                                                {
                                                    strNodeToFind = "";
                                                }
                                            }
                                        } while (!String.IsNullOrEmpty(strNodeToFind));

                                        bool bFoundInContainer = false;
                                        if (findedContainer != null)
                                        {
                                            bool bGenerateError = false;
                                            // When listError already holds the same message the
                                            // search is skipped, so each missing value is reported
                                            // once. Find on this struct list returns a default
                                            // entry with a null description when nothing matches.
                                            if (listError.Count > 0)
                                            {
                                                String strMessageError = saftResul.SaftValue + " doesn't exist in " + itemToWrite.ZALRINEX_DataToCheckMsgName;
                                                bGenerateError = !String.IsNullOrWhiteSpace(listError.Find(v => v.strDescription.Equals(strMessageError)).strDescription);
                                                
                                            }
                                            if (!bGenerateError)
                                            {
                                                for (int nIndexContainerChild = 0; nIndexContainerChild < findedContainer.SaftChild.Count; nIndexContainerChild++)
                                                {
                                                    if (findedContainer.SaftChild.ElementAt(nIndexContainerChild) != null && findedContainer.SaftChild.ElementAt(nIndexContainerChild).SaftChild != null)
                                                    {
                                                        for (int nCheckIndexChild = 0; nCheckIndexChild < findedContainer.SaftChild.ElementAt(nIndexContainerChild).SaftChild.Count; nCheckIndexChild++)
                                                        {
                                                            // In each entry only the first child with the same
                                                            // tag is compared; a match anywhere ends the search.
                                                            if (findedContainer.SaftChild.ElementAt(nIndexContainerChild).SaftChild.ElementAt(nCheckIndexChild).SaftXMLTagName == saftResul.SaftXMLTagName)
                                                            {
                                                                if (findedContainer.SaftChild.ElementAt(nIndexContainerChild).SaftChild.ElementAt(nCheckIndexChild).SaftValue == saftResul.SaftValue)
                                                                {
                                                                    bFoundInContainer = true;
                                                                }
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (bFoundInContainer)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // Nothing is reported when the container itself is
                                                // not found; only a found container without the
                                                // value adds an error.
                                                if (!bFoundInContainer)
                                                {
                                                    ERRORSAFT error;
                                                    error.strXMLNode = strxmlNode;
                                                    error.strDescription = saftResul.SaftValue + " doesn't exist in " + itemToWrite.ZALRINEX_DataToCheckMsgName;
                                                    error.strInfo = xmlNodeInfo;
                                                    listError.Add(error);
                                                }
                                            }
                                        }
                                    }
                                    break;


                                // NBLINE(path[,sub]) counts result lines at path and compares the
                                // count with this node's value. With sub, each sub entry that has
                                // children counts once; without it each container counts once.
                                case ("NBLINE"):
                                    {
                                        SafTItemResult searchSaftItemResult = _saftResultRoot;
                                        SafTItemResult findedContainer = null;
                                        strNodeToFind = strAdditionalInfo;
                                        string strSubNode = "";
                                        // Example: "A.B,C" searches A.B and counts its C entries.
                                        nSplit = strNodeToFind.IndexOf(",");
                                        if (nSplit != -1)
                                        {
                                            strSubNode = strNodeToFind.Substring(nSplit + 1);
                                            strNodeToFind = strNodeToFind.Substring(0, nSplit);
                                        }
                                        SafTItem imTPsearch = _saftItem;
                                        SafTItem saftItemLinkToFind = null;
                                        string strNodeTypeTofind = strNodeToFind;
                                        // The template is walked first to learn whether the item
                                        // at the end of the path is a Loop.
                                        do
                                        {
                                            nSplit = strNodeTypeTofind.IndexOf(".");
                                            bool isLastElement = false;
                                            if (nSplit == -1)
                                            {
                                                nSplit = strNodeTypeTofind.Length;
                                                isLastElement = true;
                                            }
                                            if (nSplit != -1)
                                            {
                                                if (imTPsearch.SafT_Child != null)
                                                {
                                                    for (int nIndexChild = 0; nIndexChild < imTPsearch.SafT_Child.Count; nIndexChild++)
                                                    {
                                                        if (imTPsearch.SafT_Child.ElementAt(nIndexChild).Saft_TagName == strNodeTypeTofind.Substring(0, nSplit))
                                                        {
                                                            imTPsearch = imTPsearch.SafT_Child.ElementAt(nIndexChild);
                                                            if (isLastElement)
                                                            {
                                                                saftItemLinkToFind = imTPsearch;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }

                                                if ((nSplit + 1) < strNodeTypeTofind.Length)
                                                {
                                                    strNodeTypeTofind = strNodeTypeTofind.Substring(nSplit + 1);
                                                }
                                                else
                                                {
                                                    strNodeTypeTofind = "";
                                                }
                                            }
                                        } while (!String.IsNullOrEmpty(strNodeTypeTofind));

                                        if (saftItemLinkToFind != null)
                                        {

                                            int nCountNumberLine = 0;
                                            do
                                            {
                                                nSplit = strNodeToFind.IndexOf(".");
                                                bool isLastElement = false;
                                                if (nSplit == -1)
                                                {
                                                    nSplit = strNodeToFind.Length;
                                                    isLastElement = true;
                                                }
                                                if (nSplit != -1)
                                                {
                                                    if (searchSaftItemResult.SaftChild != null)
                                                    {
                                                        for (int nIndexChild = 0; nIndexChild < searchSaftItemResult.SaftChild.Count; nIndexChild++)
                                                        {
                                                            if (searchSaftItemResult.SaftChild.ElementAt(nIndexChild).SaftXMLTagName == strNodeToFind.Substring(0, nSplit))
                                                            {
                                                                if (isLastElement)
                                                                {
                                                                    if (searchSaftItemResult.SaftChild.ElementAt(nIndexChild).SaftChild != null)
                                                                    {
                                                                        findedContainer = searchSaftItemResult.SaftChild.ElementAt(nIndexChild);
                                                                        if (!String.IsNullOrEmpty(strSubNode))
                                                                        {
                                                                            for (int nIndexNode = 0; nIndexNode < findedContainer.SaftChild.Count; nIndexNode++)
                                                                            {
                                                                                if (findedContainer.SaftChild.ElementAt(nIndexNode).SaftXMLTagName == strSubNode)
                                                                                {
                                                                                    if (findedContainer.SaftChild.ElementAt(nIndexNode).SaftChild != null)
                                                                                    {
                                                                                        nCountNumberLine++;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            nCountNumberLine++;
                                                                        }
                                                                        // For a Loop every sibling with the path's last tag
                                                                        // is counted; otherwise only the first is, and the
                                                                        // walk descends into it.
                                                                        if (saftItemLinkToFind.SafT_StructType != "Loop")
                                                                        {
                                                                            searchSaftItemResult = searchSaftItemResult.SaftChild.ElementAt(nIndexChild);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    searchSaftItemResult = searchSaftItemResult.SaftChild.ElementAt(nIndexChild);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if ((nSplit + 1) < strNodeToFind.Length)
                                                    {
                                                        strNodeToFind = strNodeToFind.Substring(nSplit + 1);
                                                    }
                                                    else
                                                    {
                                                        strNodeToFind = "";
                                                    }
                                                }
                                            } while (!String.IsNullOrEmpty(strNodeToFind));
                                            // An empty value is reported as an error. A value that
                                            // is not an integer ends the check in the empty catch
                                            // without an error entry.
                                            try
                                            {
                                                if (String.IsNullOrEmpty(saftResul.SaftValue))
                                                {
                                                    ERRORSAFT error;
                                                    error.strXMLNode = strxmlNode;
                                                    error.strDescription = "No number of line for " + itemToWrite.ZALRINEX_DataToCheckMsgName;
                                                    error.strInfo = xmlNodeInfo;
                                                    listError.Add(error);
                                                }
                                                else
                                                {
                                                    if (nCountNumberLine != Convert.ToInt32(saftResul.SaftValue))
                                                    {
                                                        ERRORSAFT error;
                                                        error.strXMLNode = strxmlNode;
                                                        error.strDescription = "The number of line for " + saftResul.SaftXMLTagName + " is different than " + itemToWrite.ZALRINEX_DataToCheckMsgName;
                                                        error.strInfo = xmlNodeInfo;
                                                        listError.Add(error);
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    break;


                            }
                        }
                    }
                }



                // An optional node whose subtree has no content is neither written nor descended
                // into.
                if (!saftResul.Mandatory)
                {
                    if (!IsSaftItemResultHasChild(saftResul))
                    {
                        return;
                    }
                }

                bool bWriteElement = false;

                // The element opens only when there is a value or a child list, so a mandatory
                // node with neither writes nothing; attributes are written in their stored order.
                if (saftResul.SaftValue != null || saftResul.SaftChild != null)
                {
                    writer.WriteStartElement(saftResul.SaftXMLTagName);
                    bWriteElement = true;
                    if (saftResul.SaftItemAttributes != null)
                    {
                        for (int nIndex = 0; nIndex < saftResul.SaftItemAttributes.Count; nIndex++)
                        {
                            writer.WriteAttributeString(saftResul.SaftItemAttributes[nIndex].attributeName, saftResul.SaftItemAttributes[nIndex].Attributevalue);
                        }
                    }
                }
                if (saftResul.SaftValue != null)
                {
                    // Only spaces are trimmed from both ends; other whitespace stays.
                    writer.WriteValue(saftResul.SaftValue.TrimEnd(' ').TrimStart(' '));
                }
                if (saftResul.SaftChild != null)
                {
                    for (int nIndexChild = 0; nIndexChild < saftResul.SaftChild.Count; nIndexChild++)
                    {
                        // Children receive this node's path and info as their prefixes.
                        WriteXMLResultAndCheckError(writer, saftResul.SaftChild[nIndexChild], _saftItem, ref listError, ref listMissingElement, strxmlNode, xmlNodeInfo, _saftResultRoot);
                    }
                }
                if (bWriteElement)
                {
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the error file. REFPCN findings go under InvalidRefPCNAccount, with NoREFPCN for
        /// accounts without one and NoValidREFPCN for invalid ones, followed by one Error element
        /// per check error. The REFPCN section is written whenever the list is not null, even when
        /// it has no entries.
        /// </summary>
        private void WriteXMLError(System.Xml.XmlWriter writer, List<ERRORSAFT> listError, List<CObdalinAPI.InvalidREFPCN> listinvalidAccount)
        {
            writer.WriteStartElement("Error");

            #region invalidRefPC
            if (listinvalidAccount != null)
            {
                writer.WriteStartElement("InvalidRefPCNAccount");

                writer.WriteStartElement("NoREFPCN");
                // Each entry with accounts writes an Accounts attribute on the same NoREFPCN
                // element; NoValidREFPCN is filled the same way below.
                for (int nIndexInvalidRef = 0; nIndexInvalidRef < listinvalidAccount.Count; nIndexInvalidRef++)
                {
                    if (!String.IsNullOrEmpty(listinvalidAccount.ElementAt(nIndexInvalidRef).strAccount))
                    {
                        writer.WriteAttributeString("Accounts", listinvalidAccount.ElementAt(nIndexInvalidRef).strAccount);
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("NoValidREFPCN");
                for (int nIndexInvalidRef = 0; nIndexInvalidRef < listinvalidAccount.Count; nIndexInvalidRef++)
                {
                    if (!String.IsNullOrEmpty(listinvalidAccount.ElementAt(nIndexInvalidRef).strREFPCNInvalid))
                    {
                        writer.WriteAttributeString("Accounts", listinvalidAccount.ElementAt(nIndexInvalidRef).strREFPCNInvalid);
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            #endregion
            #region listErrors
            if (listError != null)
            {
                writer.WriteStartElement("Errors");
                for (int nIndexlisterror = 0; nIndexlisterror < listError.Count; nIndexlisterror++)
                {
                    // Each error becomes one element with its dotted node path, message and key
                    // path as attributes.
                    writer.WriteStartElement("Error");
                    writer.WriteAttributeString("XmlNode", listError.ElementAt(nIndexlisterror).strXMLNode);
                    writer.WriteAttributeString("Description", listError.ElementAt(nIndexlisterror).strDescription);
                    writer.WriteAttributeString("Information", listError.ElementAt(nIndexlisterror).strInfo);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the result tree with the same skip, attribute and trimming rules as
        /// WriteXMLResultAndCheckError, but runs no checks and builds no paths.
        /// </summary>
        private void WriteXMLResult(XmlWriter writer, SafTItemResult saftResul)
        {
            if (saftResul.SaftXMLTagName != null && saftResul.SaftXMLTagName != "")
            {
                if (!saftResul.Mandatory)
                {
                    if (!IsSaftItemResultHasChild(saftResul))
                    {
                        return;
                    }
                }

                bool bWriteElement = false;

                if (saftResul.SaftValue != null || saftResul.SaftChild != null)
                {
                    writer.WriteStartElement(saftResul.SaftXMLTagName);
                    bWriteElement = true;
                    if (saftResul.SaftItemAttributes != null)
                    {
                        for (int nIndex = 0; nIndex < saftResul.SaftItemAttributes.Count; nIndex++)
                        {
                            writer.WriteAttributeString(saftResul.SaftItemAttributes[nIndex].attributeName, saftResul.SaftItemAttributes[nIndex].Attributevalue);
                        }
                    }
                }
                if (saftResul.SaftValue != null)
                {
                    writer.WriteValue(saftResul.SaftValue.TrimEnd(' ').TrimStart(' '));
                }
                if (saftResul.SaftChild != null)
                {
                    for (int nIndexChild = 0; nIndexChild < saftResul.SaftChild.Count; nIndexChild++)
                    {
                        WriteXMLResult(writer, saftResul.SaftChild[nIndexChild]);
                    }
                }
                if (bWriteElement)
                {
                    writer.WriteEndElement();
                }
            }


        }
        /// <summary>
        /// Returns true when any leaf below has content. A node with a child list looks only at its
        /// children, so an empty list counts as no content; a leaf counts unless its value is "" or
        /// "N/A".
        /// </summary>
        private bool IsSaftItemResultHasChild(SafTItemResult item)
        {
            bool bTrouve = false;
            if (item.SaftChild != null)
            {
                for (int nIndex = 0; nIndex < item.SaftChild.Count; nIndex++)
                {
                    bTrouve |= IsSaftItemResultHasChild(item.SaftChild[nIndex]);
                }

            }
            else
            {
                bTrouve |= (item.SaftValue != "" && item.SaftValue != "N/A");
            }
            return bTrouve;
        }
        /// <summary>
        /// Maps a SAF-T type name to its csharp entry in the type table, upper-casing the key to
        /// match the stored names. Empty input or an unknown type gives "".
        /// </summary>
        public string GetCSharpFormat(string strSaftFormat)
        {
            if (!String.IsNullOrEmpty(strSaftFormat))
            {
                var result = m_SaftTypes.Find(type => type.SafTTypeName.CompareTo(strSaftFormat.ToUpper()) == 0);
                return (result != null) ? result.csharp : "";
            }
            return "";
        }

        /// <summary>
        /// Shapes a value for its SAF-T type. Empty or null input gives "", and without a format or
        /// for an unknown type the value is returned as it is. The csharp entry picks the rule,
        /// with the type name as fallback.
        /// </summary>
        private string FormatFindedValue(string strValueToFormat, string strFormat)
        {
            string strFindedValue = "";
            if (strValueToFormat != null && strValueToFormat != "")
            {
                strFindedValue = strValueToFormat;

                if (strFormat != null && strFormat != "")
                {
                    var tmpstructsaftType = m_SaftTypes.Find(type => type.SafTTypeName.CompareTo(strFormat.ToUpper()) == 0);
                    if (tmpstructsaftType != null)
                    {
                        SafTType structsaftType = tmpstructsaftType;
                        if (structsaftType != null)
                        {
                            string strSAftFormatInCSharp = structsaftType.csharp;
                            if (strSAftFormatInCSharp == "")
                            {
                                strSAftFormatInCSharp = structsaftType.SafTTypeName;
                            }
                            // "N/A" is first swapped for the type's EmptyValue when the type
                            // defines one.
                            if (strValueToFormat == "N/A")
                            {
                                if (structsaftType.EmptyValue != null)
                                {
                                    strValueToFormat = structsaftType.EmptyValue;
                                }
                            }
                            switch (strSAftFormatInCSharp)
                            {
                                case ("STRING"):
                                    {
                                        // Length "0" means no limit. Example: Length "10" cuts
                                        // "ABCDEFGHIJKL" to "ABCDEFGHIJ"; "N/A" is not cut, and a
                                        // non-numeric Length leaves the value unchanged.
                                        if (structsaftType.Length != "0")
                                        {
                                            try
                                            {
                                                int nSAftLength = Convert.ToInt32(structsaftType.Length);
                                                if (nSAftLength < strValueToFormat.Length)
                                                {
                                                    if (strValueToFormat != "N/A")
                                                    {
                                                        strFindedValue = strValueToFormat.Substring(0, nSAftLength);
                                                    }
                                                }
                                                else
                                                {
                                                    strFindedValue = strValueToFormat;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        else
                                        {
                                            strFindedValue = strValueToFormat;
                                        }
                                    }
                                    break;
                                case ("DATE"):
                                    try
                                    {
                                        if (strValueToFormat != "")
                                        {
                                            // The value is parsed with the thread's culture and
                                            // written as yyyy-MM-dd. When parsing fails it is read
                                            // as yyyyMMdd: "20210315" becomes "2021-03-15".
                                            DateTime datefinded = Convert.ToDateTime(strValueToFormat);
                                            strFindedValue = String.Format("{0:yyyy-MM-dd}", datefinded);
                                        }
                                        else
                                        {
                                            strFindedValue = "";
                                        }
                                    }
                                    catch
                                    {
                                        strFindedValue = strFindedValue.Substring(0, 4) + "-" + strFindedValue.Substring(4, 2) + "-" + strFindedValue.Substring(6);
                                    }
                                    break;
                                case ("DECIMAL"):
                                    {
                                        // Decimals only lose NUL characters; the parse result is
                                        // not used, so numeric and non-numeric text are handled
                                        // alike.
                                        if (strValueToFormat != "N/A")
                                        {

                                            try
                                            {

                                                decimal dTest = Convert.ToDecimal(strValueToFormat);
                                                strFindedValue = strValueToFormat.Replace("\0", "");
                                            }
                                            catch
                                            {
                                                strFindedValue = strValueToFormat.Replace("\0", "");
                                            }
                                        }
                                    }
                                    break;
                                // The part of Length after a comma sets the number of decimals,
                                // which are cut, not rounded. With Length "18,2": "12.3456"
                                // becomes "12.34", "5" becomes "5.00" and "0" becomes "0.00". A
                                // value with fewer decimals, such as "12.3", makes Substring throw
                                // and stays unchanged, and so does a value the parse rejects.
                                case ("NUMBER"):
                                    try
                                    {
                                        if (strValueToFormat != "N/A")
                                        {
                                            decimal dTest = Convert.ToDecimal(strValueToFormat);
                                        }
                                        strFindedValue = strValueToFormat;
                                        string strOptionalNewValue = structsaftType.Length;
                                        if (strOptionalNewValue.IndexOf(",") != -1)
                                        {
                                            strOptionalNewValue = strOptionalNewValue.Substring(strOptionalNewValue.IndexOf(",") + 1);
                                            int nOptionalNewValue = Convert.ToInt32(strOptionalNewValue);


                                            if (strFindedValue != "0")
                                            {
                                                int nPositionOfValue = strValueToFormat.LastIndexOf(".");
                                                if (nPositionOfValue != -1)
                                                {
                                                    strFindedValue = strValueToFormat.Substring(0, nPositionOfValue + nOptionalNewValue + 1);
                                                }
                                                else
                                                {
                                                    strFindedValue = strValueToFormat + ".";
                                                    for (int i = 0; i < nOptionalNewValue; i++)
                                                    {
                                                        strFindedValue += "0";
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (nOptionalNewValue > 0)
                                                {
                                                    strFindedValue += ".";
                                                    for (int i = 0; i < nOptionalNewValue; i++)
                                                    {
                                                        strFindedValue += "0";
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    break;
                                // Parsed as a 64-bit integer with the sign dropped: "-42" becomes
                                // "42". A value that is not an integer stays unchanged.
                                case ("NONNEGATIVEINTEGER"):
                                    try
                                    {
                                        Int64 nNegativetest = Convert.ToInt64(strValueToFormat);
                                        strFindedValue = (Math.Abs(nNegativetest)).ToString();
                                    }
                                    catch
                                    {

                                    }

                                    break;

                                default:
                                    strFindedValue = strValueToFormat;
                                    break;
                            }
                        }
                    }
                }
            }
            return strFindedValue;
        }

        /// <summary>
        /// Fills bracket tokens in a template expression. Keyword tokens take values from the API's
        /// current book year and the range bounds. Other tokens with a dot or "-&gt;" read a field
        /// from the current row, but only when getFieldValueInTable is true. A token whose value
        /// comes out empty or null stays in the text, and strCondition is used only by those field
        /// reads.
        /// </summary>
        public string ConvertWhere(string strWhere, string strCondition, CONVERTTYPE convertType, bool getFieldValueInTable= true)
        {
            string strConvertWhere = strWhere;
            if (strWhere != null && strWhere != "")
            {
                // Text that still holds &gt; or &lt; after XML parsing gets the plain operators.
                strConvertWhere = strConvertWhere.Replace("&gt;", ">");
                strConvertWhere = strConvertWhere.Replace("&lt;", "<");

                List<string> charToFind = new List<string>();
                charToFind.Add("[");

                string strSecondChar = "";
                // Only WHERE output is quoted: with WHERE, [STARTBOOKYEAR] for 2021 becomes
                // '2021', with the other types just 2021.
                if (convertType == CONVERTTYPE.WHERE)
                {
                    strSecondChar = "'";
                }

                for (int nIndexCharToFind = 0; nIndexCharToFind < charToFind.Count(); nIndexCharToFind++)
                {
                    int nStartIndex = strConvertWhere.IndexOf(charToFind[nIndexCharToFind]);
                    int nEndIndex = -1;
                    string strValue = "";
                    while (nStartIndex != -1)
                    {
                        nEndIndex = strConvertWhere.IndexOf(']', nStartIndex);
                        if (nEndIndex != -1)
                        {
                            string strBetweenChar = strConvertWhere.Substring(nStartIndex + 1, nEndIndex - nStartIndex - 1);
                            strValue = "";

                            switch (strBetweenChar.ToUpper())
                            {

                                // CURRENTBOOKYEAR is the book year's position number from the API,
                                // not its label.
                                case ("CURRENTBOOKYEAR"):
                                    short nBookyear = m_WBCAPI.getCurrentBookYearAsNumber();

                                    strValue = nBookyear.ToString();
                                    break;

                                case ("OPENING"):
                                    // OPENING limits the query to the current book year and adds
                                    // DBKCODE ='REOPEN', unless the current number equals
                                    // getBookYearCount() and there is more than one book year.
                                    // Example: with 3 book years, number 2 gets the REOPEN clause
                                    // and number 3 does not; with a single book year the clause is
                                    // always added.
                                    if (m_WBCAPI.getBookYearCount() == 1 || m_WBCAPI.getCurrentBookYearAsNumber() != m_WBCAPI.getBookYearCount())
                                    {
                                        strValue = "BOOKYEAR = " + strSecondChar + m_WBCAPI.getBookYear() + strSecondChar + " And DBKCODE ='REOPEN'";
                                    }
                                    else
                                    {
                                        strValue = "BOOKYEAR = " + strSecondChar + m_WBCAPI.getBookYear() + strSecondChar;
                                    }
                                    break;

                                case ("CLOSING"):
                                    strValue = "BOOKYEAR = " + strSecondChar + m_WBCAPI.getBookYear() + strSecondChar;
                                    break;

                                case ("ENDBOOKYEAR"):
                                    strValue = strSecondChar + m_WBCAPI.ENDBOOKYEAR + strSecondChar;
                                    break;


                                case ("STARTBOOKYEAR"):
                                    strValue = strSecondChar + m_WBCAPI.STARTBOOKYEAR + strSecondChar;
                                    break;
                                case ("STARTPERIOD"):
                                    // The chosen start period applies only in the first book year
                                    // of the range; other years start at "00". ENDPERIOD likewise
                                    // falls back to "99" outside the last year.
                                    if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                    {
                                        strValue = strSecondChar + m_WBCAPI.STARTPERIOD + strSecondChar;
                                    }
                                    else
                                    {
                                        strValue = strSecondChar + "00" + strSecondChar;
                                    }
                                    break;

                                case ("ENDPERIOD"):
                                    if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                    {
                                        strValue = strSecondChar + m_WBCAPI.ENDPERIOD + strSecondChar;
                                    }
                                    else
                                    {
                                        strValue = strSecondChar + "99" + strSecondChar;
                                    }
                                    break;

                                case ("BEFORESTARTPERIOD"):
                                    // The period before the start, in two digits: "05" gives "04",
                                    // "01" gives "00", and "00" stays "00". A non-numeric period
                                    // leaves the token in place.
                                    if (m_WBCAPI.STARTPERIOD == "00")
                                    {
                                        strValue = strSecondChar + "00" + strSecondChar;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            int nBefore = Convert.ToInt32(m_WBCAPI.STARTPERIOD) - 1;
                                            strValue = nBefore.ToString();
                                            if (strValue.Length == 1)
                                            {
                                                strValue = "0" + strValue;
                                            }
                                            strValue = strSecondChar + strValue + strSecondChar;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    break;

                                case ("LASTREOPENBOOKYEAR"):
                                    // If getSigIndiceOfBookYear returns "1" for the last book
                                    // year, that year is used; otherwise the number before it, so
                                    // "2021" gives "2020".
                                    if (m_WBCAPI.getSigIndiceOfBookYear(m_WBCAPI.ENDBOOKYEAR) == "1")
                                    {
                                        strValue = strSecondChar + m_WBCAPI.ENDBOOKYEAR + strSecondChar;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            strValue = strSecondChar + (Convert.ToInt32(m_WBCAPI.ENDBOOKYEAR) - 1).ToString() + strSecondChar;
                                        }
                                        catch
                                        {

                                        }

                                    }
                                    break;


                                case ("SELECTEDPERIOD"):
                                    switch (convertType)
                                    {
                                        case (CONVERTTYPE.WHERE):


                                            // WHERE form. In a single book year, start "00" and
                                            // end "12" give "BOOKYEAR = '2021' AND PERIOD >= '01'
                                            // AND PERIOD <= '12'", since "00" is read as "01".
                                            // Across years, the first year gets only the lower
                                            // period bound, the last only the upper, and middle
                                            // years the whole year.
                                            if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.ENDBOOKYEAR)
                                            {
                                                strValue = "BOOKYEAR = " + strSecondChar + m_WBCAPI.ENDBOOKYEAR + strSecondChar + " AND PERIOD >= " + strSecondChar + ((m_WBCAPI.STARTPERIOD == "00") ? "01" : m_WBCAPI.STARTPERIOD) + strSecondChar + " AND PERIOD <= " + strSecondChar + m_WBCAPI.ENDPERIOD + strSecondChar;
                                            }
                                            else
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    strValue = "(BOOKYEAR = " + strSecondChar + m_WBCAPI.STARTBOOKYEAR + strSecondChar + " and PERIOD >= " + strSecondChar + ((m_WBCAPI.STARTPERIOD == "00") ? "01" : m_WBCAPI.STARTPERIOD) + strSecondChar + ")";
                                                }
                                                else
                                                {
                                                    if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                                    {
                                                        strValue = "(BOOKYEAR = " + strSecondChar + m_WBCAPI.ENDBOOKYEAR + strSecondChar + " And Period <= " + strSecondChar + m_WBCAPI.ENDPERIOD + strSecondChar + ")";
                                                    }
                                                    else
                                                    {
                                                        strValue = "BOOKYEAR = " + strSecondChar + m_WBCAPI.getBookYear() + strSecondChar;
                                                    }
                                                }

                                            }
                                            break;



                                        // The INDEXFROM key is the book year plus a two-digit
                                        // period. With getBookYear() giving "2021" and start
                                        // period "3" it is "202103"; other years give "202100".
                                        // INDEXTO does the same with the end period or "99". INDEX
                                        // and FIELD leave [SELECTEDPERIOD] in place.
                                        case (CONVERTTYPE.INDEXFROM):
                                            if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                            {
                                                strValue = m_WBCAPI.STARTPERIOD;
                                                if (strValue.Length == 1)
                                                {
                                                    strValue = "0" + strValue;
                                                }
                                                strValue = m_WBCAPI.getBookYear() + strValue;
                                            }
                                            else
                                            {
                                                strValue = m_WBCAPI.getBookYear() + "00";
                                            }
                                            break;

                                        case (CONVERTTYPE.INDEXTO):
                                            if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                            {
                                                strValue = m_WBCAPI.ENDPERIOD;
                                                if (strValue.Length == 1)
                                                {
                                                    strValue = "0" + strValue;
                                                }
                                                strValue = m_WBCAPI.getBookYear() + strValue;
                                            }
                                            else
                                            {
                                                strValue = m_WBCAPI.getBookYear() + "99";
                                            }
                                            break;

                                    }

                                    break;

                                case ("BOOKYEARNUM"):
                                    strValue = m_WBCAPI.getSigIndiceOfCurrentYear();
                                    break;

                                default:
                                    // Generic tokens. [TABLE.FIELD] reads from that table and
                                    // [X->Y] reads with an empty table name. An optional ":n" pads
                                    // a non-WHERE value with trailing spaces to n characters and
                                    // ":Rn" with leading ones: "[ACC.CODE:R6]" holding "401" gives
                                    // "   401".
                                    int nIndex = strBetweenChar.IndexOf('.');
                                    if (getFieldValueInTable)
                                    {

                                        if (nIndex != -1)
                                        {
                                            bool bPrefix = false;
                                            int nSpacePadding = strBetweenChar.IndexOf(':');
                                            int nSpacePaddingValue = -1;
                                            if (nSpacePadding != -1)
                                            {
                                                try
                                                {
                                                    // A suffix that does not parse keeps
                                                    // nSpacePaddingValue at -1, so the value is not
                                                    // padded, but the suffix is still cut off the name.
                                                    bPrefix = (strBetweenChar[nSpacePadding + 1] == 'R');
                                                    nSpacePaddingValue = Convert.ToInt32(strBetweenChar.Substring(nSpacePadding + 1 + ((bPrefix) ? 1 : 0)));
                                                }
                                                catch
                                                {

                                                }
                                                strBetweenChar = strBetweenChar.Substring(0, nSpacePadding);
                                            }

                                            // The name is split at its first dot into table and
                                            // field.
                                            string strTable = strBetweenChar.Substring(0, nIndex);
                                            string strField = strBetweenChar.Substring(nIndex + 1);



                                            // Fields starting with AMOUNT are parsed as decimals
                                            // and written in the en-CA culture, without quotes
                                            // even in WHERE; a value that does not parse is kept
                                            // as it was read.
                                            if (strField.ToUpper().IndexOf("AMOUNT") == 0)
                                            {
                                                strValue = m_WBCAPI.GetFieldValueInTable(strTable, strField, strCondition);
                                                try
                                                {

                                                    strValue = Convert.ToDecimal(strValue).ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            else
                                            {
                                                if (convertType == CONVERTTYPE.WHERE)
                                                {
                                                    strValue = strSecondChar + m_WBCAPI.GetFieldValueInTable(strTable, strField, strCondition) + strSecondChar;
                                                }
                                                else
                                                {
                                                    strValue = m_WBCAPI.GetFieldValueInTable(strTable, strField, strCondition);

                                                    if (strValue != null && nSpacePaddingValue != -1)
                                                    {
                                                        int nDiff = (nSpacePaddingValue) - strValue.Length;
                                                        for (int nIndexDiff = 0; nIndexDiff < nDiff; nIndexDiff++)
                                                        {
                                                            if (bPrefix)
                                                            {
                                                                strValue = strValue.Insert(0, " ");
                                                            }
                                                            else
                                                            {
                                                                strValue += " ";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a dot, the token counts only when a '-' is
                                            // directly followed by '>'.
                                            nIndex = strBetweenChar.IndexOf('-');
                                            if (nIndex != -1 && (nIndex + 1 < strBetweenChar.Length) && strBetweenChar.Substring(nIndex + 1, 1) == ">")
                                            {
                                                bool bPrefix = false;
                                                int nSpacePadding = strBetweenChar.IndexOf(':');
                                                int nSpacePaddingValue = -1;
                                                if (nSpacePadding != -1)
                                                {
                                                    try
                                                    {
                                                        bPrefix = (strBetweenChar[nSpacePadding + 1] == 'R');
                                                        nSpacePaddingValue = Convert.ToInt32(strBetweenChar.Substring(nSpacePadding + 1 + ((bPrefix) ? 1 : 0)));
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    strBetweenChar = strBetweenChar.Substring(0, nSpacePadding);
                                                }

                                                if (convertType == CONVERTTYPE.WHERE)
                                                {
                                                    strValue = strSecondChar + m_WBCAPI.GetFieldValueInTable("", strBetweenChar, strCondition) + strSecondChar;
                                                }
                                                else
                                                {
                                                    strValue = m_WBCAPI.GetFieldValueInTable("", strBetweenChar, strCondition);
                                                    if (strValue != null && nSpacePaddingValue != -1)
                                                    {
                                                        int nDiff = (nSpacePaddingValue) - strValue.Length;
                                                        for (int nIndexDiff = 0; nIndexDiff < nDiff; nIndexDiff++)
                                                        {
                                                            if (bPrefix)
                                                            {
                                                                strValue = strValue.Insert(0, " ");
                                                            }
                                                            else
                                                            {
                                                                strValue += " ";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }

                            if (strValue != null && strValue != "")
                            {
                                // Every occurrence of the exact token text, padding suffix
                                // included, is replaced; an empty value leaves the token
                                // untouched.
                                strConvertWhere = strConvertWhere.Replace(strConvertWhere.Substring(nStartIndex, nEndIndex - nStartIndex + 1), strValue);
                            }
                        }
                        // Searching resumes one past the token's start, so the inserted value is
                        // scanned as well.
                        nStartIndex = strConvertWhere.IndexOf(charToFind[nIndexCharToFind], nStartIndex + 1);
                    }
                }
            }
            return strConvertWhere;
        }
        /// <summary>
        /// Returns the first child whose tag matches, ignoring case, or null. SaftChild must not be
        /// null; the caller uses it only after the list has been created.
        /// </summary>
        private SafTItemResult findSaftchild(SafTItemResult saftResultParent, string strSaftTagXML)
        {
            return saftResultParent.SaftChild.Find(itemresult => itemresult.SaftXMLTagName != null && itemresult.SaftXMLTagName.ToUpper().CompareTo(strSaftTagXML.ToUpper()) == 0);
        }
        /// <summary>
        /// Builds the result for one template item into SaftResult and, for Loop rows and per-field
        /// Table entries, into saftResultParent. Items with children run their query, walk its rows
        /// and recurse into each child per row; leaf items compute one value. The three ref
        /// counters let an EACH SAME child keep walking its parent's query: row index reached, row
        /// count and record position. Returns false when a Struct condition fails, when the SQL
        /// path returns nothing, or when an EACH SAME group ends, and the caller then does not add
        /// the result.
        /// </summary>
        private bool CreateSaftResultStruct(SafTItem itemSaft, SafTItem itemParent, SafTItemResult SaftResult, ref int nParentSavedIndexDone, ref int nParentSaveIndexToDo, ref int nParentDBIndex, SafTItemResult saftResultParent = null, int fieldindex = -1, bool isSqlFolder = false)
        {
            // A null item or a stop request returns true and adds nothing.
            if (itemSaft != null && !STOPTHREAD)
            {
                if (itemSaft.SafT_Child != null)
                {
                    DateTime dtDebutWrite = DateTime.Now;

                    int nInitCurrentTableIndex = 1;
                    int nCurrentSaftLoop = 1;
                    string strCurrentLoopTable = "";
                    bool bTableToExecute = false;
                    bool bDoLoop = true;
                    int nCurrentIndexLoop = -1;
                    int nCurrentIndexTable = -1;
                    string strLastSameFieldValue = "";
                    bool bIsLoop = false;
                    // SQL folders build these six sections with one call to sqlSafT.getTableData,
                    // whose rows are appended to the parent result instead of walking the
                    // template.
                    if (isSqlFolder && (itemSaft.Saft_TagName.Equals("GeneralLedgerAccounts", StringComparison.InvariantCultureIgnoreCase) == true ||
                        itemSaft.Saft_TagName.Equals("Customers", StringComparison.InvariantCultureIgnoreCase) == true ||
                        itemSaft.Saft_TagName.Equals("Suppliers", StringComparison.InvariantCultureIgnoreCase) == true ||
                        itemSaft.Saft_TagName.Equals("TaxTable", StringComparison.InvariantCultureIgnoreCase) == true ||
                        itemSaft.Saft_TagName.Equals("AnalysisTypeTable", StringComparison.InvariantCultureIgnoreCase) == true ||
                        itemSaft.Saft_TagName.Equals("GeneralLedgerEntries", StringComparison.InvariantCultureIgnoreCase) == true))
                    {
                        if (m_ParentForm != null)
                        {
                            Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Exporting : " + itemSaft.Saft_TagName);
                        }

                        List<SafTItemResult> oLSaftItemResult = m_WBCAPI.sqlSafT.getTableData(itemSaft);
                        if (oLSaftItemResult != null)
                        {
                            if (saftResultParent.SaftChild == null)
                            {
                                saftResultParent.SaftChild = oLSaftItemResult;
                            }
                            else
                            {
                                saftResultParent.SaftChild.AddRange(oLSaftItemResult);
                            }
                            return true;
                        }
                        return false;
                    }

                    // 0 outside the first book year of the range, -1 inside it. A Loop item with
                    // SafT_UniqueKey then searches the parent's earlier results from this index to
                    // merge rows across book years.
                    int startChildBookyear = (m_WBCAPI.getBookYear() != m_WBCAPI.STARTBOOKYEAR.ToString()) ? 0 : -1;



                    #region to write
                    if (itemSaft.SafT_StructType != null)
                    {
                        switch (itemSaft.SafT_StructType.ToUpper())
                        {
                            case ("TABLE"):

                                if (itemSaft.ZALRINEX_Table != null)
                                {
                                    // AddQuery's return bounds the row loop below, so a query that
                                    // returns 0 produces no output for this item. The query is
                                    // named tag_table, the name later used to activate and close
                                    // it.
                                    nInitCurrentTableIndex = m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table, ConvertWhere(itemSaft.ZALRINEX_Index, null, CONVERTTYPE.INDEX),
                                                                                                ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE),
                                                                                                0,
                                                                                                ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM),
                                                                                                ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO));

                                    strCurrentLoopTable = itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table;
                                }
                                // An EACH SAME item uses its parent's row count instead of its
                                // own.
                                if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH SAME") == 0)
                                {
                                    nInitCurrentTableIndex = nParentSaveIndexToDo;
                                }
                                // GetRecNo records the current row, so the cursor can be put back
                                // after the children have moved it.
                                nCurrentIndexTable = m_WBCAPI.GetRecNo("");
                                bTableToExecute = true;
                                break;
                            case ("LOOP"):
                                bIsLoop = true;
                                if (itemSaft.ZALRINEX_Table != null)
                                {
                                    // Loop queries pass ZALRINEX_Index unconverted, unlike Table
                                    // queries.
                                    nCurrentSaftLoop = m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Index, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), 0, ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM), ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO));
                                    strCurrentLoopTable = itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table;
                                }
                                if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH SAME") == 0)
                                {
                                    nCurrentSaftLoop = nParentSaveIndexToDo;
                                }
                                nCurrentIndexLoop = m_WBCAPI.GetRecNo("");
                                bTableToExecute = true;
                                break;
                            case ("STRUCT"):
                                if (itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "")
                                {
                                    // A Struct whose condition fails is dropped; returning false
                                    // keeps the caller from adding it.
                                    if (!m_WBCAPI.isValidCondition("", itemSaft.ZALRINEX_Conditions))
                                    {
                                        return false;
                                    }
                                }
                                break;
                        }
                    }

                    #endregion
                    // With either count at 0 all rows are skipped; only the query close and the
                    // timing log run.
                    if (nInitCurrentTableIndex != 0 && nCurrentSaftLoop != 0)
                    {
                        // Loop rows resume at the parent's saved index when the caller passes a
                        // real counter, which only the EACH SAME calls do; otherwise they start at
                        // 0.
                        int nRecSAFT = (bIsLoop) ? ((nParentSavedIndexDone == -1) ? 0 : nParentSavedIndexDone) : 0;

                        for (; nRecSAFT < nCurrentSaftLoop && !STOPTHREAD; ++nRecSAFT)
                        {
                            bool bFoundSAFTResult = false;
                            if (nCurrentSaftLoop > 1 && bTableToExecute)
                            {
                                if (m_ParentForm != null)
                                {
                                    // Progress is shown only for queries with more than one row.
                                    Form1.SetProgress(m_ParentForm.ProgressBar, new int[] { nCurrentSaftLoop, 0, nRecSAFT });
                                }
                                if (m_ParentForm != null)
                                {
                                    Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Exporting : " + itemSaft.Saft_TagName);
                                }
                            }

                            // bDoLoop turns false when SaftResult arrives without a tag, that is,
                            // freshly created; the unique-key merge in the child loop then stays
                            // off for this call.
                            if (SaftResult == null)
                            {
                                SaftResult = new SafTItemResult();
                            }
                            else if (SaftResult.SaftXMLTagName == null)
                            {
                                bDoLoop = false;
                            }
                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                            SaftResult.SaftItemAttributes = null;
                            if (itemSaft.SaftItemAttributes != null)
                            {
                                SaftResult.CopyItemAttributes(itemSaft.SaftItemAttributes);
                            }
                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                            int nStartChildIndex = -1;

                            // This compares the literal "Loop", so the template has to use that
                            // spelling for the Loop handling below.
                            if (itemSaft.SafT_StructType == "Loop")
                            {
                                if (itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "")
                                {
                                    // When the parent names a table, a row that fails the Loop
                                    // condition is skipped: the parent's query is activated, moved
                                    // one row on from the current position, and the position left
                                    // is reported through nParentDBIndex.
                                    if (!m_WBCAPI.isValidCondition("", ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE)))
                                    {
                                        if (itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != "" && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                        {
                                            m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                            m_WBCAPI.MoveAbsolutePos(nCurrentIndexLoop);
                                            m_WBCAPI.MoveNext();
                                            nParentDBIndex = nCurrentIndexLoop;
                                            nCurrentIndexLoop = m_WBCAPI.GetRecNo("");
                                            continue;
                                        }
                                    }
                                }
                                // Outside the first book year, a row whose unique key matches a
                                // result already under the parent reuses that result, so later
                                // years add to the same entry. The next search starts after the
                                // match: a key found at parent child 4 makes the next row search
                                // from 5.
                                if (startChildBookyear != -1 && saftResultParent != null && saftResultParent.SaftChild != null && itemSaft.SafT_UniqueKey != null && itemSaft.SafT_UniqueKey != "")
                                {
                                    string strValToFind = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, itemSaft.SafT_UniqueKey);
                                    // The key is read from this item's table; the template child
                                    // whose upper-cased ZALRINEX_Field equals SafT_UniqueKey names
                                    // the tag to compare, so the key has to be written in upper
                                    // case to match.
                                    SafTItem saftTosearch = itemSaft.SafT_Child.Find(itemtocheck => itemtocheck != null && itemtocheck.ZALRINEX_Field != null && itemtocheck.ZALRINEX_Field.ToUpper().CompareTo(itemSaft.SafT_UniqueKey) == 0);
                                    if (strValToFind != null && strValToFind != "" && saftTosearch != null)
                                    {
                                        for (int nIndexParentChild = startChildBookyear; nIndexParentChild < saftResultParent.SaftChild.Count && !STOPTHREAD; nIndexParentChild++)
                                        {
                                            if (saftResultParent.SaftChild[nIndexParentChild].SaftChild != null)
                                            {
                                                SafTItemResult foundResult = saftResultParent.SaftChild[nIndexParentChild].SaftChild.Find(itemtocheck => itemtocheck != null && itemtocheck.SaftXMLTagName != null && itemtocheck.SaftValue != null && itemtocheck.SaftXMLTagName.CompareTo(saftTosearch.Saft_TagName) == 0 && itemtocheck.SaftValue.CompareTo(strValToFind) == 0);
                                                if (foundResult != null)
                                                {
                                                    SaftResult = saftResultParent.SaftChild[nIndexParentChild];
                                                    startChildBookyear = nIndexParentChild + 1;
                                                    bFoundSAFTResult = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bFoundSAFTResult)
                                        {
                                            SaftResult = new SafTItemResult();
                                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a unique-key merge each Loop row gets a new result,
                                    // which is added to the parent after the row is done.
                                    SaftResult = new SafTItemResult();
                                    SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                                    SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                                }
                            }

                            // For a Table item the rows resume at the parent's saved index when an
                            // EACH SAME caller passes one. For a Loop item nInitCurrentTableIndex
                            // stays 1, so this inner loop runs once per Loop row.
                            for (int nRecTable = (!bIsLoop) ? ((nParentSavedIndexDone == -1) ? 0 : nParentSavedIndexDone) : 0; nRecTable < nInitCurrentTableIndex && !STOPTHREAD; nRecTable++)
                            {
                                int nFieldCount = 1;
                                if (nInitCurrentTableIndex != 1 && bTableToExecute)
                                {
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetProgress(m_ParentForm.ProgressBar, new int[] { nInitCurrentTableIndex, 0, nRecTable });
                                    }
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Exporting : " + itemSaft.Saft_TagName);
                                    }
                                }

                                if (itemSaft.SafT_StructType != null)
                                {
                                    if (itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                    {
                                        // A Table without Where filters its rows by Conditions one
                                        // at a time; a failing row moves the cursor one on and is
                                        // skipped.
                                        if (itemSaft.ZALRINEX_Where == null && itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "")
                                        {
                                            if (!m_WBCAPI.isValidCondition("", ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE)))
                                            {
                                                m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                                m_WBCAPI.MoveAbsolutePos(nCurrentIndexTable);
                                                m_WBCAPI.MoveNext();
                                                nCurrentIndexTable = m_WBCAPI.GetRecNo("");
                                                continue;
                                            }
                                        }
                                    }

                                    // Loop clauses are split on " OR " and " AND ". A plain EACH
                                    // clause, once keywords, the first bracket token and
                                    // parentheses are stripped, names a field family whose size
                                    // sets nFieldCount. An EACH SAME clause joins the values of
                                    // its "+"-separated fields from the current row to mark a
                                    // group.
                                    if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0)
                                    {
                                        string[] findElementSeparator = { " OR ", " AND " };
                                        string[] loopElement = itemSaft.ZALRINEX_Loop.ToUpper().Split(findElementSeparator, StringSplitOptions.RemoveEmptyEntries);
                                        for (int nIndexData = 0; nIndexData < loopElement.Length; nIndexData++)
                                        {
                                            string strLoopString = loopElement[nIndexData].ToUpper().Replace("EACH ", "");
                                            bool bcheckValueForSameTable = strLoopString.ToUpper().IndexOf("SAME") != -1;
                                            strLoopString = strLoopString.ToUpper().Replace("SAME", "");
                                            strLoopString = strLoopString.ToUpper().Replace("NOT ", "");
                                            strLoopString = strLoopString.ToUpper().Replace("EMPTY ", "");
                                            strLoopString = strLoopString.Replace("(", "");
                                            strLoopString = strLoopString.Replace(")", "");
                                            if (!bcheckValueForSameTable)
                                            {
                                                if (itemSaft.ZALRINEX_Table != null)
                                                {
                                                    int nStart = strLoopString.IndexOf("[");
                                                    if (nStart != -1)
                                                    {
                                                        int nEnd = strLoopString.IndexOf("]", nStart + 1);
                                                        if (nEnd != -1)
                                                        {
                                                            strLoopString = strLoopString.Replace(strLoopString.Substring(nStart, nEnd - nStart + 1), "");
                                                        }
                                                    }

                                                    if (strLoopString != "")
                                                    {
                                                        // Example: "EACH F[INDICE]" is reduced to "F", and
                                                        // nFieldCount becomes the count
                                                        // GetNumberOfFieldInTable reports for F in the
                                                        // table.
                                                        nFieldCount = m_WBCAPI.GetNumberOfFieldInTable(strLoopString.Trim(), itemSaft.ZALRINEX_Table);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                string strValueOfSameField = "";
                                                findElementSeparator = new string[] { "+" };
                                                string[] findseparator = strLoopString.Split(findElementSeparator, StringSplitOptions.RemoveEmptyEntries);
                                                for (int nSplitSameIndex = 0; nSplitSameIndex < findseparator.Length; nSplitSameIndex++)
                                                {
                                                    strValueOfSameField += m_WBCAPI.GetFieldValueInTable("", findseparator[nSplitSameIndex]);
                                                }
                                                // The first row sets the group value. When a later
                                                // row differs, nRecSAFT - 1 is stored in the
                                                // parent's counter (if tracked) and false is
                                                // returned, so the parent continues from there.
                                                if (strLastSameFieldValue != "" && strValueOfSameField.CompareTo(strLastSameFieldValue) != 0)
                                                {
                                                    if (nParentSavedIndexDone != -1)
                                                    {
                                                        nParentSavedIndexDone = nRecSAFT - 1;
                                                    }
                                                    return false;
                                                }
                                                else
                                                {
                                                    strLastSameFieldValue = strValueOfSameField;
                                                }
                                            }
                                        }
                                    }
                                }

                                // One pass per field index; without an EACH loop nFieldCount is 1.
                                for (int nIndexField = 0; nIndexField < nFieldCount && !STOPTHREAD; nIndexField++)
                                {
                                    // "Table" is compared case-sensitively here.
                                    if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType == "Table")
                                    {
                                        if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0)
                                        {
                                            string[] findElementSeparator = { " OR ", " AND " };
                                            string[] loopElement = itemSaft.ZALRINEX_Loop.ToUpper().Split(findElementSeparator, StringSplitOptions.RemoveEmptyEntries);
                                            bool bLoopOkay = true;
                                            for (int nIndexData = 0; nIndexData < loopElement.Length; nIndexData++)
                                            {
                                                string strLoopString = loopElement[nIndexData].ToUpper();
                                                if (strLoopString.IndexOf("EACH SAME") == -1)
                                                {
                                                    strLoopString = strLoopString.Replace("EACH", "");
                                                    if (strLoopString != null && strLoopString != "")
                                                    {
                                                        // Each non-SAME clause gets its tokens filled and
                                                        // [INDICE] set to this field index; if
                                                        // isValidCondition rejects any clause, this field
                                                        // index is skipped.
                                                        strLoopString = ConvertWhere(strLoopString, "", CONVERTTYPE.WHERE);
                                                        strLoopString = ReplaceStringByIndice(strLoopString, nIndexField, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                                        if (!m_WBCAPI.isValidCondition(itemSaft.ZALRINEX_Table, strLoopString, nIndexField))
                                                        {
                                                            bLoopOkay = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (!bLoopOkay)
                                            {
                                                continue;
                                            }
                                            // Each accepted field index adds its own result under
                                            // the parent, which becomes the target for this pass's
                                            // children.
                                            if (saftResultParent != null)
                                            {
                                                if (saftResultParent.SaftChild == null)
                                                {
                                                    saftResultParent.SaftChild = new List<SafTItemResult>();
                                                }
                                                saftResultParent.SaftChild.Add(new SafTItemResult());
                                                SaftResult = saftResultParent.SaftChild[saftResultParent.SaftChild.Count - 1];
                                                SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                                                SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                                            }
                                        }
                                    }

                                    for (int nChildIndex = 0; nChildIndex < itemSaft.SafT_Child.Count && !STOPTHREAD; nChildIndex++)
                                    {
                                        SafTItemResult saftItemResul = null;
                                        // Children are cloned for each pass, so the index rewrites
                                        // below leave the shared template unchanged.
                                        SafTItem saftitemToUSe = (SafTItem)itemSaft.SafT_Child[nChildIndex].Clone();

                                        bool bSameIndex = false;

                                        if (saftitemToUSe.ZALRINEX_Where != null && saftitemToUSe.ZALRINEX_Where != "")
                                        {
                                            // When the range spans book years, [OPENING] children
                                            // are built only in the first year and [CLOSING] ones
                                            // only in the last; a skipped child first restores
                                            // this item's cursor.
                                            if (saftitemToUSe.ZALRINEX_Where.ToUpper().IndexOf("[OPENING]") != -1)
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR != m_WBCAPI.ENDBOOKYEAR)
                                                {
                                                    if (m_WBCAPI.STARTBOOKYEAR != m_WBCAPI.getBookYear())
                                                    {
                                                        if (strCurrentLoopTable != "")
                                                        {
                                                            m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                                            m_WBCAPI.MoveAbsolutePos((nCurrentIndexLoop != -1) ? nCurrentIndexLoop : nCurrentIndexTable);
                                                        }
                                                        continue;
                                                    }
                                                }
                                            }
                                            else if (saftitemToUSe.ZALRINEX_Where.ToUpper().IndexOf("[CLOSING]") != -1)
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR != m_WBCAPI.ENDBOOKYEAR)
                                                {
                                                    if (m_WBCAPI.ENDBOOKYEAR != m_WBCAPI.getBookYear())
                                                    {
                                                        if (strCurrentLoopTable != "")
                                                        {
                                                            m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                                            m_WBCAPI.MoveAbsolutePos((nCurrentIndexLoop != -1) ? nCurrentIndexLoop : nCurrentIndexTable);
                                                        }
                                                        continue;
                                                    }
                                                }
                                            }
                                        }

                                        // Picks the child's result node. A new node is used when
                                        // this result has no children yet, in the first book year,
                                        // or when the child has a unique key, which also starts
                                        // the merge search at 0. Otherwise a non-Loop, non-Table
                                        // child reuses the existing node with its tag, so later
                                        // years update it, and bSameIndex marks it as already
                                        // attached.
                                        if (SaftResult.SaftChild == null)
                                        {

                                            SaftResult.SaftChild = new List<SafTItemResult>();
                                            saftItemResul = new SafTItemResult();
                                        }
                                        else if (m_WBCAPI.getBookYear() == m_WBCAPI.STARTBOOKYEAR.ToString())
                                        {
                                            saftItemResul = new SafTItemResult();
                                        }
                                        else if (itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != null && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != "")
                                        {
                                            saftItemResul = new SafTItemResult();
                                            nStartChildIndex = 0;
                                        }
                                        else
                                        {
                                            if (saftitemToUSe.SafT_StructType != null && saftitemToUSe.SafT_StructType.ToUpper() != "LOOP" && saftitemToUSe.SafT_StructType.ToUpper() != "TABLE")
                                            {
                                                saftItemResul = findSaftchild(SaftResult, saftitemToUSe.Saft_TagName);
                                            }

                                            if (saftItemResul == null)
                                            {
                                                saftItemResul = new SafTItemResult();
                                            }
                                            else
                                            {
                                                bSameIndex = true;
                                            }
                                        }

                                        if (saftitemToUSe.ZALRINEX_Where != null && saftitemToUSe.ZALRINEX_Where != "")
                                        {
                                            // Index tokens in the child's Where take this field
                                            // index.
                                            saftitemToUSe.ZALRINEX_Where = ReplaceStringByIndice(saftitemToUSe.ZALRINEX_Where, nIndexField, ZALRINEX_WHERE_FIELD_CONDITION.WHERE);
                                        }
                                        // Field tokens take this field index under an EACH loop,
                                        // or the caller's fieldindex, which is the Table row
                                        // number, when the parent is a Table.
                                        if (saftitemToUSe.ZALRINEX_Field != null && saftitemToUSe.ZALRINEX_Field != "")
                                        {
                                            if ((itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0))
                                            {
                                                saftitemToUSe.ZALRINEX_Field = ReplaceStringByIndice(saftitemToUSe.ZALRINEX_Field, nIndexField, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                            }
                                            else
                                            {
                                                if (itemParent.SafT_StructType != null && itemParent.SafT_StructType.ToUpper() == "TABLE")
                                                {
                                                    saftitemToUSe.ZALRINEX_Field = ReplaceStringByIndice(saftitemToUSe.ZALRINEX_Field, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                                }
                                            }
                                        }

                                        // An EACH SAME child without a table of its own walks this
                                        // item's query. Its call shares this item's row index, row
                                        // count and record position by ref, so after it returns
                                        // this item's loop continues from the row the child
                                        // reached.
                                        bool bLoopSame = (saftitemToUSe.ZALRINEX_Loop != null && saftitemToUSe.ZALRINEX_Loop.ToUpper().IndexOf("EACH SAME") != -1 && saftitemToUSe.ZALRINEX_Table == null && itemSaft.ZALRINEX_Table != null);
                                        bool bResultOk = true;
                                        if (bLoopSame && itemSaft.SafT_StructType != null)
                                        {
                                            if (itemSaft.SafT_StructType.ToUpper() == "LOOP")
                                            {
                                                bResultOk = CreateSaftResultStruct(saftitemToUSe, itemSaft, saftItemResul, ref nRecSAFT, ref nCurrentSaftLoop, ref nCurrentIndexLoop, SaftResult, -1, isSqlFolder);
                                            }
                                            else if (itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                            {
                                                bResultOk = CreateSaftResultStruct(saftitemToUSe, itemSaft, saftItemResul, ref nRecTable, ref nInitCurrentTableIndex, ref nCurrentIndexTable, SaftResult, -1, isSqlFolder);
                                            }
                                        }
                                        else
                                        {
                                            int nfirstDummy = -1;
                                            if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                            {
                                                // Children of a Table receive the row number as
                                                // fieldindex; other calls pass -1 and three
                                                // throwaway counters.
                                                bResultOk = CreateSaftResultStruct(saftitemToUSe, itemSaft, saftItemResul, ref nfirstDummy, ref nfirstDummy, ref nfirstDummy, SaftResult, nRecTable, isSqlFolder);
                                            }
                                            else
                                            {
                                                bResultOk = CreateSaftResultStruct(saftitemToUSe, itemSaft, saftItemResul, ref nfirstDummy, ref nfirstDummy, ref nfirstDummy, SaftResult, -1, isSqlFolder);
                                            }
                                        }
                                        // Children may activate and move other queries, so this
                                        // item's query is put back on its saved row.
                                        if (strCurrentLoopTable != "")
                                        {
                                            m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                            m_WBCAPI.MoveAbsolutePos((nCurrentIndexLoop != -1) ? nCurrentIndexLoop : nCurrentIndexTable);
                                        }

                                        if (bResultOk)
                                        {
                                            // Unique-key merge into a reused result: the new
                                            // entry's key value, found under the tag named by
                                            // SafT_UniqueKey, decides its place in the existing
                                            // list, which is kept in ascending string order from
                                            // nStartChildIndex on.
                                            if (!STOPTHREAD && bDoLoop && nStartChildIndex != -1 && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != null && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != "" && saftItemResul.SaftChild != null)
                                            {
                                                var structToFind = saftItemResul.SaftChild.Find(itemtocheck => itemtocheck.SaftXMLTagName != null && itemtocheck.SaftXMLTagName.CompareTo(itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey) == 0);
                                                if (structToFind != null)
                                                {
                                                    bool bAddNewItem = true;

                                                    for (int nStartChildBookyear = nStartChildIndex; nStartChildBookyear < SaftResult.SaftChild.Count && !STOPTHREAD; nStartChildBookyear++)
                                                    {
                                                        if (SaftResult.SaftChild != null && SaftResult.SaftChild[nStartChildBookyear] != null)
                                                        {
                                                            var SaftChildToFind = SaftResult.SaftChild[nStartChildBookyear].SaftChild.Find(itemtocheck => itemtocheck.SaftXMLTagName != null && itemtocheck.SaftXMLTagName.CompareTo(itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey) == 0);
                                                            if (SaftChildToFind != null)
                                                            {
                                                                int nCompare = SaftChildToFind.SaftValue.CompareTo(structToFind.SaftValue);
                                                                // Example: keys "A10" and "A30" exist and the new
                                                                // key is "A20", so it is inserted before "A30". An
                                                                // equal key replaces the existing entry's children
                                                                // instead, and a key greater than all is appended.
                                                                // String.CompareTo orders by the current culture.
                                                                if (nCompare > 0)
                                                                {
                                                                    SaftResult.SaftChild.Insert(nStartChildBookyear, saftItemResul);
                                                                    nStartChildIndex = nStartChildBookyear + 1;
                                                                    bAddNewItem = false;
                                                                    break;
                                                                }
                                                                else if (nCompare == 0)
                                                                {
                                                                    bAddNewItem = false;
                                                                    // Children are matched by position, so existing and
                                                                    // new entries must hold one child per template child
                                                                    // in the same order; those whose template Where
                                                                    // mentions OPENING keep the earlier year's value.
                                                                    for (int nUpdatechild = 0; nUpdatechild < SaftResult.SaftChild[nStartChildBookyear].SaftChild.Count && !STOPTHREAD; ++nUpdatechild)
                                                                    {

                                                                        bool bInsertChildNode = true;
                                                                        if (itemSaft.SafT_Child[nChildIndex].SafT_Child[nUpdatechild] != null)
                                                                        {
                                                                            if (itemSaft.SafT_Child[nChildIndex].SafT_Child[nUpdatechild].ZALRINEX_Where != null && itemSaft.SafT_Child[nChildIndex].SafT_Child[nUpdatechild].ZALRINEX_Where.ToUpper().IndexOf("OPENING") != -1)
                                                                            {
                                                                                bInsertChildNode = false;
                                                                            }
                                                                        }
                                                                        if (bInsertChildNode)
                                                                        {
                                                                            SaftResult.SaftChild[nStartChildBookyear].SaftChild[nUpdatechild] = saftItemResul.SaftChild[nUpdatechild];
                                                                        }

                                                                    }
                                                                    break;
                                                                }
                                                            }

                                                        }
                                                    }
                                                    if (bAddNewItem)
                                                    {
                                                        SaftResult.SaftChild.Add(saftItemResul);
                                                        nStartChildIndex = SaftResult.SaftChild.Count;
                                                    }
                                                }
                                                else if (!bSameIndex)
                                                {
                                                    // A child built by its own EACH loop has already
                                                    // added its entries under this result, so only other
                                                    // tagged children are added here.
                                                    if (saftItemResul.SaftXMLTagName != null && (saftitemToUSe == null || saftitemToUSe.ZALRINEX_Loop == null || saftitemToUSe.ZALRINEX_Loop.ToUpper().Replace("EACH SAME", "").IndexOf("EACH") == -1))
                                                    {
                                                        SaftResult.SaftChild.Add(saftItemResul);
                                                    }
                                                }
                                            }
                                            else if (!bSameIndex)
                                            {
                                                if (saftItemResul.SaftXMLTagName != null && (saftitemToUSe == null || saftitemToUSe.ZALRINEX_Loop == null || saftitemToUSe.ZALRINEX_Loop.ToUpper().Replace("EACH SAME", "").IndexOf("EACH") == -1))
                                                {
                                                    SaftResult.SaftChild.Add(saftItemResul);
                                                }
                                            }
                                        }
                                    }

                                    // The bar moves one step per field pass of a query item.
                                    if (m_ParentForm != null && bTableToExecute)
                                    {
                                        Form1.StepProgress(m_ParentForm.ProgressBar);
                                    }
                                }

                                // The action runs once per row, after all children, with its
                                // tokens filled as a WHERE expression.
                                if (itemSaft.Saft_ActionToDo != null && itemSaft.Saft_ActionToDo != "")
                                {
                                    m_WBCAPI.ExecuteSaftAction(ConvertWhere(itemSaft.Saft_ActionToDo, "", CONVERTTYPE.WHERE));
                                }

                                // After each row the bar is set to the number of rows done.
                                if (nInitCurrentTableIndex != 1 && bTableToExecute)
                                {
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetProgress(m_ParentForm.ProgressBar, new int[] { nInitCurrentTableIndex, 0, nRecTable + 1 });
                                    }
                                }

                                // Moves a Table item's query to its next row.
                                if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                {
                                    if (strCurrentLoopTable != "")
                                    {
                                        m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                        m_WBCAPI.MoveAbsolutePos(nCurrentIndexTable);
                                        m_WBCAPI.MoveNext();
                                        nCurrentIndexTable = m_WBCAPI.GetRecNo("");
                                    }
                                    else if (strLastSameFieldValue != null && strLastSameFieldValue != "" && itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != "" && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                    {
                                        // An EACH SAME item without its own query moves the
                                        // parent's query instead and reports the row left through
                                        // nParentDBIndex.
                                        m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                        m_WBCAPI.MoveAbsolutePos(nCurrentIndexTable);
                                        nParentDBIndex = nCurrentIndexTable;
                                        m_WBCAPI.MoveNext();
                                        nCurrentIndexTable = m_WBCAPI.GetRecNo("");
                                    }
                                }
                            }

                            // Loop results with their own table, and those with an EACH SAME
                            // clause, are added to the parent after their row; a result reused by
                            // the unique-key search is already there.
                            if (!bFoundSAFTResult)
                            {
                                if (itemSaft.ZALRINEX_Table != null && itemSaft.ZALRINEX_Table != "" && itemSaft.SafT_StructType.ToUpper() == "LOOP")
                                {
                                    saftResultParent.SaftChild.Add(SaftResult);
                                }
                                if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.ToUpper().IndexOf("EACH SAME") != -1 && itemSaft.SafT_StructType.ToUpper() == "LOOP")
                                {
                                    saftResultParent.SaftChild.Add(SaftResult);
                                }
                            }
                            if (m_ParentForm != null)
                            {
                                if (itemSaft.SafT_StructType == "Loop")
                                {
                                    Form1.SetProgress(m_ParentForm.ProgressBar, new int[] { nCurrentSaftLoop, 0, nRecSAFT + 1 });
                                }
                            }
                            // Loop rows advance the same way as Table rows, with the parent's
                            // query moved for an EACH SAME item without its own.
                            if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "LOOP")
                            {
                                if (strCurrentLoopTable != "")
                                {
                                    m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strCurrentLoopTable);
                                    m_WBCAPI.MoveAbsolutePos(nCurrentIndexLoop);
                                    m_WBCAPI.MoveNext();
                                    nCurrentIndexLoop = m_WBCAPI.GetRecNo("");
                                }
                                else if (strLastSameFieldValue != null && strLastSameFieldValue != "" && itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != "" && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                {
                                    m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                    m_WBCAPI.MoveAbsolutePos(nCurrentIndexLoop);
                                    nParentDBIndex = nCurrentIndexLoop;
                                    m_WBCAPI.MoveNext();
                                    nCurrentIndexLoop = m_WBCAPI.GetRecNo("");
                                }
                            }
                        }

                        // Reports how far this Loop got, so an EACH SAME caller resumes after it.
                        if (bIsLoop && nParentSavedIndexDone != -1)
                        {
                            nParentSavedIndexDone = nRecSAFT;
                        }
                    }


                    // The query opened for this item is closed once all rows are done; the name
                    // matches the one given to AddQuery.
                    if (strCurrentLoopTable != "")
                    {
                        m_WBCAPI.CloseQuery(strCurrentLoopTable);
                    }
                    DateTime dtFinWrite = DateTime.Now;
                    if (itemSaft.Saft_TagName != null && itemSaft.Saft_TagName != "")
                    {
                        Log.LogTime("Time for " + itemSaft.Saft_TagName + " \t" + (dtFinWrite - dtDebutWrite));
                    }
                }
                else
                {
                    // Leaf item: the struct type supplies the value, then the default value, N/A
                    // and format rules apply.
                    string strValue = "";
                    if (itemSaft.SafT_StructType != null)
                    {
                        switch (itemSaft.SafT_StructType.ToUpper())
                        {
                            case ("DATA"):
                                // DATA takes the template's constant when it is not empty.
                                if (itemSaft.SafT_Value != "")
                                {
                                    strValue = itemSaft.SafT_Value;
                                }
                                break;
                            case ("SYSTEMDATA"):
                                if (itemSaft.SafT_Field != null)
                                {
                                    if (itemSaft.SafT_Field.CompareTo("CurrentDate") == 0)
                                    {
                                        // CurrentDate uses DateTime.Now in the thread's culture;
                                        // FormatFindedValue later reshapes it when the item has a
                                        // date format.
                                        strValue = DateTime.Now.ToString();
                                    }
                                }
                                break;
                            case ("SOFTWAREINFO"):
                                if (itemSaft.SafT_Field != null)
                                {
                                    switch (itemSaft.SafT_Field.ToUpper())
                                    {
                                        case ("COMPANYNAME"):
                                            // Software information comes from the API, which
                                            // InitSoftInformation filled at the start of the
                                            // export.
                                            strValue = m_WBCAPI.getSoftwareInfo().strCompanyName;
                                            break;

                                        case ("SOFTWAREID"):
                                            strValue = m_WBCAPI.getSoftwareInfo().strSoftwareID;
                                            break;

                                        case ("SOFTWAREVERSION"):
                                            strValue = m_WBCAPI.getSoftwareInfo().strSoftwareVersion;
                                            break;
                                    }
                                }
                                break;

                            // FIELDNAME writes the field name itself, not its value.
                            case ("FIELDNAME"):
                                if (itemSaft.ZALRINEX_Field != null)
                                {
                                    if (itemSaft.ZALRINEX_Field != "")
                                    {
                                        strValue = itemSaft.ZALRINEX_Field;
                                    }
                                }
                                break;

                            case ("FIELD"):
                                if (itemSaft.ZALRINEX_Table != null && itemSaft.ZALRINEX_Field != null)
                                {
                                    DateTime dtDebutGetField = DateTime.Now;
                                    string strdCodeValue = "";
                                    decimal VATRATE;
                                    // A Where on a table other than PARAM opens a temporary query
                                    // named tag_table, which is closed again after the read.
                                    if ((itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "") && itemSaft.ZALRINEX_Table.ToUpper() != "PARAM")
                                    {
                                        m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table,itemSaft.ZALRINEX_Index, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                    }

                                    // The read receives the item's conditions, the filled Where,
                                    // the C# format of Saft_Format and SafT_Value.
                                    string strFieldValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Field, itemSaft.ZALRINEX_Conditions, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), GetCSharpFormat(itemSaft.Saft_Format), itemSaft.SafT_Value);

                                    if (strFieldValue != null && strFieldValue != "")
                                    {
                                        strValue = strFieldValue;
                                        if (itemSaft.Saft_TagName == "TaxCode")
                                        {
                                            string strDateformat = "yyyyMMdd";
                                            switch (itemParent.Saft_TagName)
                                            {
                                                // Example: a TaxCodeDetails row with CODE "123200"
                                                // and RATE 5 matches that code's entry, so the tag
                                                // value gets "_2" and is recorded with rate 5 in
                                                // mVATCodeChanged.
                                                case "TaxCodeDetails":
                                                    string strTaxCodeValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "CODE", null, null, null, null);
                                                    if (mVATCodeToChange.TryGetValue(strTaxCodeValue, out VATRATE))
                                                    {
                                                        string strVatRateValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "RATE", null, null, "Decimal", null);
                                                        try
                                                        {
                                                            decimal dVatRateValue = Convert.ToDecimal(strVatRateValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                                            if (VATRATE == dVatRateValue)
                                                            {
                                                                strValue += "_2";
                                                                mVATCodeChanged.Add(strValue, VATRATE);
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {

                                                        }
                                                    }
                                                    break;
                                                case "TaxInformation":
                                                    // TaxInformation rows dated in the year 2020 compare
                                                    // tax / amount * 100, rounded to three decimals,
                                                    // with the code's rate; within 0.001 the code gets
                                                    // "_2". Example: tax 16.00 on amount 100.00 gives
                                                    // 16.000, which matches a rate of 16. VATIMPUT
                                                    // supplies the code with VATTAX as tax; when it is
                                                    // empty, VATCODE and VATBASE are used.
                                                    string strDateValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "DATE", null, null, GetCSharpFormat("Date"), null);
                                                    if (strDateValue != null && strDateValue != "")
                                                    {
                                                        DateTime result;
                                                        if (DateTime.TryParseExact(strDateValue, strDateformat, null, System.Globalization.DateTimeStyles.None, out result))
                                                        {
                                                            if (result.Year == 2020)
                                                            {
                                                                strdCodeValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATIMPUT");
                                                                string strAmountValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "AMOUNTEUR");
                                                                string strTaxValue;
                                                                if (strdCodeValue == null || strdCodeValue == "")
                                                                {
                                                                    strTaxValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATBASE");
                                                                    strdCodeValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATCODE");
                                                                }
                                                                else
                                                                {
                                                                    strTaxValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATTAX");
                                                                }
                                                                if (strAmountValue != null && strAmountValue != "" &&
                                                                    strTaxValue != null && strTaxValue != "" &&
                                                                    strdCodeValue != null && strdCodeValue != "" &&
                                                                    mVATCodeToChange.TryGetValue(strdCodeValue, out VATRATE))
                                                                {
                                                                    try
                                                                    {
                                                                        // A rate of 0 is skipped, and a zero or unreadable
                                                                        // amount throws into the catch and leaves the code
                                                                        // as it is.
                                                                        if (VATRATE != (decimal)0)
                                                                        {
                                                                            decimal dValue = (Convert.ToDecimal(strTaxValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL)) / Convert.ToDecimal(strAmountValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL))) * 100;
                                                                            VATRATE = Math.Round(VATRATE, 3);
                                                                            dValue = Math.Round(dValue, 3);
                                                                            if (VATRATE == dValue || (VATRATE - (decimal)0.001 <= dValue && dValue <= VATRATE + (decimal)0.001))
                                                                            {
                                                                                strValue += "_2";
                                                                            }
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        else if (itemSaft.Saft_TagName == "TaxPercentage" && itemParent.Saft_TagName == "TaxInformation" && saftResultParent != null && saftResultParent.SaftChild != null)
                                        {
                                            // TaxPercentage takes the recorded rate when its
                                            // sibling TaxCode result carries a suffixed code, so
                                            // that sibling has to be built earlier under the same
                                            // parent.
                                            foreach (SafTItemResult tmpStruct in saftResultParent.SaftChild)
                                            {
                                                if (tmpStruct.SaftXMLTagName == "TaxCode")
                                                {
                                                    strdCodeValue = tmpStruct.SaftValue;
                                                    break;
                                                }
                                            }
                                            if (strdCodeValue != null && strdCodeValue != "")
                                            {
                                                if (mVATCodeChanged.TryGetValue(strdCodeValue, out VATRATE))
                                                {
                                                    strValue = FormatFindedValue(VATRATE.ToString(), "SAF_monetary_Type");
                                                }
                                            }
                                        }
                                    }
                                    if (itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "" && itemSaft.ZALRINEX_Table.ToUpper() != "PARAM")
                                    {											
                                        m_WBCAPI.CloseQuery(itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table);
                                    }
                                    // Each field read is timed in the log.
                                    Log.LogTime("Time to get field " + itemSaft.Saft_TagName + "\t" + (DateTime.Now - dtDebutGetField));
                                    
                                }
                                break;
                            case ("COUNT"):
                                // COUNT runs SELECT COUNT(*) with the filled Where, or, when a
                                // field is given, hands that SELECT to GetSQLCount. DEBIT keeps
                                // only a positive result and CREDIT only a negative one; any other
                                // condition keeps none, and no condition keeps the result.
                                if (itemSaft.ZALRINEX_Where != "")
                                {

                                    DateTime dtDebutGetCount = DateTime.Now;
                                    string strTestCount = "";
                                    if (itemSaft.ZALRINEX_Field == null || itemSaft.ZALRINEX_Field == "")
                                    {
                                        strTestCount = m_WBCAPI.GetSQLResult("SELECT COUNT(*) FROM [" + itemSaft.ZALRINEX_Table + "] where " + ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                    }
                                    else
                                    {
                                        strTestCount = m_WBCAPI.GetSQLCount("SELECT " + itemSaft.ZALRINEX_Field + " FROM [" + itemSaft.ZALRINEX_Table + "] where " + ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                    }
                                    if (itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "")
                                    {
                                        switch (itemSaft.ZALRINEX_Conditions)
                                        {
                                            case ("DEBIT"):
                                                try
                                                {
                                                    if (Convert.ToDouble(strTestCount) > 0)
                                                    {
                                                        strValue = strTestCount;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                                break;

                                            case ("CREDIT"):

                                                try
                                                {
                                                    if (Convert.ToDouble(strTestCount) < 0)
                                                    {
                                                        strValue = strTestCount;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                                break;

                                            default:

                                                break;

                                        }
                                    }
                                    else
                                    {
                                        strValue = strTestCount;
                                    }
                                    Log.LogTime("Time to get count " + itemSaft.Saft_TagName + "\t" + (DateTime.Now - dtDebutGetCount));
                                }

                                break;

                            case ("SUM"):

                                if (itemSaft.ZALRINEX_Where != "")
                                {
                                    DateTime dtDebutGetSum = DateTime.Now;
                                    string strTestSUM = "";
                                    if (itemSaft.ZALRINEX_Index == null || itemSaft.ZALRINEX_Index == "")
                                    {
                                        // SUM without an index sums the field with "ABS" removed
                                        // and then takes the absolute value: "ABS(AMOUNT)" sums
                                        // "(AMOUNT)", and -120.5 becomes 120.5. With an index,
                                        // getDebitOrCredit reads the range given by the filled
                                        // index bounds.
                                        strTestSUM = m_WBCAPI.GetSQLResult("SELECT {static} SUM(" + itemSaft.ZALRINEX_Field.ToUpper().Replace("ABS", "") + ") FROM [" + itemSaft.ZALRINEX_Table + "] where " + ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                        if (itemSaft.ZALRINEX_Field.ToUpper().IndexOf("ABS") != -1)
                                        {
                                            try
                                            {
                                                decimal dTest = Convert.ToDecimal(strTestSUM);
                                                dTest = Math.Abs(dTest);
                                                strTestSUM = dTest.ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }

                                    else
                                    {
                                        strTestSUM = m_WBCAPI.getDebitOrCredit(itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Field, ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE), ConvertWhere(itemSaft.ZALRINEX_Index, null, CONVERTTYPE.INDEX), ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM), ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO));
                                    }
                                    strValue = strTestSUM;


                                    // A result node reused from an earlier book year already holds
                                    // a value. [OPENING] keeps it, [CLOSING] takes the new sum,
                                    // and anything else adds the two: "100.50" plus "20.25" gives
                                    // "120.75".
                                    if (itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "")
                                    {
                                        if (SaftResult != null && strValue != null && strValue != "" && SaftResult.SaftValue != null && SaftResult.SaftValue != "")
                                        {
                                            try
                                            {
                                                if (itemSaft.ZALRINEX_Where.ToUpper().IndexOf("[OPENING]") != -1)
                                                {
                                                    strValue = SaftResult.SaftValue;
                                                }
                                                else if (itemSaft.ZALRINEX_Where.ToUpper().IndexOf("[CLOSING]") == -1)
                                                {
                                                    // The decimal is converted with the fixed en-CA
                                                    // culture, as in other places.
                                                    strValue = (Convert.ToDecimal(strValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL)) + Convert.ToDecimal(SaftResult.SaftValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL))).ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                    Log.LogTime("Time to get sum " + itemSaft.Saft_TagName + "\t" + (DateTime.Now - dtDebutGetSum));
                                }
                                break;
                        }
                    }
                    // Fallback order: the default value, then "N/A" for mandatory items, then
                    // "0.00" for monetary ones, then the format rules.
                    if (strValue == "" && itemSaft.ZALRINEX_DefaultValue != null && itemSaft.ZALRINEX_DefaultValue != "")
                    {
                        strValue = itemSaft.ZALRINEX_DefaultValue;
                    }
                    if (strValue == "" && itemSaft.SafT_Mandatory)
                    {
                        strValue = "N/A";
                    }
                    if (itemSaft.Saft_Format == "SAF_monetary_Type" && strValue == "N/A")
                    {
                        strValue = "0.00";
                    }
                    strValue = FormatFindedValue(strValue, itemSaft.Saft_Format);
                    if (strValue != "" || itemSaft.SafT_Mandatory)
                    {
                        // An "N/A" never overwrites a value already stored, for example one from
                        // an earlier book year.
                        if (strValue == "N/A" && SaftResult.SaftValue != null && SaftResult.SaftValue != "")
                        {
                            System.Console.WriteLine("no change");
                        }
                        else
                        {
                            // An optional item with an empty value leaves the result untagged, and
                            // the caller adds only tagged results.
                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                            SaftResult.SaftValue = strValue;
                        }
                    }

                }
            }
            // Reaching the end reports success, including items whose rows were all skipped.
            return true;
        }
    }
}
