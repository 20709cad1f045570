using System;
using Obdalin;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.IO;
using Obdalin.Database.Core.Sql.SafT;
using System.Linq;
using FAIA;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Turns the FAIA template and the SafT type definitions into an export. It reads the
    /// accounting folder through CObdalinAPI per book year, builds a SafTItemResult tree, writes
    /// it and collects validation problems.
    /// </summary>
    internal class SafTXML
    {
        /// <summary>
        /// Culture name used wherever amounts are parsed or printed (AMOUNT tags, ABS sums, summed
        /// values across book years, VAT ratios), so the decimal text does not depend on the
        /// culture of the thread running the export.
        /// </summary>
        private static string CULTUREINFO_CONVERT_TO_DECIMAL = "en-CA";
        /// <summary>
        /// Template document set by LoadFAIAXML. While it is null, CreateSaftConvertorStruct
        /// returns null and WriteSaftResult skips both building and writing.
        /// </summary>
        private XmlDocument m_XML;
        /// <summary>
        /// Type definitions from LoadSaftTTypeXML, with names and csharp kinds upper-cased at load
        /// time; GetCSharpFormat and FormatFindedValue search it by the upper-cased format name.
        /// Each load replaces the whole list.
        /// </summary>
        private List<SafTType> m_SaftTypes;
        /// <summary>
        /// Path of the export file; XmlTextWriter creates or overwrites it once the result tree has
        /// a root tag.
        /// </summary>
        private string m_strOutputFileName = "";
        /// <summary>
        /// Path of the error file, written only when invalid REFPCN accounts or check errors were
        /// collected; its name is also shown in the final dialog.
        /// </summary>
        private string m_strOutputErrorFileName = "";
        /// <summary>
        /// Credentials passed unchanged to m_WBCAPI.Login after Init succeeds.
        /// </summary>
        private string m_strLogin = "";
        private string m_strPWD = "";
        /// <summary>
        /// Main accounting folder. It is trimmed before opening, and it is used for every book year
        /// entry that names no backup folder.
        /// </summary>
        private string m_strFolder = "";
        /// <summary>
        /// Year label from the caller: a civil year when m_bCivilYear is set, otherwise a book year
        /// label, which is also looked up as a civil year if it cannot be opened directly.
        /// </summary>
        private string m_strBookingYear = "";
        /// <summary>
        /// Temporary path handed to m_WBCAPI.Init; a false result from Init skips the whole export.
        /// </summary>
        private string m_strTmpPath = "";
        /// <summary>
        /// API object that holds the open folder, the active queries and the period range; every
        /// placeholder resolution reads it. It is internal so a caller can supply one;
        /// WriteSaftResult creates it only when it is still null.
        /// </summary>
        internal CObdalinAPI m_WBCAPI;
        /// <summary>
        /// Chooses between the civil-year path (several book years) and the single book year path
        /// in WriteSaftResult; it is also copied to m_WBCAPI.CivilYear.
        /// </summary>
        private bool m_bCivilYear;
        /// <summary>
        /// Stop flag, read by the book year check loop and by every loop in CreateSaftResultStruct.
        /// When set, building stops early, but writing still runs on whatever part of the tree
        /// exists.
        /// </summary>
        private bool m_bSTOPTHREAD;
        /// <summary>
        /// Country code passed to LoadParamXML; the value "LU" also turns on the REFPCN account
        /// check per book year.
        /// </summary>
        private string strCountryCode;
        /// <summary>
        /// Passed to m_WBCAPI.LoadParamXML as the application path next to the ZALRINEX path.
        /// </summary>
        private string strParametersPath;
        /// <summary>
        /// Code-to-rate table for TaxCode items. A TaxCodeDetails record whose CODE is a key and
        /// whose RATE equals the mapped value gets "_2" appended to its code, and a TaxInformation
        /// record of the year tested below can get the same suffix when its amount ratio matches.
        /// </summary>
        Dictionary<string, decimal> mVATCodeToChange = new Dictionary<string, decimal>() { { "123200", 5 }, { "123201", 16 }, { "123297", 5 }, { "123298", 16 }, { "123296", 16 }, { "129997", 5 }, { "129998", 16 } };
        /// <summary>
        /// Suffixed codes and their rates, filled while TaxCodeDetails rows are built and read
        /// later by TaxPercentage under TaxInformation. It is never cleared, so entries from
        /// earlier book years stay for the object's lifetime; a repeated key makes Add throw inside
        /// the surrounding try, and the first stored rate stays.
        /// </summary>
        Dictionary<string, decimal> mVATCodeChanged = new Dictionary<string, decimal>();

        /// <summary>
        /// Returns the list itself, not a copy, so changes a caller makes are seen by the
        /// formatting code.
        /// </summary>
        public List<SafTType> SaftTypes
        {
            get { return m_SaftTypes; }
        }

        public string ParametersPath
        {
            get { return strParametersPath; }
            set { strParametersPath = value; }
        }

        public string CountryCode
        {
            get { return strCountryCode; }
            set { strCountryCode = value; }
        }

        /// <summary>
        /// Polled, not awaited: setting it to true makes each loop exit at its next check, and
        /// WriteSaftResult then writes whatever was built.
        /// </summary>
        public bool STOPTHREAD
        {
            get { return m_bSTOPTHREAD; }
            set { m_bSTOPTHREAD = value; }
        }


        /// <summary>
        /// Selects how ConvertWhere renders tags. WHERE wraps inserted values in single quotes and
        /// gets the full BOOKYEAR/PERIOD clause for [SELECTEDPERIOD]; INDEXFROM and INDEXTO get
        /// book year plus period keys; INDEX and FIELD insert values unquoted and leave
        /// [SELECTEDPERIOD] in place.
        /// </summary>
        public enum CONVERTTYPE
        {
            WHERE,
            INDEXFROM,
            INDEXTO,
            INDEX,
            FIELD
        }

        /// <summary>
        /// One check failure: strXMLNode is the dotted tag path, strDescription the message, and
        /// strInfo the readable path with values. WriteXMLError writes all three as attributes, and
        /// the final dialog lists the descriptions.
        /// </summary>
        public struct ERRORSAFT
        {
            public string strXMLNode;
            public string strDescription;
            public string strInfo;
        }


        /// <summary>
        /// Counters for EMPTY(n) checks, shared by every node with the same message name.
        /// ElementCount is raised on each check and ElementMissing on each missing value; Percent
        /// holds n. A warning appears when ElementMissing / ElementCount * 100 &gt;= Percent: 3
        /// missing out of 10 with EMPTY(20) gives 30 &gt;= 20. ElementCount is raised before the
        /// entry is stored, so a stored entry never divides by zero.
        /// </summary>
        public struct MISSINGELEMENT
        {
            public double ElementMissing;
            public double ElementCount;
            public double Percent;
        }


        /// <summary>
        /// Optional form. When null, progress, label and enable calls are skipped, while
        /// ShowMessageDlg still receives it as it is.
        /// </summary>
        Form1 m_ParentForm = null;

        /// <summary>
        /// Only stores its arguments; no file or folder is touched until WriteSaftResult, and
        /// m_WBCAPI is not created here.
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
        /// Replaces any previous template. XmlDocument.Load throws on a missing file or malformed
        /// XML, and nothing here catches that.
        /// </summary>
        public void LoadFAIAXML(string strFileName)
        {
            m_XML = new XmlDocument();
            m_XML.Load(strFileName);
        }
        /// <summary>
        /// Tells ReplaceStringByIndice where the keyword sits inside a tag. FIELD compares the
        /// whole bracket content; WHERE and CONDITION compare only the text after the last dot;
        /// CONDITION also replaces just the dotted suffix, so the brackets stay.
        /// </summary>
        public enum ZALRINEX_WHERE_FIELD_CONDITION
        {
            WHERE,
            FIELD,
            CONDITION,
            INDEX
        }
        /// <summary>
        /// Resolves [..INDICE] and [..BOOKYEARNUM] tags in one string. INDICE becomes nIndice + 1,
        /// so row or child positions come out 1-based. Examples: with WHERE and nIndice 2,
        /// "[ACC.INDICE]" becomes "3"; with FIELD, "[INDICE]" becomes "3" but "[ACC.INDICE]" is
        /// left as it is, because the whole content "ACC.INDICE" is compared; with CONDITION and
        /// nIndice 0, "[X.INDICE]" becomes "[X1]". Tags with other keywords are left for
        /// ConvertWhere.
        /// </summary>
        public string ReplaceStringByIndice(string strString, int nIndice, ZALRINEX_WHERE_FIELD_CONDITION type)
        {
            // Null or empty input is returned as it is.
            if (strString != null && strString != "")
            {
                // The list holds only "[", so the outer loop runs once; tags are always delimited
                // by square brackets.
                List<string> vBTAG = new List<string>();
                vBTAG.Add("[");
                for (int indexTag = 0; indexTag < vBTAG.Count(); indexTag++)
                {
                    int nPos = strString.IndexOf(vBTAG[indexTag]);
                    int nPosEnd = -1;
                    while (nPos != -1)
                    {
                        // A "[" with no "]" after it is skipped, and the search moves on to the
                        // next "[".
                        nPosEnd = strString.IndexOf(']', nPos);
                        if (nPosEnd != -1)
                        {
                            string strTmp = strString.Substring(nPos + 1, nPosEnd - nPos - 1);
                            string strTagValue = "";
                            var typeDot = strTmp.LastIndexOf(".");
                            // With FIELD, typeDot 0 plus the 0 offset below makes the switch see
                            // the whole bracket content, not just the part after a dot.
                            if(type == ZALRINEX_WHERE_FIELD_CONDITION.FIELD)
                            {
                                typeDot = 0;
                            }if (typeDot != -1)
                            {
                                // Upper-casing makes the keyword match case-insensitive, so
                                // "[x.indice]" is treated like "[X.INDICE]".
                                switch (strTmp.Substring(typeDot + (type == ZALRINEX_WHERE_FIELD_CONDITION.FIELD ? 0 : 1)).ToUpper())
                                {
                                    case "INDICE":
                                        strTagValue = (nIndice+1).ToString();
                                        if (type != ZALRINEX_WHERE_FIELD_CONDITION.CONDITION)
                                        {
                                            // String.Replace changes every copy of the same tag at
                                            // once, so repeated tags in one string all get the
                                            // same number.
                                            strString = strString.Replace("[" + strTmp + "]", strTagValue);
                                            break;
                                        }
                                        else
                                        {
                                            // Only the dotted suffix is replaced here, so the
                                            // bracketed name remains for a later lookup with the
                                            // row number appended.
                                            strString = strString.Replace(strTmp.Substring(typeDot), strTagValue);
                                        }
                                        break;
                                    case "BOOKYEARNUM":
                                        {
                                            // Needs m_WBCAPI to exist. The value comes from the
                                            // current book year and replaces the whole tag for
                                            // every type, CONDITION included.
                                            strTagValue = m_WBCAPI.getSigIndiceOfCurrentYear();
                                            strString = strString.Replace("[" + strTmp + "]", strTagValue);
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                
                            }
                        }
                        // The next search starts one character after the old position in the
                        // changed string, so text inserted at nPos is scanned again only if it
                        // contains "[".
                        nPos = strString.IndexOf(vBTAG[indexTag], nPos + 1);
                    }
                }
            }
            return strString;
        }


        /// <summary>
        /// Forwards only when m_WBCAPI exists; WriteSaftResult creates the API first, so a call
        /// made before that does nothing.
        /// </summary>
        public void LoadParamXML(string strZALRINEXPath, string strFAIAApplicationPath, string strCountryCode)
        {
            if (m_WBCAPI != null)
            {
                m_WBCAPI.LoadParamXML(strZALRINEXPath, strFAIAApplicationPath, strCountryCode);
            }
        }
        /// <summary>
        /// Reads a SAFTTYPES root whose SAFTTYPE children hold SAFTTYPENAME, CSHARP, LENGTH and
        /// EMPTYVALUE; element names match in any case. LENGTH is kept as text, either "n" for a
        /// maximum string length or "n,d" for a number with d decimals, which FormatFindedValue
        /// parses later.
        /// </summary>
        public void LoadSaftTTypeXML(string strFileName)
        {

            XmlDocument tmpXML = new XmlDocument();
            tmpXML.Load(strFileName);

            XmlNodeList listNode = tmpXML.ChildNodes;
            XmlNode tmpNode;
            // A new list is assigned even when the file has no SAFTTYPES root, so the types end up
            // empty rather than keeping the earlier ones.
            m_SaftTypes = new List<SafTType>();


            for (int i = 0; i < listNode.Count; i++)
            {

                tmpNode = listNode[i];

                // Only top-level nodes are tested, so the definitions must sit directly under the
                // document root; the declaration and other top-level nodes fail the name test.
                if (tmpNode.Name.ToUpper() == "SAFTTYPES")
                {
                    for (int indexSaftType = 0; indexSaftType < tmpNode.ChildNodes.Count; indexSaftType++)
                    {
                        if (tmpNode.ChildNodes[indexSaftType].Name.ToUpper() == "SAFTTYPE")
                        {
                            SafTType tmpSafTType = new SafTType();

                            for (int indexSaftTypeId = 0; indexSaftTypeId < tmpNode.ChildNodes[indexSaftType].ChildNodes.Count; indexSaftTypeId++)
                            {
                                XmlNode savtTypeNode = tmpNode.ChildNodes[indexSaftType].ChildNodes[indexSaftTypeId];
                                switch (savtTypeNode.Name.ToUpper())
                                {
                                    case "SAFTTYPENAME":
                                        // Upper-cased here so lookups can compare against
                                        // strFormat.ToUpper().
                                        tmpSafTType.SafTTypeName = savtTypeNode.InnerText.ToUpper();
                                        break;
                                    case "CSHARP":
                                        tmpSafTType.csharp = savtTypeNode.InnerText.ToUpper();
                                        break;
                                    case "LENGTH":
                                        try
                                        {
                                            tmpSafTType.Length = savtTypeNode.InnerText;
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    case "EMPTYVALUE":
                                        tmpSafTType.EmptyValue = savtTypeNode.InnerText;
                                        break;
                                }

                            }

                            // An entry whose SAFTTYPENAME is present but empty is not added.
                            if (tmpSafTType.SafTTypeName != "")
                            {
                                m_SaftTypes.Add(tmpSafTType);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Turns one template element into a SafTItem. SafT_ and ZALRINEX_ children become properties
        /// and every other child element becomes a child item. Called without a list it parses the
        /// loaded template and returns null when none is loaded.
        /// </summary>
        public SafTItem CreateSaftConvertorStruct(XmlNodeList nodelist = null, int nStart = 0)
        {
            // With no list given, the whole template is parsed from its document node list.
            if (nodelist == null)
            {
                if (m_XML == null)
                {
                    return null;
                }

                // The document's child list includes the XML declaration, whose name "xml" is
                // skipped below.
                nodelist = m_XML.ChildNodes;
            }


            // Each call builds exactly one item. The first eligible element in the list names it,
            // and the next eligible sibling ends the call.
            SafTItem tmpSaftItem = new SafTItem();
            // Recursion passes the parent's child list together with the child's position.
            // Example: for <Header><SafT_Type/><Company/><Date/></Header>, Company is built by a
            // call that starts at index 1 and returns when it reaches Date, and Date is built by a
            // separate call starting at index 2.
            for (int i = nStart; i < nodelist.Count; i++)
            {
                XmlNode tmpNode = nodelist[i];
                // Elements whose names start with SafT_, ZALRINEX_ or WOW_ describe their parent
                // and never become items themselves.
                if (tmpNode.Name.CompareTo("xml") != 0 && !(tmpNode.Name.StartsWith("SafT_") || tmpNode.Name.StartsWith("ZALRINEX_") || tmpNode.Name.StartsWith("WOW_")))
                {

                    // A name is set only on the first eligible element; reaching a second one
                    // means this item is complete.
                    if (tmpSaftItem.Saft_TagName == "" || tmpSaftItem.Saft_TagName == null)
                    {
                        tmpSaftItem.Saft_TagName = tmpNode.Name;
                        // Template attributes are copied once so the result node can write them
                        // back through CopyItemAttributes.
                        if (tmpNode.Attributes != null && tmpNode.Attributes.Count > 0 && tmpSaftItem.SaftItemAttributes == null)
                        {
                            tmpSaftItem.SaftItemAttributes = new List<structsaftItemAttributes>();
                            for (int attributeIndex = 0; attributeIndex < tmpNode.Attributes.Count; attributeIndex++)
                            {
                                structsaftItemAttributes tmpAttribute = new structsaftItemAttributes();
                                tmpAttribute.attributeName = tmpNode.Attributes[attributeIndex].Name;
                                tmpAttribute.Attributevalue = tmpNode.Attributes[attributeIndex].InnerText;
                                tmpSaftItem.SaftItemAttributes.Add(tmpAttribute);
                            }

                        }
                    }
                    else
                    {
                        // Stops at the next sibling, which the parent builds with its own call.
                        return tmpSaftItem;
                    }

                    for (int indexNode = 0; indexNode < tmpNode.ChildNodes.Count; indexNode++)
                    {
                        XmlNode tmpSubNode = tmpNode.ChildNodes[indexNode];
                        // WOW_ children go to the switch but match no case, so their content is
                        // dropped.
                        if (tmpSubNode.Name.StartsWith("SafT_") || tmpSubNode.Name.StartsWith("ZALRINEX_") || tmpSubNode.Name.StartsWith("WOW_"))
                        {
                            switch (tmpSubNode.Name)
                            {
                                case "SafT_Type":
                                    tmpSaftItem.SafT_StructType = tmpSubNode.InnerText;
                                    break;
                                case "SafT_Mandatory":
                                    // Only the text "true", in any case, makes an item mandatory;
                                    // any other text or a missing element leaves it optional.
                                    tmpSaftItem.SafT_Mandatory = tmpSubNode.InnerText.ToUpper().Equals("TRUE");
                                    break;
                                case "SafT_Field":
                                    tmpSaftItem.SafT_Field = tmpSubNode.InnerText;
                                    break;
                                case "SafT_Format":
                                    tmpSaftItem.Saft_Format = tmpSubNode.InnerText;
                                    break;
                                case "SafT_Length":
                                    tmpSaftItem.SafT_Length = tmpSubNode.InnerText;
                                    break;
                                case "SafT_Value":
                                    tmpSaftItem.SafT_Value = tmpSubNode.InnerText;
                                    break;
                                case "SafT_ActionToDo":
                                    tmpSaftItem.Saft_ActionToDo = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Field":
                                    tmpSaftItem.ZALRINEX_Field = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Table":
                                    tmpSaftItem.ZALRINEX_Table = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Where":
                                    tmpSaftItem.ZALRINEX_Where = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Conditions":
                                    tmpSaftItem.ZALRINEX_Conditions = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_DefaultValue":
                                    tmpSaftItem.ZALRINEX_DefaultValue = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Index":
                                    tmpSaftItem.ZALRINEX_Index = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_IndexFrom":
                                    tmpSaftItem.ZALRINEX_IndexFrom = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_IndexTo":
                                    tmpSaftItem.ZALRINEX_IndexTo = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_Loop":
                                    tmpSaftItem.ZALRINEX_Loop = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_DataToCheck":
                                    tmpSaftItem.ZALRINEX_DataToCheck = tmpSubNode.InnerText;
                                    break;
                                case "ZALRINEX_DataToCheckMsgName":
                                    tmpSaftItem.ZALRINEX_DataToCheckMsgName = tmpSubNode.InnerText;
                                    break;
                                case "SafT_UniqueKey":
                                    tmpSaftItem.SafT_UniqueKey = tmpSubNode.InnerText;
                                    break;
                                case "SafT_Comment":
                                    tmpSaftItem.SafT_Comment = tmpSubNode.InnerText;
                                    break;
                            }
                        }
                        else
                        {
                            if (tmpSaftItem.SafT_Child == null)
                            {
                                // The child list is created on the first child element, so leaf
                                // items keep SafT_Child null, and CreateSaftResultStruct uses that
                                // to tell leaves from containers.
                                tmpSaftItem.SafT_Child = new List<SafTItem>();
                            }
                            if (tmpSubNode.ChildNodes != null)

                                tmpSaftItem.SafT_Child.Add(CreateSaftConvertorStruct(tmpNode.ChildNodes, indexNode));
                        }

                    }
                }
            }
            // Returned even when no eligible element was found; its tag name then stays at
            // SafTItem's default.
            return tmpSaftItem;
        }

        /// <summary>
        /// Runs one full export synchronously: create the API and load parameters, Init, Login,
        /// open the folder, build the book year list, read the software information, parse the
        /// template, sort the book years and store the range, verify that each folder opens, then
        /// fill the result tree book year by book year. Afterwards it writes the export and error
        /// files, shows a summary, re-enables the form and closes the log. When Init fails, nothing
        /// is exported and this method shows no message.
        /// </summary>
        public void WriteSaftResult()
        {
            DateTime debug = DateTime.Now;
            // Keeps a caller-supplied API object; a new one is created only when none is set.
            m_WBCAPI = m_WBCAPI ?? new CObdalinAPI();
            m_WBCAPI.m_ParentForm = m_ParentForm;
            string strZALRINEXPath = m_WBCAPI.GetZALRINEXApplicationPath();
            
            // Parameters are loaded before Init, using the ZALRINEX path that the API reports.
            LoadParamXML(strZALRINEXPath, ParametersPath,strCountryCode);
            m_WBCAPI.CivilYear = m_bCivilYear;
            


            if (m_WBCAPI.Init(m_strTmpPath))
            {

                m_WBCAPI.Login(m_strLogin, m_strPWD);
                m_strFolder = m_strFolder.Trim();
                // A return value of 0 means the folder opened. The flag is used only in the fiscal
                // year branch to decide whether to try the label as a book year.
                bool bFolderOpened = m_WBCAPI.openFolder(m_strFolder.Trim()) == 0;
                List<CObdalinAPI.BookYear> BookYearList = null;
                

                // A civil year can span several book years, each with its own periods and possibly
                // a backup folder. A fiscal year is a single entry: the label is tried as a book
                // year first, then looked up as a civil year, and gets "-1" with its label kept (the check
                // pass below reports it) when neither works.
                if (m_bCivilYear)
                {
                    // A civil year can produce several entries, each with its own BOOKYEAR,
                    // periods and optional backup folder.
                    BookYearList = m_WBCAPI.getBookYearListFromCivilYear(m_strBookingYear);
                }
                else
                {
                    CObdalinAPI.BookYear newBy = new CObdalinAPI.BookYear();
                    newBy.SHORTLABEL = m_strBookingYear;
                    if (bFolderOpened && m_WBCAPI.openBookYear(m_strBookingYear) == 0)//FIscal Year
                    {
                        newBy.BOOKYEAR = m_WBCAPI.getBookYear();
                    }
                    else
                    {

                        newBy = m_WBCAPI.getBookYearFromCivilYear(m_strBookingYear);
                        if (newBy.BOOKYEAR == null || newBy.BOOKYEAR == "")
                        {
                            newBy.BOOKYEAR = "-1";
                            newBy.SHORTLABEL = m_strBookingYear;
                        }

                    }

                    // A single book year starts with the full range "00" to "99"; PERIOD values on
                    // the entry replace these below.
                    m_WBCAPI.STARTPERIOD = "00";
                    m_WBCAPI.ENDPERIOD = "99";



                    BookYearList = new List<CObdalinAPI.BookYear>();
                    BookYearList.Add(newBy);
                }
                // Get Software information
                if (m_WBCAPI.InitSoftInformation() == false)
                {
                    // Reached before the template is parsed. The form is reset and the log closed,
                    // because this return skips the common cleanup at the end.
                    Form1.ShowMessageDlg(m_ParentForm, "Impossible to get the obdalin.exe information.\r\nCheck your installation or access right to the registry");
                    if (m_ParentForm != null)
                    {
                        Form1.HideControl(m_ParentForm.ProgressBar);
                        Form1.HideControl(m_ParentForm.LabelExporting);
                        Form1.EnableControl(m_ParentForm.ComboBoxCompany);
                        Form1.EnableControl(m_ParentForm.TxtLogin);
                        Form1.EnableControl(m_ParentForm.TxtPwd);
                        Form1.EnableControl(m_ParentForm.Button1);
                        Form1.EnableControl(m_ParentForm.RadioBtnCivilYear);
                        Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear);
                        // The year combo is enabled only for civil years and the financial combo
                        // only for fiscal years, matching the radio buttons.
                        Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                        Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                        Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat);
                        Form1.EnableControl(m_ParentForm.ButtonExportDirectory);
                        Form1.EnableControl(m_ParentForm.LabelCountry);
                        Form1.EnableControl(m_ParentForm.LabelExportDirectory);
                        Form1.EnableControl(m_ParentForm.LabelLogin);
                        Form1.EnableControl(m_ParentForm.LabelPassword);
                        Form1.EnableControl(m_ParentForm.LabelCompany);
                        Form1.EnableControl(m_ParentForm.LabelMessage);
                    }
                    Log.CloseFile();
                    return;
                }

                // Remembers which folder is open so that consecutive book years in the same folder
                // do not reopen it; the empty start forces the first open.
                string oldfoldername = "";
                // Parsed only after the software check. A null result skips building and writing
                // but still reaches the cleanup below.
                var safT = CreateSaftConvertorStruct();

                // One root shared by all book years. Each CreateSaftResultStruct call fills the
                // same tree, and later book years merge into rows built by earlier ones.
                SafTItemResult safTItemResult = new SafTItemResult();
                // One entry per "LU" book year whose REFPCN check found something; it is kept even
                // when the user cancels that book year.
                List<CObdalinAPI.InvalidREFPCN> listinvalidAccount = new List<CObdalinAPI.InvalidREFPCN>();

                // Keys are ZALRINEX_DataToCheckMsgName values and values are boxed MISSINGELEMENT
                // counters filled by EMPTY checks.
                Hashtable listMissingElement = new Hashtable();
                List<ERRORSAFT> listError = new List<ERRORSAFT>();
                bool bWriteFailed = false;
                if (safT != null)
                {
                    // BOOKYEAR is a string, so the order follows string comparison; first and last
                    // below are taken from this order.
                    BookYearList = (from o in BookYearList
                                    orderby o.BOOKYEAR
                                    select o).ToList();
                    // An empty list makes the indexing throw. The catch leaves the range on
                    // m_WBCAPI as it was and lets the run continue.
                    try
                    {
                        // ConvertWhere and CreateSaftResultStruct compare these with the current
                        // book year to decide opening, closing and period filters.
                        m_WBCAPI.STARTBOOKYEAR = BookYearList[0].BOOKYEAR;
                        m_WBCAPI.ENDBOOKYEAR = BookYearList[BookYearList.Count - 1].BOOKYEAR;
                        // The first entry's PERIOD limits the start and the last entry's PERIOD
                        // limits the end. Example: if the first entry carries "07" and the last
                        // "06", the range runs from period 07 of the first book year to period 06
                        // of the last.
                        if (BookYearList[0].PERIOD != null)
                        {
                            m_WBCAPI.STARTPERIOD = BookYearList[0].PERIOD;

                        }
                        if (BookYearList[BookYearList.Count - 1].PERIOD != null)
                        {
                            m_WBCAPI.ENDPERIOD = BookYearList[BookYearList.Count - 1].PERIOD;
                        }
                        // A null or empty period means the full range: "00" for the start, "99"
                        // for the end.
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
                    // Closed so the check loop below can open each entry's own folder.
                    m_WBCAPI.closeFolder();

                    // Check pass: every entry's folder, or its backup folder, must open. A failure
                    // to open the book year only warns, but a folder that cannot be opened ends
                    // the whole export with the form restored. A fiscal entry with BOOKYEAR "-1"
                    // is reported here.
                    for (int indexBookYearList = 0; indexBookYearList < BookYearList.Count && !STOPTHREAD; indexBookYearList++)
                    {

                        string strcurfolder = m_strFolder;
                        if (BookYearList[indexBookYearList].BACKUPFOLDERNAME != null && BookYearList[indexBookYearList].BACKUPFOLDERNAME != "")
                        {
                            strcurfolder = BookYearList[indexBookYearList].BACKUPFOLDERNAME;
                        }
                        // Zero means success here as well.
                        if (m_WBCAPI.openFolder(strcurfolder) == 0)
                        {
                            // Codes 2 and 3 are reported as book year problems and 1 and 4 as
                            // folder problems; 0 and any other code pass without a message.
                            var result = m_WBCAPI.openBookYear(BookYearList[indexBookYearList].SHORTLABEL);
                            switch (result)
                            {
                                case 2:
                                case 3:
                                    Form1.ShowMessageDlg(m_ParentForm, "Warning impossible to find or open the bookyear " + BookYearList[indexBookYearList].SHORTLABEL + " for the folder " + strcurfolder);
                                    break;
                                case 1:
                                case 4:
                                    Form1.ShowMessageDlg(m_ParentForm, "impossible to find or open the accounting folder " + strcurfolder);
                                    break;
                                default:
                                    break;
                            }

                            m_WBCAPI.closeFolder();//close the book year
                        }
                        else
                        {
                            Form1.ShowMessageDlg(m_ParentForm, "impossible to find or open the accounting folder " + strcurfolder);
                            if (m_ParentForm != null)
                            {
                                Form1.HideControl(m_ParentForm.ProgressBar);
                                Form1.HideControl(m_ParentForm.LabelExporting);
                                Form1.EnableControl(m_ParentForm.ComboBoxCompany);
                                Form1.EnableControl(m_ParentForm.TxtLogin);
                                Form1.EnableControl(m_ParentForm.TxtPwd);
                                Form1.EnableControl(m_ParentForm.Button1);
                                Form1.EnableControl(m_ParentForm.RadioBtnCivilYear);
                                Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear);
                                Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                                Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                                Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat);
                                Form1.EnableControl(m_ParentForm.ButtonExportDirectory);
                                Form1.EnableControl(m_ParentForm.LabelCountry);
                                Form1.EnableControl(m_ParentForm.LabelExportDirectory);
                                Form1.EnableControl(m_ParentForm.LabelLogin);
                                Form1.EnableControl(m_ParentForm.LabelPassword);
                                Form1.EnableControl(m_ParentForm.LabelCompany);
                                Form1.EnableControl(m_ParentForm.LabelMessage);
                            }
                            Log.CloseFile();
                            return;
                        }

                    }

                    // BOOKYEAR values already exported. An entry whose BOOKYEAR was already seen
                    // is skipped, so each book year fills the tree only once.
                    List<string> aBYList = new List<string>();
                    for (int indexBookYearList = 0; indexBookYearList < BookYearList.Count; indexBookYearList++)
                    {

                        if (aBYList.Count > 0 && aBYList.IndexOf(BookYearList[indexBookYearList].BOOKYEAR) != -1)
                        {
                            continue;
                        }


                        // With a backup folder, that folder is opened, but only when it differs
                        // from the open one.
                        if (BookYearList[indexBookYearList].BACKUPFOLDERNAME != null && BookYearList[indexBookYearList].BACKUPFOLDERNAME != "")
                        {
                            if (BookYearList[indexBookYearList].BACKUPFOLDERNAME.CompareTo(oldfoldername) != 0)
                            {
                                m_WBCAPI.closeFolder();
                                m_WBCAPI.openFolder(BookYearList[indexBookYearList].BACKUPFOLDERNAME);//Open the accounting Folder
                                oldfoldername = BookYearList[indexBookYearList].BACKUPFOLDERNAME;
                            }
                        }
                        else
                        {
                            // Without a backup folder, the main folder is reopened only when
                            // another folder is open.
                            if (oldfoldername.CompareTo(m_strFolder) != 0)
                            {
                                m_WBCAPI.closeFolder();
                                m_WBCAPI.openFolder(m_strFolder);//Open the accounting Folder
                                oldfoldername = m_strFolder;
                            }
                        }

                        // For backup folders, when the API has an active book year path, the
                        // needed analytic or asset files are looked for in the entry's own path.
                        // If either file of a pair is missing, the active path is passed on;
                        // otherwise the path is cleared. Entries in the main folder always clear
                        // it.
                        if (BookYearList[indexBookYearList].BACKUPFOLDERNAME != null && BookYearList[indexBookYearList].BACKUPFOLDERNAME != "" && m_WBCAPI.ACTIVEBOOKYEARPATH != "")
                        {
                            bool bact = false;
                            if (m_WBCAPI.ISANA)
                            {
                                // The analytic files are named from SHORTLABEL with "_anf.dbf" and
                                // "_ant.dbf".
                                if (File.Exists(BookYearList[indexBookYearList].BOOKYEARPATH + @"\" + BookYearList[indexBookYearList].SHORTLABEL + "_anf.dbf") == false ||
                                    File.Exists(BookYearList[indexBookYearList].BOOKYEARPATH + @"\" + BookYearList[indexBookYearList].SHORTLABEL + "_ant.dbf") == false)
                                {
                                    bact = true;
                                }
                            }
                            if (m_WBCAPI.ISASSET)
                            {
                                // The asset files are named from the entry's ToString() with
                                // "_ast.dbf" and "_asf.dbf".
                                if (File.Exists(BookYearList[indexBookYearList].BOOKYEARPATH + @"\" + BookYearList[indexBookYearList].ToString() + "_ast.dbf") == false ||
                                    File.Exists(BookYearList[indexBookYearList].BOOKYEARPATH + @"\" + BookYearList[indexBookYearList].ToString() + "_asf.dbf") == false)
                                {
                                    bact = true;
                                }
                            }

                            if (bact)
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


                        // A null label or a failed open skips this book year's data without a
                        // message, but its BOOKYEAR is still recorded below as done.
                        if (BookYearList[indexBookYearList].SHORTLABEL != null && m_WBCAPI.openBookYear(BookYearList[indexBookYearList].SHORTLABEL.Trim()) == 0)
                        {
                            bool bcontinue = true;
                            // The REFPCN check runs only for country code "LU". The user may
                            // cancel this book year, but the findings go to the error file either
                            // way.
                            if (strCountryCode == "LU")
                            {
                                // In civil-year mode the civil label is passed; otherwise an empty
                                // string is passed.
                                CObdalinAPI.InvalidREFPCN strinvalidAccount = m_WBCAPI.CheckREFPCN(this, BookYearList[indexBookYearList].BOOKYEAR, m_WBCAPI.CivilYear ? m_strBookingYear : "");
                                if (!String.IsNullOrEmpty(strinvalidAccount.strAccount) || !String.IsNullOrEmpty(strinvalidAccount.strREFPCNInvalid))
                                {
                                    string strMessage = "";
                                    if (!String.IsNullOrEmpty(strinvalidAccount.strAccount))
                                    {
                                        strMessage = "Some account(s) are not valid. Please fill the REFPCN for :\r\n" + strinvalidAccount.strAccount + "";
                                    }
                                    if (!String.IsNullOrEmpty(strinvalidAccount.strREFPCNInvalid))
                                    {
                                        if (!String.IsNullOrEmpty(strMessage))
                                        {
                                            strMessage += "\r\n\r\n";

                                        }
                                        strMessage = strMessage + "Some account(s) don't have a valid REFPCN. Please check the REFPCN for :\r\n" + strinvalidAccount.strREFPCNInvalid;
                                    }
                                    // OK continues and Cancel skips building for this book year
                                    // only; the loop moves on to the next one.
                                    bcontinue = Form1.ShowMessageDlg(m_ParentForm, strMessage + "\r\n\r\nDo you want to continue ?", "", MessageBoxButtons.OKCancel) == DialogResult.OK;

                                    listinvalidAccount.Add(strinvalidAccount);
                                }
                            }
                            if (bcontinue)
                            {
                                // The same variable is passed for all three ref parameters, so at
                                // top level they alias one int starting at -1. -1 tells
                                // CreateSaftResultStruct that no parent row position is shared.
                                int nParentSavedIndex = -1;
                                int nStart = System.Environment.TickCount;
                                // Prepared again for every book year, using the loaded type
                                // definitions.
                                m_WBCAPI.initWBCSQLObject(m_SaftTypes);
                                // replaceByParamInfo changes the template tree in place and
                                // returns the same root. The rewritten strings therefore stay in
                                // safT for later book years and for the check pass during writing.
                                CreateSaftResultStruct(replaceByParamInfo(safT), null, safTItemResult, ref nParentSavedIndex, ref nParentSavedIndex, ref nParentSavedIndex, null, -1, m_WBCAPI.isSQLFolder());
                            }

                        }

                        aBYList.Add(BookYearList[indexBookYearList].BOOKYEAR);

                    }
                    // Nothing is written when no root tag was set, for example when every book
                    // year was skipped.
                    if (safTItemResult != null && safTItemResult.SaftXMLTagName != null)
                    {
                        XmlTextWriter textWritter = null;
                        try
                        {
                            if (m_ParentForm != null)
                            {
                                Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Write FAIA file and check data validity");
                            }
                            DateTime start = DateTime.Now;
                            // Creates or overwrites the export file as UTF-8.
                            textWritter = new XmlTextWriter(m_strOutputFileName, System.Text.Encoding.GetEncoding("utf-8"));
                            // Writes the XML declaration with standalone="no".
                            textWritter.WriteStartDocument(false);


                            // The template root is passed so each check can find the template item
                            // for a node by its tag path.
                            WriteXMLResultAndCheckError(textWritter, safTItemResult, safT, ref listError, ref listMissingElement);


                            textWritter.WriteEndDocument();

                            textWritter.Flush();
                            textWritter.Close();


                        }
                        catch (InvalidOperationException e)
                        {
                            Console.WriteLine(e.Message);
                            bWriteFailed = true;
                        }
                        catch
                        {
                            bWriteFailed = true;
                        }
                        // Closes the writer left open by an exception so the file handle is
                        // released.
                        if (bWriteFailed && textWritter != null)
                        {
                            textWritter.Close();
                        }
                    }
                    try
                    {
                        // The error file exists only when there is something to report. Exceptions
                        // while writing it are swallowed, so the summary dialog still appears.
                        if (listinvalidAccount.Count > 0 || listError.Count > 0)
                        {
                            XmlTextWriter textWritterError = new XmlTextWriter(m_strOutputErrorFileName, System.Text.Encoding.GetEncoding("utf-8")); ;
                            textWritterError.WriteStartDocument(false);

                            WriteXMLError(textWritterError, listError, listinvalidAccount);

                            textWritterError.WriteEndDocument();

                            textWritterError.Flush();
                            textWritterError.Close();
                        }
                    }
                    catch
                    {
                    }

                }
                // Closed on every path that gets past Init, template or not.
                m_WBCAPI.closeFolder();//Close the accounting Folder
                DateTime toglobal = DateTime.Now;
                string strError = "";
                // The summary text is built only when at least one EMPTY counter exists; without
                // one, error descriptions stay out of the dialog text even though they are in the
                // error file.
                if (listMissingElement.Count > 0)
                {
                    foreach (DictionaryEntry tmpHash in listMissingElement)
                    {
                        MISSINGELEMENT tmpMissinfElement = (MISSINGELEMENT)tmpHash.Value;
                        // Example: 5 missing out of 20 with Percent 25 gives 25 >= 25, so a
                        // warning line is added.
                        if ((tmpMissinfElement.ElementMissing / tmpMissinfElement.ElementCount * 100.0) >= tmpMissinfElement.Percent)
                        {
                            strError += String.Format("More than {0}% of {1} missing\r\n", tmpMissinfElement.Percent.ToString(), tmpHash.Key.ToString());
                        }
                    }

                    if (!String.IsNullOrEmpty(strError))
                    {
                        strError = "\r\nWarning\r\n" + strError + "";
                    }

                    if (listError.Count > 0)
                    {
                        strError = strError + "\r\nError\r\n";
                        foreach (SafTXML.ERRORSAFT tmpErrorSaft in listError)
                        {
                            strError = strError + tmpErrorSaft.strDescription + "\r\n";
                        }
                    }
                }

                // Without output, a message appears only when writing failed or invalid accounts
                // were found.
                if (safTItemResult != null && safTItemResult.SaftXMLTagName != null && !bWriteFailed)
                {
                    // A successful write with problems names the error file; a clean write shows
                    // only the success line and any warnings.
                    if (listinvalidAccount.Count > 0 || listError.Count > 0)
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Data exported successfully but some error was detected\r\nAll error are exported into this file\r\n" + m_strOutputErrorFileName + "" + strError, "", MessageBoxButtons.OK);
                    }
                    else
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Data exported successfully" + strError);
                    }
                }
                else if (bWriteFailed)
                {
                    // Shown when writing threw; the summary text is appended.
                    Form1.ShowMessageDlg(m_ParentForm, "Error when writing the FAIA file\r\n" + m_strOutputFileName + strError, "", MessageBoxButtons.OK);
                }
                else
                {
                    if (listinvalidAccount.Count > 0)
                    {
                        Form1.ShowMessageDlg(m_ParentForm, "Error when exporting data" + "\r\nAll error are exported into this file\r\n" + m_strOutputErrorFileName + strError, "", MessageBoxButtons.OK);
                    }
                }
            }

            // Common cleanup for the success path and for a failed Init; the early returns above
            // repeat it.
            if (m_ParentForm != null)
            {
                Form1.HideControl(m_ParentForm.ProgressBar);
                Form1.HideControl(m_ParentForm.LabelExporting);
                Form1.EnableControl(m_ParentForm.ComboBoxCompany);
                Form1.EnableControl(m_ParentForm.TxtLogin);
                Form1.EnableControl(m_ParentForm.TxtPwd);
                Form1.EnableControl(m_ParentForm.Button1);
                Form1.EnableControl(m_ParentForm.RadioBtnCivilYear);
                Form1.EnableControl(m_ParentForm.RadioBtnFiscalYear);
                Form1.EnableControl(m_ParentForm.ComboBoxYear, m_ParentForm.RadioBtnCivilYear.Checked);
                Form1.EnableControl(m_ParentForm.ComboBoxFinancial, m_ParentForm.RadioBtnFiscalYear.Checked);
                Form1.EnableControl(m_ParentForm.ComboBoxSaftFormat);
                Form1.EnableControl(m_ParentForm.ButtonExportDirectory);
                Form1.EnableControl(m_ParentForm.LabelCountry);
                Form1.EnableControl(m_ParentForm.LabelExportDirectory);
                Form1.EnableControl(m_ParentForm.LabelLogin);
                Form1.EnableControl(m_ParentForm.LabelPassword);
                Form1.EnableControl(m_ParentForm.LabelCompany);
                Form1.EnableControl(m_ParentForm.LabelMessage);
            }

            Log.CloseFile();
        }

        /// <summary>
        /// For SQL folders, resolves per-book-year tags in the template before building. Where,
        /// Index, IndexFrom, IndexTo and Conditions get INDICE and the fixed keywords replaced, but
        /// table lookups are left in place. Field gets INDICE only for EACH loops and table items.
        /// The bare DBK table becomes DBK_ plus the two-digit current book year number, so with
        /// number 3, "DBK" becomes "DBK_03" and "DBK-&gt;CODE" becomes "DBK_03-&gt;CODE". Other
        /// folders get the item back untouched.
        /// </summary>
        private SafTItem replaceByParamInfo(SafTItem safTItem, int fieldindex = -1)
        {
            if (m_WBCAPI.isSQLFolder())
            {
                SafTItem parentSafTItem = safTItem;

                // At the root fieldindex is -1, so an INDICE tag there becomes "0"; children get
                // their list position instead.
                parentSafTItem.ZALRINEX_Where = modifyWhereCondition(parentSafTItem.ZALRINEX_Where, parentSafTItem.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.WHERE, CONVERTTYPE.WHERE);
                if (!String.IsNullOrWhiteSpace(parentSafTItem.ZALRINEX_Field))
                {
                    // The EACH test is case-sensitive and requires EACH at the very start of the
                    // loop text.
                    if ((parentSafTItem.ZALRINEX_Loop != null && parentSafTItem.ZALRINEX_Loop.IndexOf("EACH") == 0) || (parentSafTItem.SafT_StructType != null && parentSafTItem.SafT_StructType.ToUpper() == "TABLE"))
                    {
                        parentSafTItem.ZALRINEX_Field = ReplaceStringByIndice(parentSafTItem.ZALRINEX_Field, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                    }
                }
                parentSafTItem.ZALRINEX_Index = modifyWhereCondition(parentSafTItem.ZALRINEX_Index, parentSafTItem.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.FIELD);
                parentSafTItem.ZALRINEX_IndexFrom = modifyWhereCondition(parentSafTItem.ZALRINEX_IndexFrom, parentSafTItem.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.INDEXFROM);
                parentSafTItem.ZALRINEX_IndexTo = modifyWhereCondition(parentSafTItem.ZALRINEX_IndexTo, parentSafTItem.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD, CONVERTTYPE.INDEXTO);
                // Conditions is converted against itself as its own condition text.
                parentSafTItem.ZALRINEX_Conditions = modifyWhereCondition(parentSafTItem.ZALRINEX_Conditions, parentSafTItem.ZALRINEX_Conditions, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.CONDITION, CONVERTTYPE.WHERE);
                // Only the exact table name "DBK" gets the suffix; other names stay as written.
                if (parentSafTItem.ZALRINEX_Table != null && parentSafTItem.ZALRINEX_Table.Equals("DBK"))
                {
                    parentSafTItem.ZALRINEX_Table = parentSafTItem.ZALRINEX_Table + "_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2");
                }
                if (parentSafTItem.ZALRINEX_IndexFrom != null && parentSafTItem.ZALRINEX_IndexFrom.Contains("DBK->", StringComparison.InvariantCultureIgnoreCase))
                {
                    parentSafTItem.ZALRINEX_IndexFrom = parentSafTItem.ZALRINEX_IndexFrom.Replace("DBK->", "DBK_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2")+"->");
                }
                if (parentSafTItem.ZALRINEX_IndexTo != null && parentSafTItem.ZALRINEX_IndexTo.Contains("DBK->", StringComparison.InvariantCultureIgnoreCase))
                {
                    parentSafTItem.ZALRINEX_IndexTo = parentSafTItem.ZALRINEX_IndexTo.Replace("DBK->", "DBK_" + m_WBCAPI.getCurrentBookYearAsNumber().ToString("D2") + "->");
                }
                // Header children are not rewritten, so their tags remain for ConvertWhere at
                // build time.
                if (parentSafTItem.SafT_Child != null && !parentSafTItem.Saft_TagName.Equals("Header", StringComparison.InvariantCultureIgnoreCase))
                {
                    for (int indexNode = 0; indexNode < parentSafTItem.SafT_Child.Count; indexNode++)
                    {
                        SafTItem tmpSubSafT_Child = parentSafTItem.SafT_Child.ElementAt(indexNode);
                        // Passing the child's position makes INDICE in child i become i + 1, which
                        // numbers repeated fields within a table item.
                        parentSafTItem.SafT_Child[indexNode] = replaceByParamInfo(tmpSubSafT_Child, indexNode);
                    }
                }
                return parentSafTItem;
            }
            return safTItem;
        }

        /// <summary>
        /// Blank text is returned as it is. Other text gets INDICE and BOOKYEARNUM replaced first,
        /// then ConvertWhere runs with table lookups turned off, so [Table.Field] and "-&gt;" tags
        /// survive until CreateSaftResultStruct resolves them against the open record.
        /// </summary>
        private string modifyWhereCondition(string strWhere, string condition, int fieldindex, ZALRINEX_WHERE_FIELD_CONDITION type, CONVERTTYPE convertType)
        {
            if (!String.IsNullOrWhiteSpace(strWhere))
            {
                strWhere = ReplaceStringByIndice(strWhere, fieldindex, type);
                strWhere = ConvertWhere(strWhere, condition, convertType, false);
            }
            return strWhere;
        }

        /// <summary>
        /// Writes one result node and its subtree. Before writing, it runs the template's
        /// ZALRINEX_DataToCheck checks for the node, adding to listError and listMissingElement.
        /// strxmlNode is the dotted tag path. xmlNodeInfo is the readable path, such as
        /// "Customer:value-&gt;Name:value".
        /// </summary>
        private void WriteXMLResultAndCheckError(XmlWriter writer, SafTItemResult saftResul, SafTItem _saftItem, ref List<ERRORSAFT> listError, ref Hashtable listMissingElement, String strxmlNode = "", String xmlNodeInfo = "", SafTItemResult _saftResultRoot = null)
        {
            // Only the top-level call omits the root; recursion passes the same root down so EXIST
            // and NBLINE can search the whole tree.
            if (_saftResultRoot == null)
            {
                _saftResultRoot = saftResul;
            }

            // A node without a tag name is skipped together with its subtree: nothing is written
            // and no checks run.
            if (saftResul.SaftXMLTagName != null && saftResul.SaftXMLTagName != "")
            {
                // Builds the dotted path, such as "AuditFile.Header.Company" for a Company node
                // under Header.
                if (!String.IsNullOrEmpty(strxmlNode))
                {
                    strxmlNode += ".";
                }
                strxmlNode += saftResul.SaftXMLTagName;


                if (!String.IsNullOrEmpty(xmlNodeInfo))
                {
                    xmlNodeInfo += "->";
                }
                xmlNodeInfo += saftResul.SaftXMLTagName;
                // The readable path gets ":value" for leaves. For containers it takes the value of
                // a child named tag + "ID", so a Customer whose CustomerID is "C01" shows as
                // "Customer:C01".
                if (!String.IsNullOrEmpty(saftResul.SaftValue))
                {
                    xmlNodeInfo = xmlNodeInfo + ":" + saftResul.SaftValue;
                }
                else if (saftResul.SaftChild != null)
                {
                    for (int SaftChildIdx = 0; SaftChildIdx < saftResul.SaftChild.Count; SaftChildIdx++)
                    {
                        if (saftResul.SaftChild.ElementAt(SaftChildIdx).SaftXMLTagName == saftResul.SaftXMLTagName + "ID")
                        {
                            xmlNodeInfo = xmlNodeInfo + ":" + saftResul.SaftChild.ElementAt(SaftChildIdx).SaftValue;
                            break;
                        }
                    }
                }
                // Get SaftItem from xmlNode
                SafTItem tmpSaftItem = _saftItem;
                // Holds the template item matched by the last path segment, or stays null when
                // that segment is not found.
                SafTItem saftItemFather = null;
                string strTofind = strxmlNode;
                int idxPoint = -1;
                // Walks the template from the root along the path. A segment that matches no child
                // leaves the cursor where it is and the walk goes on, so the root's own name,
                // which is not among its children, is passed over; checks are read only when the
                // final segment matches.
                do
                {
                    idxPoint = strTofind.IndexOf(".");
                    bool bLastitem = false;
                    if (idxPoint == -1)
                    {
                        idxPoint = strTofind.Length;
                        bLastitem = true;
                    }
                    if (idxPoint != -1)
                    {
                        if (tmpSaftItem.SafT_Child != null)
                        {
                            for (int indexChild = 0; indexChild < tmpSaftItem.SafT_Child.Count; indexChild++)
                            {
                                if (tmpSaftItem.SafT_Child.ElementAt(indexChild).Saft_TagName == strTofind.Substring(0, idxPoint))
                                {
                                    tmpSaftItem = tmpSaftItem.SafT_Child.ElementAt(indexChild);
                                    if (!bLastitem)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        saftItemFather = tmpSaftItem;
                                        break;
                                    }
                                }
                            }
                        }

                        // Moves past the segment and its dot; an empty remainder ends the walk.
                        if (idxPoint + 1 < strTofind.Length)
                        {
                            strTofind = strTofind.Substring(idxPoint + 1);
                        }
                        else
                        {
                            strTofind = "";
                        }
                    }
                }
                while (!String.IsNullOrEmpty(strTofind));
                // Checks are joined with "+", for example
                // "EMPTY(20)+EXIST(MasterFiles.Customers)". The text before "(" picks the check,
                // and the rest, without parentheses, is its argument.
                if (saftItemFather != null && !String.IsNullOrEmpty(saftItemFather.ZALRINEX_DataToCheck))
                {
                    string[] strsplit = saftItemFather.ZALRINEX_DataToCheck.Split(new string[] { "+" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int indexCheck = 0; indexCheck < strsplit.Count(); indexCheck++)
                    {
                        string strTocheck = strsplit.ElementAt(indexCheck);
                        if (!String.IsNullOrEmpty(strTocheck))
                        {
                            idxPoint = strTocheck.IndexOf("(");
                            if (idxPoint != -1)
                            {
                                string strMethod = strTocheck.Substring(0, idxPoint);
                                string strTocheck2 = strTocheck.Substring(idxPoint);
                                strTocheck2 = strTocheck2.Replace("(", "");
                                strTocheck2 = strTocheck2.Replace(")", "");
                                if (!String.IsNullOrEmpty(strMethod) && !String.IsNullOrEmpty(strTocheck2))
                                {
                                    SafTItemResult SafTItemResultRoot = null;
                                    SafTItemResult SafTItemResultFather = null;
                                    switch (strMethod)
                                    {
                                        // Counts one occurrence per node visit. Missing is decided
                                        // by the template item's SafT_Value, not by the written
                                        // value saftResul.SaftValue.
                                        case "EMPTY":
                                            {
                                                MISSINGELEMENT strTitleAndValue = new MISSINGELEMENT();
                                                strTitleAndValue.Percent = 0;
                                                strTitleAndValue.ElementCount = 0;
                                                strTitleAndValue.ElementMissing = 0;

                                                if (!String.IsNullOrEmpty(strTocheck2))
                                                {

                                                    // EMPTY counters accumulate per
                                                    // ZALRINEX_DataToCheckMsgName over the whole file, so
                                                    // items sharing a message name share one ratio.
                                                    // MISSINGELEMENT is a struct, so the copy must be
                                                    // stored back.
                                                    if (listMissingElement.ContainsKey(saftItemFather.ZALRINEX_DataToCheckMsgName))
                                                    {
                                                        strTitleAndValue = (MISSINGELEMENT)listMissingElement[saftItemFather.ZALRINEX_DataToCheckMsgName];
                                                    }
                                                    // A non-numeric percent throws here. Nothing in this
                                                    // method catches it, so WriteSaftResult's generic
                                                    // catch marks the write as failed.
                                                    strTitleAndValue.Percent = Convert.ToInt32(strTocheck2);
                                                    strTitleAndValue.ElementCount++;

                                                    if (String.IsNullOrEmpty(saftItemFather.SafT_Value))
                                                    {
                                                        strTitleAndValue.ElementMissing++;
                                                    }
                                                    listMissingElement[saftItemFather.ZALRINEX_DataToCheckMsgName] = strTitleAndValue;
                                                }
                                                break;
                                            }
                                        // Walks the result tree from the root along the argument
                                        // path. When the final node is found, each of its children
                                        // is searched for a child with this node's tag and value.
                                        // Example: EXIST(MasterFiles.Customers) on a CustomerID of
                                        // "C01" looks in every Customer under Customers for
                                        // CustomerID "C01"; only the first child with that tag in
                                        // each Customer is compared.
                                        case "EXIST":
                                            SafTItemResultRoot = _saftResultRoot;
                                            SafTItemResultFather = null;
                                            strTofind = strTocheck2;
                                            do
                                            {
                                                idxPoint = strTofind.IndexOf(".");
                                                bool bLastitem = false;
                                                if (idxPoint == -1)
                                                {
                                                    idxPoint = strTofind.Length;
                                                    bLastitem = true;
                                                }
                                                if (idxPoint != -1)
                                                {
                                                    if (SafTItemResultRoot.SaftChild != null)
                                                    {
                                                        for (int indexChild = 0; indexChild < SafTItemResultRoot.SaftChild.Count; indexChild++)
                                                        {
                                                            if (SafTItemResultRoot.SaftChild.ElementAt(indexChild).SaftXMLTagName == strTofind.Substring(0, idxPoint))
                                                            {
                                                                SafTItemResultRoot = SafTItemResultRoot.SaftChild.ElementAt(indexChild);
                                                                if (!bLastitem)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    SafTItemResultFather = SafTItemResultRoot;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (idxPoint + 1 < strTofind.Length)
                                                    {
                                                        strTofind = strTofind.Substring(idxPoint + 1);
                                                    }
                                                    else
                                                    {
                                                        strTofind = "";
                                                    }
                                                }
                                            }
                                            while (!String.IsNullOrEmpty(strTofind));
                                            bool bfound = false;
                                            if (SafTItemResultFather != null)
                                            {
                                                bool bok = false;
                                                if (listError.Count > 0)
                                                {
                                                    String strMsgTocheck = saftResul.SaftValue + " doesn't exist in " + saftItemFather.ZALRINEX_DataToCheckMsgName;
                                                    // Find returns a default ERRORSAFT with a null
                                                    // description when nothing matches, so bok is true
                                                    // only if the same message already exists. A value
                                                    // reported once is therefore not searched for or
                                                    // reported again.
                                                    bok = !String.IsNullOrWhiteSpace(listError.Find(v => v.strDescription.Equals(strMsgTocheck)).strDescription);
                                                }
                                                if (!bok)
                                                {
                                                    int indexSearch;
                                                    for (indexSearch = 0; indexSearch < SafTItemResultFather.SaftChild.Count; indexSearch++)
                                                    {
                                                        if (SafTItemResultFather.SaftChild.ElementAt(indexSearch) != null)
                                                        {
                                                            if (SafTItemResultFather.SaftChild.ElementAt(indexSearch).SaftChild != null)
                                                            {
                                                                int indexSearchSub;
                                                                for (indexSearchSub = 0; indexSearchSub < SafTItemResultFather.SaftChild.ElementAt(indexSearch).SaftChild.Count; indexSearchSub++)
                                                                {
                                                                    if (SafTItemResultFather.SaftChild.ElementAt(indexSearch).SaftChild.ElementAt(indexSearchSub).SaftXMLTagName == saftResul.SaftXMLTagName)
                                                                    {
                                                                        if (SafTItemResultFather.SaftChild.ElementAt(indexSearch).SaftChild.ElementAt(indexSearchSub).SaftValue == saftResul.SaftValue)
                                                                        {
                                                                            bfound = true;
                                                                        }
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        if (bfound)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (!bfound)
                                                    {
                                                        ERRORSAFT ErrorToReport;
                                                        ErrorToReport.strXMLNode = strxmlNode;
                                                        ErrorToReport.strDescription = saftResul.SaftValue + " doesn't exist in " + saftItemFather.ZALRINEX_DataToCheckMsgName;
                                                        ErrorToReport.strInfo = xmlNodeInfo;
                                                        listError.Add(ErrorToReport);
                                                    }
                                                }

                                            }

                                            break;
                                        // The argument is "path" or "path,childTag". The count
                                        // covers result nodes at the path, or with childTag, only
                                        // their children of that tag that have children; the
                                        // current node's value must equal that count.
                                        case "NBLINE":
                                            SafTItemResultRoot = _saftResultRoot;
                                            SafTItemResultFather = null;
                                            strTofind = strTocheck2;

                                            string strConditions = "";
                                            // Everything after the first comma is the child tag to
                                            // count; the path keeps only the part before it.
                                            idxPoint = strTofind.IndexOf(",");
                                            if (idxPoint != -1)
                                            {
                                                strConditions = strTofind.Substring(idxPoint + 1);
                                                strTofind = strTofind.Substring(0, idxPoint);
                                            }

                                            // Finds the template item for the path first, since
                                            // its type decides whether one result node or all
                                            // same-named siblings are counted.
                                            SafTItem tmpSaftItemParent = _saftItem;
                                            SafTItem saftItemFather2 = null;
                                            string strTofind2 = strTofind;
                                            do
                                            {
                                                idxPoint = strTofind2.IndexOf(".");
                                                bool bLastitem = false;
                                                if (idxPoint == -1)
                                                {
                                                    idxPoint = strTofind2.Length;
                                                    bLastitem = true;
                                                }
                                                if (idxPoint != -1)
                                                {
                                                    if (tmpSaftItemParent.SafT_Child != null)
                                                    {
                                                        for (int indexChild = 0; indexChild < tmpSaftItemParent.SafT_Child.Count; indexChild++)
                                                        {
                                                            if (tmpSaftItemParent.SafT_Child.ElementAt(indexChild).Saft_TagName == strTofind2.Substring(0, idxPoint))
                                                            {
                                                                tmpSaftItemParent = tmpSaftItemParent.SafT_Child.ElementAt(indexChild);
                                                                if (!bLastitem)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    saftItemFather2 = tmpSaftItemParent;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (idxPoint + 1 < strTofind2.Length)
                                                    {
                                                        strTofind2 = strTofind2.Substring(idxPoint + 1);
                                                    }
                                                    else
                                                    {
                                                        strTofind2 = "";
                                                    }
                                                }
                                            }
                                            while (!String.IsNullOrEmpty(strTofind2));
                                            // When the path has no template item, no count is made
                                            // and no error is added.
                                            if (saftItemFather2 != null)
                                            {
                                                SafTItemResultRoot = _saftResultRoot;
                                                SafTItemResultFather = null;
                                                int nLine = 0;

                                                do
                                                {
                                                    idxPoint = strTofind.IndexOf(".");
                                                    bool bLastitem = false;
                                                    if (idxPoint == -1)
                                                    {
                                                        idxPoint = strTofind.Length;
                                                        bLastitem = true;
                                                    }
                                                    if (idxPoint != -1)
                                                    {
                                                        if (SafTItemResultRoot.SaftChild != null)
                                                        {
                                                            for (int indexChild = 0; indexChild < SafTItemResultRoot.SaftChild.Count; indexChild++)
                                                            {
                                                                if (SafTItemResultRoot.SaftChild.ElementAt(indexChild).SaftXMLTagName == strTofind.Substring(0, idxPoint))
                                                                {
                                                                    // At the last segment, matching siblings without
                                                                    // children are skipped. For a "Loop" template item,
                                                                    // continue keeps counting every match, so three
                                                                    // filled nodes give 3; for other types the first
                                                                    // match is counted and the walk stops there.
                                                                    if (bLastitem)
                                                                    {
                                                                        if (SafTItemResultRoot.SaftChild.ElementAt(indexChild).SaftChild == null)
                                                                        {
                                                                            continue;
                                                                        }

                                                                        SafTItemResultFather = SafTItemResultRoot.SaftChild.ElementAt(indexChild);
                                                                        if (!String.IsNullOrEmpty(strConditions))
                                                                        {
                                                                            // With a child tag, only children of that tag that
                                                                            // themselves have children are counted, so empty
                                                                            // rows do not add to the line count.
                                                                            for (int indexChild2 = 0; indexChild2 < SafTItemResultFather.SaftChild.Count; indexChild2++)
                                                                            {
                                                                                if (SafTItemResultFather.SaftChild.ElementAt(indexChild2).SaftXMLTagName == strConditions && SafTItemResultFather.SaftChild.ElementAt(indexChild2).SaftChild != null)
                                                                                {
                                                                                    nLine++;
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            nLine++;
                                                                        }
                                                                        // The comparison with "Loop" is case-sensitive.
                                                                        if (tmpSaftItemParent.SafT_StructType == "Loop")
                                                                        {
                                                                            continue;
                                                                        }
                                                                    }

                                                                    SafTItemResultRoot = SafTItemResultRoot.SaftChild.ElementAt(indexChild);
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        if (idxPoint + 1 < strTofind.Length)
                                                        {
                                                            strTofind = strTofind.Substring(idxPoint + 1);
                                                        }
                                                        else
                                                        {
                                                            strTofind = "";
                                                        }
                                                    }
                                                }
                                                while (!String.IsNullOrEmpty(strTofind));
                                                // A value that is not an integer makes
                                                // Convert.ToInt32 throw; the catch drops the check,
                                                // so no error is recorded for that node.
                                                try
                                                {
                                                    if (String.IsNullOrEmpty(saftResul.SaftValue))
                                                    {
                                                        ERRORSAFT ErrorToReport;
                                                        ErrorToReport.strXMLNode = strxmlNode;
                                                        ErrorToReport.strDescription = "No number of line for " + saftItemFather.ZALRINEX_DataToCheckMsgName;
                                                        ErrorToReport.strInfo = xmlNodeInfo;
                                                        listError.Add(ErrorToReport);
                                                    }
                                                    else if (nLine != Convert.ToInt32(saftResul.SaftValue))
                                                    {
                                                        ERRORSAFT ErrorToReport;
                                                        ErrorToReport.strXMLNode = strxmlNode;
                                                        ErrorToReport.strDescription = "The number of line for " + saftResul.SaftXMLTagName + " is different than " + saftItemFather.ZALRINEX_DataToCheckMsgName;
                                                        ErrorToReport.strInfo = xmlNodeInfo;
                                                        listError.Add(ErrorToReport);
                                                    }
                                                }
                                                catch (Exception)
                                                {


                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Checks run above before this test, so nodes that are not written are still
                // checked. An optional node is written only when some leaf below it has a real
                // value.
                if (!saftResul.Mandatory && !IsSaftItemResultHasChild(saftResul))
                {
                    return;
                }
                // A start element is written only when there is a value or a child list, so a
                // mandatory node with neither writes nothing.
                bool bIsValue = ((saftResul.SaftValue != null) || (saftResul.SaftChild != null));
                if (bIsValue)
                {
                    writer.WriteStartElement(saftResul.SaftXMLTagName);
                    if (saftResul.SaftItemAttributes != null)
                    {
                        for (int indexAttribute = 0; indexAttribute < saftResul.SaftItemAttributes.Count; indexAttribute++)
                        {
                            writer.WriteAttributeString(saftResul.SaftItemAttributes[indexAttribute].attributeName, saftResul.SaftItemAttributes[indexAttribute].Attributevalue);
                        }
                    }
                }
                if (saftResul.SaftValue != null)
                {
                    // Only spaces are trimmed; tabs and other whitespace are written as they are.
                    writer.WriteValue(saftResul.SaftValue.TrimEnd(' ').TrimStart(' '));
                }

                if (saftResul.SaftChild != null)
                {
                    for (int indexChidren = 0; indexChidren < saftResul.SaftChild.Count; indexChidren++)
                    {
                        // Children inherit the extended path and readable path, so error entries
                        // show where in the tree they come from.
                        WriteXMLResultAndCheckError(writer, saftResul.SaftChild[indexChidren], _saftItem, ref listError, ref listMissingElement, strxmlNode, xmlNodeInfo, _saftResultRoot);
                    }
                }
                if (bIsValue)
                {
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the same structure with the same skip rules as WriteXMLResultAndCheckError, but
        /// runs no checks and builds no paths.
        /// </summary>
        private void WriteXMLResult(XmlWriter writer, SafTItemResult saftResul)
        {
            if (saftResul.SaftXMLTagName != null && saftResul.SaftXMLTagName != "")
            {

                if (!saftResul.Mandatory && !IsSaftItemResultHasChild(saftResul))
                {
                    return;
                }
                bool bIsValue = ((saftResul.SaftValue != null) || (saftResul.SaftChild != null));
                if (bIsValue)
                {
                    writer.WriteStartElement(saftResul.SaftXMLTagName);
                    if (saftResul.SaftItemAttributes != null)
                    {
                        for (int indexAttribute = 0; indexAttribute < saftResul.SaftItemAttributes.Count; indexAttribute++)
                        {
                            writer.WriteAttributeString(saftResul.SaftItemAttributes[indexAttribute].attributeName, saftResul.SaftItemAttributes[indexAttribute].Attributevalue);
                        }
                    }
                }
                if (saftResul.SaftValue != null)
                {
                    writer.WriteValue(saftResul.SaftValue.TrimEnd(' ').TrimStart(' '));
                }

                if (saftResul.SaftChild != null)
                {
                    for (int indexChidren = 0; indexChidren < saftResul.SaftChild.Count; indexChidren++)
                    {
                        WriteXMLResult(writer, saftResul.SaftChild[indexChidren]);
                    }
                }
                if (bIsValue)
                {
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes a single Error root. When the account list is non-null, it contains
        /// InvalidRefPCNAccount with NoREFPCN and NoValidREFPCN elements whose Accounts attribute
        /// joins the findings with ", "; the attribute is left out when no finding has text. After
        /// that comes an Errors element with one Error element per check, carrying XmlNode,
        /// Description and Information attributes. WriteSaftResult passes non-null lists, so both
        /// sections appear even when one is empty.
        /// </summary>
        private void WriteXMLError(XmlWriter writer, List<ERRORSAFT> listError, List<CObdalinAPI.InvalidREFPCN> listinvalidAccount)
        {
            writer.WriteStartElement("Error");
            if (listinvalidAccount != null)
            {
                writer.WriteStartElement("InvalidRefPCNAccount");
                writer.WriteStartElement("NoREFPCN");
                string strAccounts = "";
                for (int indexAccount = 0; indexAccount < listinvalidAccount.Count; indexAccount++)
                {
                    if (!String.IsNullOrEmpty(listinvalidAccount.ElementAt(indexAccount).strAccount))
                    {
                        strAccounts += (strAccounts == "" ? "" : ", ") + listinvalidAccount.ElementAt(indexAccount).strAccount;
                    }
                }
                if (strAccounts != "")
                {
                    writer.WriteAttributeString("Accounts", strAccounts);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("NoValidREFPCN");
                strAccounts = "";
                for (int indexAccount = 0; indexAccount < listinvalidAccount.Count; indexAccount++)
                {
                    if (!String.IsNullOrEmpty(listinvalidAccount.ElementAt(indexAccount).strREFPCNInvalid))
                    {
                        strAccounts += (strAccounts == "" ? "" : ", ") + listinvalidAccount.ElementAt(indexAccount).strREFPCNInvalid;
                    }
                }
                if (strAccounts != "")
                {
                    writer.WriteAttributeString("Accounts", strAccounts);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            if (listError != null)
            {
                writer.WriteStartElement("Errors");
                for (int indexError = 0; indexError < listError.Count; indexError++)
                {
                    writer.WriteStartElement("Error");
                    writer.WriteAttributeString("XmlNode", listError.ElementAt(indexError).strXMLNode);
                    writer.WriteAttributeString("Description", listError.ElementAt(indexError).strDescription);
                    writer.WriteAttributeString("Information", listError.ElementAt(indexError).strInfo);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A leaf counts as filled when its value is not "" and not "N/A"; a null value also counts
        /// as filled, since null != "". A container counts when any descendant leaf does, so a
        /// container whose leaves are only "N/A" and "" returns false, and an optional one is not
        /// written.
        /// </summary>
        private bool IsSaftItemResultHasChild(SafTItemResult item)
        {
            bool bhasChild = false;
            if (item.SaftChild != null)
            {
                for (int indexChild = 0; indexChild < item.SaftChild.Count; indexChild++)
                {
                    bhasChild |= IsSaftItemResultHasChild(item.SaftChild[indexChild]);
                }
            }
            else
            {
                bhasChild |= ((item.SaftValue != "") && (item.SaftValue != "N/A"));
            }
            return bhasChild;
        }
        /// <summary>
        /// Returns the upper-cased csharp kind of a format. The match on the type name is
        /// case-insensitive because names are upper-cased when loaded. An unknown name gives "".
        /// </summary>
        public string GetCSharpFormat(string strSaftFormat)
        {
            
            if (!string.IsNullOrEmpty(strSaftFormat))
            {
                // Find returns the first match, so when names are duplicated the earlier
                // definition wins.
                var result = m_SaftTypes.Find(type => type.SafTTypeName.CompareTo(strSaftFormat.ToUpper()) == 0);
                return (result != null) ? result.csharp : "";
            }

            return "";
        }
        
        /// <summary>
        /// Formats a value by its type's csharp kind, or by the type name when csharp is empty. A
        /// null or empty value gives "", and a value with no format or an unknown format is
        /// returned as it is. "N/A" is replaced by the type's EmptyValue before the kind is
        /// applied, when one is defined.
        /// </summary>
        private String FormatFindedValue(string strValueToFormat, string strFormat)
        {
            String stringValReturned = "";

            if (strValueToFormat != null && strValueToFormat != "")
            {

                stringValReturned = strValueToFormat;
                if (strFormat != null && strFormat != "")
                {
                    var tmpSaftType = m_SaftTypes.Find(type => type.SafTTypeName.CompareTo(strFormat.ToUpper()) == 0);
                    if (tmpSaftType != null)
                    {
                        var tmpcsharp = tmpSaftType.csharp;
                        if (tmpcsharp == "")
                        {
                            tmpcsharp = tmpSaftType.SafTTypeName;
                        }
                        // Until a case sets stringValReturned, it still holds the original text,
                        // so a case that fails or breaks early returns the original "N/A" rather
                        // than EmptyValue.
                        if (strValueToFormat == "N/A" && tmpSaftType.EmptyValue != null)
                        {
                            strValueToFormat = tmpSaftType.EmptyValue;
                        }
                        switch (tmpcsharp)
                        {
                            // Length "0" means no limit. Otherwise longer values are cut, so
                            // Length "5" turns "ABCDEFG" into "ABCDE". A Length that is not a
                            // number is swallowed by the catch, and the original value is
                            // returned.
                            case "STRING":
                                if (tmpSaftType.Length != "0")
                                {
                                    try
                                    {
                                        int tmpLength = Convert.ToInt32(tmpSaftType.Length);
                                        if (tmpLength < strValueToFormat.Length)
                                        {
                                            // "N/A" is never cut, even when it is longer than the
                                            // limit.
                                            if (strValueToFormat != "N/A")
                                            {
                                                stringValReturned = strValueToFormat.Substring(0, tmpLength);
                                            }
                                        }
                                        else
                                        {
                                            stringValReturned = strValueToFormat;
                                        }

                                    }

                                    catch
                                    {

                                    }

                                }
                                else
                                {
                                    stringValReturned = strValueToFormat;
                                }

                                break;
                            // Parses with the current culture and writes yyyy-MM-dd. If parsing
                            // fails, the original text is read as yyyyMMdd and split with dashes;
                            // that fallback needs at least six characters, or Substring throws out
                            // of the catch.
                            case "DATE":
                                try
                                {
                                    if (strValueToFormat != "")
                                    {
                                        DateTime dateVal = Convert.ToDateTime(strValueToFormat);
                                        stringValReturned = String.Format("{0:yyyy-MM-dd}", dateVal);
                                    }
                                    else
                                    {
                                        stringValReturned = "";
                                    }
                                }
                                catch
                                {
                                    stringValReturned = stringValReturned.Substring(0, 4) + "-" + stringValReturned.Substring(4, 2) + "-" + stringValReturned.Substring(6);
                                }
                                break;
                            // "N/A" is returned unchanged. Any other value is returned with NUL
                            // characters removed, whether or not it parses as a decimal.
                            case "DECIMAL":
                                {
                                    if (strValueToFormat == "N/A")
                                        break;

                                    try
                                    {

                                        decimal dtmp = Convert.ToDecimal(strValueToFormat);
                                        stringValReturned = strValueToFormat.Replace("\0", "");
                                    }
                                    catch
                                    {
                                        stringValReturned = strValueToFormat.Replace("\0", "");
                                    }
                                }
                                break;
                            // With Length "n,d", the value is cut or padded to d decimals, without
                            // rounding. With d = 2: "12.3456" becomes "12.34", "12" becomes
                            // "12.00" and "0" becomes "0.00". "12.3" asks for five characters from
                            // four, Substring throws, and the catch leaves "12.3". A Length
                            // without a comma leaves the value as it is.
                            case "NUMBER":
                                try
                                {
                                    decimal dtmp;
                                    // "N/A" is not parsed; any other text that is not a decimal
                                    // throws here, and the original value is kept.
                                    if (strValueToFormat != "N/A")
                                    {
                                        dtmp = Convert.ToDecimal(strValueToFormat);
                                    }
                                    stringValReturned = strValueToFormat;
                                    string strres = tmpSaftType.Length;
                                    if (strres.IndexOf(",") != -1)
                                    {
                                        strres = strres.Substring(strres.IndexOf(",") + 1);
                                        int nd = Convert.ToInt32(strres);
                                        if (stringValReturned != "0")
                                        {
                                            int nlastseparator = strValueToFormat.LastIndexOf(".");
                                            if (nlastseparator != -1)
                                            {
                                                stringValReturned = strValueToFormat.Substring(0, nlastseparator + (nd) + 1);
                                            }
                                            else
                                            {
                                                stringValReturned = strValueToFormat + ".";
                                                for (int index = 0; index < nd; index++)
                                                {
                                                    stringValReturned += "0";
                                                }
                                            }

                                        }
                                        else if (nd > 0)
                                        {
                                            stringValReturned += ".";
                                            for (int index = 0; index < nd; index++)
                                            {
                                                stringValReturned += "0";
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                                break;
                            // Takes the absolute value of a whole number, so "-42" becomes "42".
                            // Text with decimals or letters fails Convert.ToInt64, and the
                            // original is kept.
                            case "NONNEGATIVEINTEGER":
                                try
                                {
                                    stringValReturned = Math.Abs(Convert.ToInt64(strValueToFormat)).ToString();
                                }
                                catch
                                {

                                }
                                break;
                            default:
                                stringValReturned = strValueToFormat;
                                break;
                        }
                    }
                }

            }


            return stringValReturned;
        }



        /// <summary>
        /// Replaces bracketed tags with text built from m_WBCAPI's current book year and stored
        /// range. Fixed keywords become BOOKYEAR or PERIOD fragments or values. Any other tag of
        /// the form [Table.Field] or [..-&gt;..] is read from the open record when
        /// getFieldValueInTable is true, with an optional ":n" or ":Rn" suffix padding the value to
        /// n characters. A tag that resolves to "" stays in the text, so unresolved tags can be
        /// handled by a later call.
        /// </summary>
        public string ConvertWhere(string strWhere, string strCondition, CONVERTTYPE convertType, bool getFieldValueInTable = true)
        {
            string strReturn = strWhere;
            if (strWhere != null && strWhere != "")
            {
                string strReplaceIndice;
                // Turns literal "&gt;" and "&lt;" left in the template text into comparison
                // operators.
                strReturn = strReturn.Replace("&gt;", ">");
                strReturn = strReturn.Replace("&lt;", "<");
                List<string> vBTAG = new List<string>();
                vBTAG.Add("[");
                // Only WHERE output gets single quotes, so the same tag yields 'value' in a WHERE
                // clause and bare value in an index key.
                string strQuote = "";
                if (convertType == CONVERTTYPE.WHERE)
                {
                    strQuote = "'";
                }

                for (int indexTag = 0; indexTag < vBTAG.Count(); indexTag++)
                {
                    int nPos = strReturn.IndexOf(vBTAG[indexTag]);
                    int nPosEnd = -1;
                    strReplaceIndice = "";

                    while (nPos != -1)
                    {
                        nPosEnd = strReturn.IndexOf(']', nPos);
                        if (nPosEnd != -1)
                        {
                            string strTmp = strReturn.Substring(nPos + 1, nPosEnd - nPos - 1);
                            strReplaceIndice = "";
                            switch (strTmp.ToUpper())
                            {
                                case "OPENING":
                                    {
                                        // The REOPEN journal filter is added when there is a
                                        // single book year or when the current book year is not
                                        // the last one. Example: with 3 book years, current number
                                        // 2 gives "BOOKYEAR = 'x' And DBKCODE ='REOPEN'", while
                                        // number 3 gives only the BOOKYEAR test.
                                        if (m_WBCAPI.getBookYearCount() == 1 || m_WBCAPI.getCurrentBookYearAsNumber() != m_WBCAPI.getBookYearCount())
                                        {
                                            strReplaceIndice = "BOOKYEAR = " + strQuote + m_WBCAPI.getBookYear() + strQuote + " And DBKCODE ='REOPEN'";
                                        }
                                        else
                                        {
                                            strReplaceIndice = "BOOKYEAR = " + strQuote + m_WBCAPI.getBookYear() + strQuote;
                                        }
                                    }
                                    break;
                                case "CLOSING":
                                    {
                                        strReplaceIndice = "BOOKYEAR = " + strQuote + m_WBCAPI.getBookYear() + strQuote;
                                    }
                                    break;
                                case "ENDBOOKYEAR":
                                    {
                                        strReplaceIndice = strQuote + m_WBCAPI.ENDBOOKYEAR + strQuote;
                                    }
                                    break;
                                // STARTPERIOD is inserted only when STARTBOOKYEAR equals
                                // getBookYear(); otherwise "00" is inserted. ENDPERIOD follows the
                                // same rule with ENDBOOKYEAR and "99".
                                case "STARTPERIOD":
                                    {
                                        if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                        {
                                            strReplaceIndice = strQuote + m_WBCAPI.STARTPERIOD + strQuote;
                                        }
                                        else
                                        {
                                            strReplaceIndice = strQuote + "00" + strQuote;

                                        }
                                    }
                                    break;
                                // Inserted unquoted in every mode.
                                case "BOOKYEARNUM":
                                    {
                                        strReplaceIndice = m_WBCAPI.getSigIndiceOfCurrentYear();
                                    }
                                    break;
                                // The current book year as a number, unquoted in every mode.
                                case "CURRENTBOOKYEAR":
                                    {
                                        strReplaceIndice = m_WBCAPI.getCurrentBookYearAsNumber().ToString();
                                    }
                                    break;
                                case "STARTBOOKYEAR":
                                    {
                                        strReplaceIndice = strQuote + m_WBCAPI.STARTBOOKYEAR + strQuote; ;
                                    }
                                    break;
                                case "ENDPERIOD":
                                    {
                                        if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                        {
                                            strReplaceIndice = strQuote + m_WBCAPI.ENDPERIOD + strQuote;
                                        }
                                        else
                                        {
                                            strReplaceIndice = strQuote + "99" + strQuote;

                                        }
                                    }
                                    break;
                                // One period before the start, padded to two digits: "07" becomes
                                // "06" and "01" becomes "00", while "00" stays "00". A start
                                // period that is not a number leaves the tag unreplaced.
                                case "BEFORESTARTPERIOD":
                                    {
                                        if (m_WBCAPI.STARTPERIOD == "00")
                                        {
                                            strReplaceIndice = strQuote + "00" + strQuote;

                                        }
                                        else
                                        {
                                            try
                                            {
                                                int nStartPeriod = Convert.ToInt32(m_WBCAPI.STARTPERIOD) - 1;
                                                strReplaceIndice = nStartPeriod.ToString();
                                                if (strReplaceIndice.Length == 1)
                                                {
                                                    strReplaceIndice = "0" + strReplaceIndice;
                                                }
                                                strReplaceIndice = strQuote + strReplaceIndice + strQuote;

                                            }
                                            catch
                                            {

                                            }


                                        }
                                    }
                                    break;

                                // When ENDBOOKYEAR's index is "1", the end book year itself is
                                // used; otherwise its numeric predecessor is used, so "12" gives
                                // "11" and "05" gives "4" because the leading zero is lost. A
                                // value that is not numeric leaves the tag in place.
                                case "LASTREOPENBOOKYEAR":
                                    {
                                        if (m_WBCAPI.getSigIndiceOfBookYear(m_WBCAPI.ENDBOOKYEAR) == "1")
                                        {
                                            strReplaceIndice = strQuote + m_WBCAPI.ENDBOOKYEAR + strQuote; ;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                strReplaceIndice = strQuote + (Convert.ToInt32(m_WBCAPI.ENDBOOKYEAR) - 1).ToString() + strQuote;

                                            }
                                            catch
                                            {

                                            }


                                        }
                                    }
                                    break;
                                // With WHERE, one book year gives a full BOOKYEAR and PERIOD
                                // range, the first of several gets only the start bound, the last
                                // gets only the end bound, and one in between gets just BOOKYEAR.
                                // Example: start = end = "5" with periods "00" and "99" gives
                                // "BOOKYEAR = '5' AND PERIOD >= '01' AND PERIOD <= '99'", because
                                // a start of "00" is raised to "01". INDEX and FIELD hit no case
                                // and leave the tag.
                                case "SELECTEDPERIOD":
                                    switch (convertType)
                                    {
                                        case CONVERTTYPE.WHERE:
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.ENDBOOKYEAR)
                                                {
                                                    strReplaceIndice = "BOOKYEAR = " + strQuote + m_WBCAPI.ENDBOOKYEAR + strQuote + " AND PERIOD >= " + strQuote + (m_WBCAPI.STARTPERIOD == "00" ? "01" : m_WBCAPI.STARTPERIOD) + strQuote + " AND PERIOD <= " + strQuote + m_WBCAPI.ENDPERIOD + strQuote;
                                                }
                                                else if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    strReplaceIndice = "(BOOKYEAR = " + strQuote + m_WBCAPI.STARTBOOKYEAR + strQuote + " and PERIOD >= " + strQuote + (m_WBCAPI.STARTPERIOD == "00" ? "01" : m_WBCAPI.STARTPERIOD) + strQuote + ")";
                                                }
                                                else if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    strReplaceIndice = "(BOOKYEAR = " + strQuote + m_WBCAPI.ENDBOOKYEAR + strQuote + " And Period <= " + strQuote + m_WBCAPI.ENDPERIOD + strQuote + ")";
                                                }
                                                else
                                                {
                                                    strReplaceIndice = "BOOKYEAR = " + strQuote + m_WBCAPI.getBookYear() + strQuote;
                                                }
                                            }
                                            break;
                                        // Book year followed by a two-digit period: start book
                                        // year "5" with STARTPERIOD "3" gives "503", and any later
                                        // book year gives "500". Here "00" is not raised to "01".
                                        case CONVERTTYPE.INDEXFROM:
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    strReplaceIndice = m_WBCAPI.STARTPERIOD;
                                                    if (strReplaceIndice.Length == 1)
                                                    {
                                                        strReplaceIndice = "0" + strReplaceIndice;
                                                    }
                                                    strReplaceIndice = m_WBCAPI.getBookYear() + strReplaceIndice + "";
                                                }
                                                else
                                                {
                                                    strReplaceIndice = m_WBCAPI.getBookYear() + "00" + "";
                                                }
                                            }
                                            break;
                                        // Same form for the end: end book year "5" with ENDPERIOD
                                        // "12" gives "512", and any earlier book year gives "599".
                                        case CONVERTTYPE.INDEXTO:
                                            {
                                                if (m_WBCAPI.ENDBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    strReplaceIndice = m_WBCAPI.ENDPERIOD;
                                                    if (strReplaceIndice.Length == 1)
                                                    {
                                                        strReplaceIndice = "0" + strReplaceIndice;
                                                    }
                                                    strReplaceIndice = m_WBCAPI.getBookYear() + strReplaceIndice;
                                                }
                                                else
                                                {
                                                    strReplaceIndice = m_WBCAPI.getBookYear() + "99";
                                                }
                                            }
                                            break;
                                    }
                                    break;
                                default:
                                    {
                                        int getPoint = strTmp.IndexOf('.');
                                        if (getFieldValueInTable)
                                        {
                                            if (getPoint != -1)
                                            {
                                                bool bRightJustify = false;
                                                // The suffix after ":" is a width with an optional
                                                // leading R for right alignment; it is removed
                                                // before the table and field are split. A width that
                                                // fails to parse is ignored, while the suffix is
                                                // still removed.
                                                int idSizeData = strTmp.IndexOf(':');
                                                int iSizeData = -1;
                                                if (idSizeData != -1)
                                                {
                                                    try
                                                    {
                                                        bRightJustify = (strTmp[idSizeData + 1] == 'R');
                                                        iSizeData = Convert.ToInt32(strTmp.Substring(idSizeData + 1 + (bRightJustify ? 1 : 0)));
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    strTmp = strTmp.Substring(0, idSizeData);
                                                }
                                                string strTableName = strTmp.Substring(0, getPoint);
                                                string strFieldName = strTmp.Substring(getPoint + 1);

                                                // Fields whose name starts with AMOUNT, in any case,
                                                // are re-printed as decimals in the fixed culture
                                                // and never quoted, even in WHERE; text that fails
                                                // to parse is inserted raw.
                                                if (strFieldName.ToUpper().IndexOf("AMOUNT") == 0)
                                                {
                                                    strReplaceIndice = m_WBCAPI.GetFieldValueInTable(strTableName, strFieldName, strCondition, "", "string", "");
                                                    try
                                                    {

                                                        strReplaceIndice = Convert.ToDecimal(strReplaceIndice).ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                                    }
                                                    catch
                                                    {

                                                    }

                                                }
                                                else if (convertType == CONVERTTYPE.WHERE)
                                                {
                                                    strReplaceIndice = "'" + m_WBCAPI.GetFieldValueInTable(strTableName, strFieldName, strCondition, "", "string", "") + "'";
                                                }
                                                else
                                                {
                                                    strReplaceIndice = m_WBCAPI.GetFieldValueInTable(strTableName, strFieldName, strCondition, "", "string", "");
                                                    // Pads up to the width and never cuts:
                                                    // "[ACC.CODE:R6]" with "401" gives "   401", ":6"
                                                    // gives "401   ", and a longer value is left as it
                                                    // is.
                                                    if (strReplaceIndice != null && iSizeData != -1)
                                                    {
                                                        for (int nAdd = iSizeData - strReplaceIndice.Length, nNb = 0; nNb < nAdd; nNb++)
                                                        {
                                                            if (bRightJustify)
                                                            {
                                                                strReplaceIndice = strReplaceIndice.Insert(0, " ");
                                                            }
                                                            else
                                                            {
                                                                strReplaceIndice += " ";
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A tag with "->" is passed whole as the field with
                                                // an empty table name, so the API resolves the
                                                // reference itself.
                                                getPoint = strTmp.IndexOf('-');
                                                if (getPoint != -1 &&
                                                    getPoint + 1 < strTmp.Length &&
                                                    strTmp.Substring(getPoint + 1, 1) == ">")
                                                {
                                                    bool bRightJustify = false;
                                                    int idSizeData = strTmp.IndexOf(':');
                                                    int iSizeData = -1;
                                                    if (idSizeData != -1)
                                                    {
                                                        try
                                                        {
                                                            bRightJustify = (strTmp[idSizeData + 1] == 'R');
                                                            iSizeData = Convert.ToInt32(strTmp.Substring(idSizeData + 1 + (bRightJustify ? 1 : 0)));
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        strTmp = strTmp.Substring(0, idSizeData);
                                                    }
                                                    if (convertType == CONVERTTYPE.WHERE)
                                                    {
                                                        strReplaceIndice = "'" + m_WBCAPI.GetFieldValueInTable("", strTmp, strCondition, "", "string", "") + "'";
                                                    }
                                                    else
                                                    {
                                                        strReplaceIndice = m_WBCAPI.GetFieldValueInTable("", strTmp, strCondition, "", "string", "");
                                                        if (strReplaceIndice != null && iSizeData != -1)
                                                        {
                                                            for (int nAdd = iSizeData - strReplaceIndice.Length, nNb = 0; nNb < nAdd; nNb++)
                                                            {
                                                                if (bRightJustify)
                                                                {
                                                                    strReplaceIndice = strReplaceIndice.Insert(0, " ");
                                                                }
                                                                else
                                                                {
                                                                    strReplaceIndice += " ";
                                                                }
                                                            }

                                                        }

                                                    }
                                                }


                                            }

                                        }
                                    }
                                    break;
                            }
                            if (strReplaceIndice != null && strReplaceIndice != "")
                            {
                                // Replaces every copy of the full bracketed tag with the same
                                // value.
                                strReturn = strReturn.Replace(strReturn.Substring(nPos, nPosEnd - nPos + 1), strReplaceIndice);
                            }
                        }
                        nPos = strReturn.IndexOf(vBTAG[indexTag], nPos + 1);
                    }
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Finds the first child whose tag matches without regard to case; the caller must make
        /// sure SaftChild is not null.
        /// </summary>
        private SafTItemResult findSaftchild(SafTItemResult saftResultParent, string strSaftTagXML) { 
         return saftResultParent.SaftChild.Find(itemresult => itemresult.SaftXMLTagName != null && itemresult.SaftXMLTagName.ToUpper().CompareTo(strSaftTagXML.ToUpper()) == 0);
        
        }

        /// <summary>
        /// Builds the result for one template item and its subtree. Containers (items with
        /// children) may open a query and loop over rows, cloning and building every child for each
        /// row; leaves compute a value into SaftResult. It returns false when a Struct condition
        /// fails, when an EACH SAME key changes, or when an SQL section fetch gives null, and
        /// callers then leave the sub result out. The three ref ints let an EACH SAME child share
        /// its parent's row counter, row count and record position, so the child can advance rows
        /// and the parent can continue where it stopped.
        /// </summary>
        private bool CreateSaftResultStruct(SafTItem itemSaft, SafTItem itemParent, SafTItemResult SaftResult, ref int nParentSavedIndexDone, ref int nParentSaveIndexToDo, ref int nParentDBIndex, SafTItemResult saftResultParent = null, int fieldindex = -1, Boolean isSqlFolder = false)
        {

            // A null item or a set stop flag returns true without building anything.
            if (itemSaft != null && !STOPTHREAD)
            {
                int nStart = System.Environment.TickCount;
                if (itemSaft.SafT_Child != null)
                {
                    DateTime debutLoopRecordset = DateTime.Now;

                    int nRow = 1;
                    int nRow2 = 1;
                    bool bloop = false;
                    String strQueryName = "";
                    bool bIndexQueryCreatedHere = false;
                    bool bUPDATESAME = true;
                    int nLastindexFound = -1;
                    int indexAfterKeyFound = -1;
                    string lastIndexFound = "";
                    // On SQL folders these six sections are fetched whole by sqlSafT.getTableData
                    // and appended to the parent result, skipping the generic row loop; a null
                    // fetch returns false.
                    if (isSqlFolder && (
                        itemSaft.Saft_TagName.Equals("GeneralLedgerAccounts", StringComparison.InvariantCultureIgnoreCase) ||
                        itemSaft.Saft_TagName.Equals("Customers", StringComparison.InvariantCultureIgnoreCase) ||
                        itemSaft.Saft_TagName.Equals("Suppliers", StringComparison.InvariantCultureIgnoreCase) ||
                        itemSaft.Saft_TagName.Equals("TaxTable", StringComparison.InvariantCultureIgnoreCase) ||
                        itemSaft.Saft_TagName.Equals("AnalysisTypeTable", StringComparison.InvariantCultureIgnoreCase) ||
                        itemSaft.Saft_TagName.Equals("GeneralLedgerEntries", StringComparison.InvariantCultureIgnoreCase)))
                    {

                        if (m_ParentForm != null)
                        {
                            Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Exporting : " + itemSaft.Saft_TagName);
                        }
                        var tmpSaftItemResultList = m_WBCAPI.sqlSafT.getTableData(itemSaft);
                        if (tmpSaftItemResultList != null)
                        {
                            if (saftResultParent.SaftChild == null)
                            {
                                saftResultParent.SaftChild = tmpSaftItemResultList;
                            }
                            else
                            {
                                saftResultParent.SaftChild.AddRange(tmpSaftItemResultList);
                            }
                            return true;
                        }
                        return false;
                    }
                    // -1 in the start book year and 0 in later ones. In later book years a Loop
                    // with SafT_UniqueKey searches existing results from this position, so rows
                    // from several book years merge instead of repeating.
                    int STARTRECORD = (m_WBCAPI.getBookYear() != m_WBCAPI.STARTBOOKYEAR.ToString()) ? 0 : -1;
                    if (itemSaft.SafT_StructType != null)
                    {
                        switch (itemSaft.SafT_StructType.ToUpper())
                        {
                            // The value AddQuery returns bounds the inner row loop, and the query
                            // name is "<Tag>_<Table>". For EACH SAME the count comes from the
                            // parent instead, so the child walks the parent's rows.
                            case "TABLE":
                                if (itemSaft.ZALRINEX_Table != null)
                                {

                                    nRow = m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table, ConvertWhere(itemSaft.ZALRINEX_Index, null, CONVERTTYPE.INDEX),
                                        ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), 0, ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM),ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO), "");
                                    strQueryName = itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table;
                                }
                                if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH SAME") == 0)
                                {
                                    nRow = nParentSaveIndexToDo;
                                }
                                // Remembers the current record so the cursor can be put back after
                                // each child and moved forward one record per row.
                                nLastindexFound = m_WBCAPI.GetRecNo("");
                                bloop = true;
                                break;
                            // A Loop drives the outer row loop with nRow2, while nRow stays 1, so
                            // the inner loop runs once per outer row; its index text is passed as
                            // it is, without conversion.
                            case "LOOP":
                                bIndexQueryCreatedHere = true;
                                if (itemSaft.ZALRINEX_Table != null)
                                {
                                    nRow2 = m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Index, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), 0,
                                        ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM), ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO), "");
                                    strQueryName = itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table;
                                }
                                if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH SAME") == 0)
                                {
                                    nRow2 = nParentSaveIndexToDo;
                                }

                                indexAfterKeyFound = m_WBCAPI.GetRecNo("");
                                bloop = true;
                                break;
                            // A Struct whose condition fails returns false, and its parent leaves
                            // the result out.
                            case "STRUCT":
                                if ((itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "") && !m_WBCAPI.isValidCondition("", itemSaft.ZALRINEX_Conditions))
                                {
                                    return false;
                                }
                                break;
                        }
                    }

                    // A query with zero rows builds nothing, but the query is still closed and the
                    // time logged below.
                    if (nRow != 0 && nRow2 != 0)
                    {


                        // A Loop resumes at the row position shared by its parent when one was
                        // given (not -1), which lets an EACH SAME child continue from the parent's
                        // current row.
                        int nRow3 = ((bIndexQueryCreatedHere == true) ? (nParentSavedIndexDone == -1 ? 0 : nParentSavedIndexDone) : 0);

                        for (; nRow3 < nRow2 && !STOPTHREAD; nRow3++)
                        {
                            bool bFoundIndexParent = false;

                            if (nRow2 > 1 & bloop)
                            {
                                if (m_ParentForm != null)
                                {
                                    Form1.SetProgress(m_ParentForm.ProgressBar, nRow2, 0, nRow3);
                                }
                                if (m_ParentForm != null)
                                {
                                    Form1.SetLabelProgress(m_ParentForm.LabelExporting, "Exporting : " + itemSaft.Saft_TagName);
                                }

                            }
                            // bUPDATESAME turns false when the caller passed an untagged result,
                            // and that disables the ordered unique-key merge below.
                            if (SaftResult == null)
                            {
                                SaftResult = new SafTItemResult();
                            }
                            else
                            {
                                if (SaftResult.SaftXMLTagName == null)
                                {
                                    bUPDATESAME = false;
                                }
                            }
                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                            // Attributes are cleared and copied again for every row, so a reused
                            // result never keeps attributes from an earlier template.
                            SaftResult.SaftItemAttributes = null;
                            if (itemSaft.SaftItemAttributes != null)
                            {
                                SaftResult.CopyItemAttributes(itemSaft.SaftItemAttributes);
                            }
                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;

                            int nIndexChildFound = -1;
                            if (itemSaft.SafT_StructType == "Loop")
                            {
                                // When a Loop's condition fails for the current record, the
                                // parent's query moves one record ahead, the new position is
                                // reported through nParentDBIndex, and the row is skipped.
                                if ((itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "") &&
                                    !m_WBCAPI.isValidCondition("", ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE)) &&
                                    itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != "" && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                {
                                    m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                    m_WBCAPI.MoveAbsolutePos(indexAfterKeyFound);
                                    m_WBCAPI.MoveNext();
                                    nParentDBIndex = indexAfterKeyFound;
                                    indexAfterKeyFound = m_WBCAPI.GetRecNo("");
                                    continue;
                                }
                                else if (STARTRECORD != -1 && saftResultParent != null && saftResultParent.SaftChild != null && itemSaft.SafT_UniqueKey != null && itemSaft.SafT_UniqueKey != "")
                                {
                                    string strValToFind = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, itemSaft.SafT_UniqueKey, "", "", "string", "");
                                    // The key field is matched against the child's ZALRINEX_Field after
                                    // upper-casing only that side. SafT_UniqueKey therefore has to
                                    // be written in upper case to match.
                                    SafTItem saftTosearch = itemSaft.SafT_Child.Find(itemtocheck => itemtocheck != null && itemtocheck.ZALRINEX_Field != null && itemtocheck.ZALRINEX_Field.ToUpper().CompareTo(itemSaft.SafT_UniqueKey) == 0);
                                    if (strValToFind != null && strValToFind != "" && saftTosearch != null)
                                    {
                                        for (int i = STARTRECORD; i < saftResultParent.SaftChild.Count && !STOPTHREAD; i++)
                                        {
                                            if (saftResultParent.SaftChild[i].SaftChild != null)
                                            {
                                                if (saftResultParent.SaftChild[i].SaftChild.Find(itemtocheck => itemtocheck != null && itemtocheck.SaftXMLTagName != null &&  itemtocheck.SaftValue != null && itemtocheck.SaftXMLTagName.CompareTo(saftTosearch.Saft_TagName) == 0 && itemtocheck.SaftValue.CompareTo(strValToFind) == 0) != null)
                                                {
                                                    SaftResult = saftResultParent.SaftChild[i];
                                                    STARTRECORD = i + 1;
                                                    bFoundIndexParent = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bFoundIndexParent)
                                        {
                                            SaftResult = new SafTItemResult();
                                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                                        }
                                    }

                                }
                                else
                                {
                                    // Otherwise every Loop row gets a fresh result, which the code
                                    // after the row loop adds to the parent.
                                    SaftResult = new SafTItemResult();
                                    SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                                    SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                                }


                            }


                            // A Table resumes at its parent's shared position, while a Loop's
                            // inner loop always starts at 0.
                            int nRow4 = ((!bIndexQueryCreatedHere) ? (nParentSavedIndexDone == -1 ? 0 : nParentSavedIndexDone) : 0);

                            for (; nRow4 < nRow && !STOPTHREAD; nRow4++)
                            {
                                int nLoopTimes = 1;

                                if ((nRow != 1) & bloop)
                                {
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetProgress(m_ParentForm.ProgressBar, nRow, 0, nRow4);
                                    }
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetLabelProgress(m_ParentForm.LabelExporting,"Exporting : " + itemSaft.Saft_TagName);
                                    }
                                }
                                if (itemSaft.SafT_StructType != null)
                                {

                                    // A Table without Where tests its condition per row; a failing
                                    // row moves the cursor to the next record and is skipped.
                                    if (itemSaft.SafT_StructType.ToUpper() == "TABLE" && itemSaft.ZALRINEX_Where == null)
                                    {
                                        if ((itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "") && !m_WBCAPI.isValidCondition("", ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE)))
                                        {

                                            m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                            m_WBCAPI.MoveAbsolutePos(nLastindexFound);
                                            m_WBCAPI.MoveNext();
                                            nLastindexFound = m_WBCAPI.GetRecNo("");
                                            continue;
                                        }
                                    }

                                    // ZALRINEX_Loop is upper-cased and split on " OR " and " AND ".
                                    // Both separators are handled alike here, and every part is
                                    // evaluated in turn.
                                    if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0)
                                    {
                                        string[] strLoops = { " OR ", " AND " };
                                        string[] vLoop = itemSaft.ZALRINEX_Loop.ToUpper().Split(strLoops, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (var strLoop in vLoop)
                                        {
                                            // The words EACH, SAME, NOT and EMPTY and any
                                            // parentheses are removed to leave a field name.
                                            // Without SAME, a bracketed tag is removed too, and
                                            // the count GetNumberOfFieldInTable gives for that
                                            // name repeats the children. Example: "EACH
                                            // VAT[INDICE]" leaves "VAT". With several parts, the
                                            // last part without SAME sets the count.
                                            var strParamcount = strLoop.ToUpper().Replace("EACH ", "");
                                            bool bissame = (strParamcount.ToUpper().IndexOf("SAME") != -1);


                                            strParamcount = strParamcount.ToUpper().Replace("SAME", "");
                                            strParamcount = strParamcount.ToUpper().Replace("NOT ", "");
                                            strParamcount = strParamcount.ToUpper().Replace("EMPTY ", "");
                                            strParamcount = strParamcount.Replace("(", "");
                                            strParamcount = strParamcount.Replace(")", "");

                                            if (!bissame)
                                            {
                                                if (itemSaft.ZALRINEX_Table != null)
                                                {
                                                    int nStartSquareBracket = strParamcount.IndexOf("[");
                                                    if (nStartSquareBracket != -1)
                                                    {
                                                        int nLastSquareBracket = strParamcount.IndexOf("]", nStartSquareBracket + 1);
                                                        if (nLastSquareBracket != -1)
                                                        {
                                                            strParamcount = strParamcount.Replace(strParamcount.Substring(nStartSquareBracket, nLastSquareBracket - nStartSquareBracket + 1), "");
                                                        }
                                                    }
                                                    if (strParamcount != "")
                                                    {
                                                        nLoopTimes = m_WBCAPI.GetNumberOfFieldInTable(strParamcount.Trim(), itemSaft.ZALRINEX_Table);
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // With SAME, the "+"-separated field values of the
                                                // current record are joined into a key. When it
                                                // differs from the previous row's key, the shared
                                                // parent position becomes nRow3 - 1 (when one is
                                                // shared) and the call returns false; keys "A1",
                                                // "A1", "A2" end the group at the third row.
                                                string strcurIndex = "";
                                                var strIndexTags = strParamcount.Split(new string[] { "+" }, StringSplitOptions.RemoveEmptyEntries);
                                                for (int indexTag = 0; indexTag < strIndexTags.Length; indexTag++)
                                                {
                                                    strcurIndex += m_WBCAPI.GetFieldValueInTable("", strIndexTags[indexTag], "", "", "string", "");
                                                }
                                                if (lastIndexFound != "" && strcurIndex.CompareTo(lastIndexFound) != 0)
                                                {
                                                    if (nParentSavedIndexDone != -1)
                                                    {
                                                        nParentSavedIndexDone = nRow3 - 1;
                                                    }
                                                    return false;
                                                }
                                                else
                                                {
                                                    lastIndexFound = strcurIndex;
                                                }

                                            }
                                        }
                                    }

                                }
                                // Runs the children once per repetition o. For an EACH Table, each
                                // part without SAME is converted with o as its INDICE and tested
                                // against the table; a failing test skips this repetition, and a
                                // passing one appends a new result to the parent.
                                for (int o = 0; o < nLoopTimes && !STOPTHREAD; o++)
                                {
                                    if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType == "Table" &&
                                        itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0)
                                    {
                                        string[] strLoops = { " OR ", " AND " };
                                        string[] vLoop = itemSaft.ZALRINEX_Loop.ToUpper().Split(strLoops, StringSplitOptions.RemoveEmptyEntries);

                                        bool bcontinueForEach = true;
                                        for (int indexLoops = 0; indexLoops < vLoop.Length; indexLoops++)
                                        {
                                            var strValFind = vLoop[indexLoops].ToUpper();
                                            if (strValFind.IndexOf("EACH SAME") == -1)
                                            {
                                                // Only the word EACH is removed here, and the rest
                                                // is converted as a WHERE condition.
                                                strValFind = strValFind.Replace("EACH", "");
                                                if (strValFind != null && strValFind != "")
                                                {
                                                    strValFind = ConvertWhere(strValFind, "", CONVERTTYPE.WHERE);
                                                    strValFind = ReplaceStringByIndice(strValFind, o, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                                    if (m_WBCAPI.isValidCondition(itemSaft.ZALRINEX_Table, strValFind, o) == false)
                                                    {
                                                        bcontinueForEach = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (!bcontinueForEach)
                                        {
                                            continue;
                                        }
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

                                    // Each child is cloned so that per-row INDICE replacement
                                    // never changes the shared template.
                                    for (int nChildIndex = 0; nChildIndex < itemSaft.SafT_Child.Count && !STOPTHREAD; nChildIndex++)
                                    {
                                        SafTItemResult subItemResult = null;
                                        // Create the item to retrieve data from
                                        SafTItem saftItem = (SafTItem)itemSaft.SafT_Child[nChildIndex].Clone();

                                        bool bfoundsubitemResult = false;
                                        if (saftItem.ZALRINEX_Where != null && saftItem.ZALRINEX_Where != "")
                                        {
                                            // Opening children are built only when the range has a
                                            // single book year or the current book year is the
                                            // start one; in other book years the cursor is
                                            // restored and the child skipped.
                                            if (saftItem.ZALRINEX_Where.ToUpper().IndexOf("[OPENING]") != -1)
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.ENDBOOKYEAR || m_WBCAPI.STARTBOOKYEAR == m_WBCAPI.getBookYear())
                                                {
                                                    //nothing to do
                                                }
                                                else
                                                {
                                                    if (strQueryName != "")
                                                    {
                                                        m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                                        m_WBCAPI.MoveAbsolutePos((indexAfterKeyFound != -1 ? indexAfterKeyFound : nLastindexFound));
                                                    }
                                                    continue;
                                                }
                                            }
                                            else if (saftItem.ZALRINEX_Where.ToUpper().IndexOf("[CLOSING]") != -1)
                                            {
                                                if (m_WBCAPI.STARTBOOKYEAR != m_WBCAPI.ENDBOOKYEAR && m_WBCAPI.ENDBOOKYEAR != m_WBCAPI.getBookYear())
                                                {

                                                    if (strQueryName != "")
                                                    {
                                                        m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                                        m_WBCAPI.MoveAbsolutePos((indexAfterKeyFound != -1 ? indexAfterKeyFound : nLastindexFound));
                                                    }
                                                    continue;
                                                }
                                            }
                                        }
                                        // The first child of a result, any child in the start book
                                        // year, and any child with a unique key get new results; a
                                        // unique key also starts the ordered merge at position 0.
                                        // Other children that are not Loop or Table reuse the
                                        // existing child with the same tag, so later book years
                                        // update it in place.
                                        if (SaftResult.SaftChild == null)
                                        {
                                            SaftResult.SaftChild = new List<SafTItemResult>();
                                            subItemResult = new SafTItemResult();
                                        }
                                        else
                                        {
                                            if (m_WBCAPI.getBookYear() == m_WBCAPI.STARTBOOKYEAR.ToString())
                                            {
                                                subItemResult = new SafTItemResult();
                                            }
                                            else if (itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != null && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != "")
                                            {
                                                subItemResult = new SafTItemResult();
                                                nIndexChildFound = 0;
                                            }
                                            else
                                            {
                                                if (saftItem.SafT_StructType != null && saftItem.SafT_StructType.ToUpper() != "LOOP" && saftItem.SafT_StructType.ToUpper() != "TABLE")
                                                {
                                                    subItemResult = findSaftchild(SaftResult, saftItem.Saft_TagName);
                                                }

                                                if (subItemResult == null)
                                                {
                                                    subItemResult = new SafTItemResult();
                                                }
                                                else
                                                {
                                                    bfoundsubitemResult = true;
                                                }
                                            }
                                        }
                                        // First we must replace [INDICE indicator and replace by the read index value.

                                        if (saftItem.ZALRINEX_Where != null && saftItem.ZALRINEX_Where != "")
                                        {
                                            // INDICE in the child's Where becomes the repetition
                                            // number plus one.
                                            saftItem.ZALRINEX_Where = ReplaceStringByIndice(saftItem.ZALRINEX_Where, o, ZALRINEX_WHERE_FIELD_CONDITION.WHERE);
                                        }
                                        // For EACH loops the field INDICE follows the repetition
                                        // o; under a Table parent it follows the row number this
                                        // item was given.
                                        if (saftItem.ZALRINEX_Field != null && saftItem.ZALRINEX_Field != "")
                                        {
                                            if (itemSaft.ZALRINEX_Loop != null && itemSaft.ZALRINEX_Loop.IndexOf("EACH") == 0)
                                            {
                                                saftItem.ZALRINEX_Field = ReplaceStringByIndice(saftItem.ZALRINEX_Field, o, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                            }
                                            else if ((itemParent.SafT_StructType != null) && (itemParent.SafT_StructType.ToUpper() == "TABLE"))
                                            {
                                                saftItem.ZALRINEX_Field = ReplaceStringByIndice(saftItem.ZALRINEX_Field, fieldindex, ZALRINEX_WHERE_FIELD_CONDITION.FIELD);
                                            }
                                        }
                                        // An EACH SAME child without its own table shares this
                                        // item's counters by reference: the row counter, row count
                                        // and record position of the Loop or of the Table. The
                                        // child advances rows itself, and this item's loops then
                                        // continue from there.
                                        bool bSameUpdate = ((saftItem.ZALRINEX_Loop != null && saftItem.ZALRINEX_Loop.ToUpper().IndexOf("EACH SAME") != -1) && (saftItem.ZALRINEX_Table == null && itemSaft.ZALRINEX_Table != null));
                                        bool bHasAddSaft = true;
                                        if ((bSameUpdate) && itemSaft.SafT_StructType != null)
                                        {
                                            if (itemSaft.SafT_StructType.ToUpper() == "LOOP")
                                            {
                                                bHasAddSaft = CreateSaftResultStruct(saftItem, itemSaft, subItemResult, ref nRow3, ref nRow2, ref indexAfterKeyFound, SaftResult, -1, isSqlFolder);
                                            }
                                            else if (itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                            {
                                                bHasAddSaft = CreateSaftResultStruct(saftItem, itemSaft, subItemResult, ref nRow4, ref nRow, ref nLastindexFound, SaftResult, -1, isSqlFolder);
                                            }
                                        }
                                        else
                                        {
                                            int nIndextmp = -1;
                                            // Table children receive the inner row number as
                                            // fieldindex, which numbers their INDICE fields.
                                            if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                            {
                                                bHasAddSaft = CreateSaftResultStruct(saftItem, itemSaft, subItemResult, ref nIndextmp, ref nIndextmp, ref nIndextmp, SaftResult, nRow4, isSqlFolder);
                                            }
                                            else
                                            {
                                                int nindexs=-1;
                                                bHasAddSaft = CreateSaftResultStruct(saftItem, itemSaft, subItemResult, ref nindexs, ref nindexs, ref nindexs, SaftResult, -1, isSqlFolder);
                                            }

                                        }
                                        // Children may activate other queries, so this item's
                                        // query is made active again and moved back to its record
                                        // after each child.
                                        if (strQueryName != "")
                                        {
                                            m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                            m_WBCAPI.MoveAbsolutePos((indexAfterKeyFound != -1 ? indexAfterKeyFound : nLastindexFound));
                                        }

                                        if (bHasAddSaft)
                                        {
                                            // With a unique key, results are kept ordered by the
                                            // key child's value, compared as strings. The first
                                            // existing sibling with a larger value gets the new
                                            // result inserted before it; an equal value overwrites
                                            // that sibling's children except those whose template
                                            // Where mentions OPENING; otherwise the result goes at
                                            // the end. Example: existing keys "B" and "D" with new
                                            // "C" puts "C" before "D".
                                            if (!STOPTHREAD && bUPDATESAME && nIndexChildFound != -1 && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != null && itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey != "")
                                            {
                                                if (subItemResult.SaftChild != null)
                                                {
                                                    SafTItemResult tmpFindSaftChild = subItemResult.SaftChild.Find(itemtocheck => itemtocheck.SaftXMLTagName != null && itemtocheck.SaftXMLTagName.CompareTo(itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey) == 0);
                                                    if (tmpFindSaftChild != null)
                                                    {
                                                        bool bAdd = true;
                                                        for (int indexChild = nIndexChildFound; indexChild < SaftResult.SaftChild.Count && !STOPTHREAD; indexChild++)
                                                        {
                                                            if (SaftResult.SaftChild != null && SaftResult.SaftChild[indexChild] != null)
                                                            {
                                                                var tmpFindSaftSubChild = SaftResult.SaftChild[indexChild].SaftChild.Find(itemtocheck => itemtocheck.SaftXMLTagName != null && itemtocheck.SaftXMLTagName.CompareTo(itemSaft.SafT_Child[nChildIndex].SafT_UniqueKey) == 0);
                                                                if (tmpFindSaftSubChild != null)
                                                                {
                                                                    int nCompareVal = tmpFindSaftSubChild.SaftValue.CompareTo(tmpFindSaftChild.SaftValue);
                                                                    if (nCompareVal > 0)
                                                                    {//if the Date is less than the date compared add before the child containing the date
                                                                        SaftResult.SaftChild.Insert(indexChild, subItemResult);
                                                                        nIndexChildFound = indexChild + 1;
                                                                        bAdd = false;
                                                                        break;
                                                                    }
                                                                    else if (nCompareVal == 0)
                                                                    {//Update the currentchild 
                                                                        bAdd = false;
                                                                        for (int indexChild2 = 0; indexChild2 < SaftResult.SaftChild[indexChild].SaftChild.Count && !STOPTHREAD; indexChild2++)
                                                                        {
                                                                            bool bupdate = true;
                                                                            if (itemSaft.SafT_Child[nChildIndex].SafT_Child[indexChild2] != null)
                                                                            {
                                                                                if (itemSaft.SafT_Child[nChildIndex].SafT_Child[indexChild2].ZALRINEX_Where != null &&
                                                                                    itemSaft.SafT_Child[nChildIndex].SafT_Child[indexChild2].ZALRINEX_Where.ToUpper().IndexOf("OPENING") != -1)
                                                                                {
                                                                                    bupdate = false;
                                                                                }
                                                                            }
                                                                            if (bupdate)
                                                                            {
                                                                                SaftResult.SaftChild[indexChild].SaftChild[indexChild2] = subItemResult.SaftChild[indexChild2];
                                                                            }
                                                                        }
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        if (bAdd)
                                                        {//add at the end
                                                            SaftResult.SaftChild.Add(subItemResult);
                                                            nIndexChildFound = SaftResult.SaftChild.Count;
                                                        }

                                                    }
                                                    else if (!bfoundsubitemResult)
                                                    {
                                                        // A result without a tag (for example an optional
                                                        // leaf that got no value) is not added. A child with
                                                        // its own EACH loop has already appended its rows to
                                                        // this result, so adding it here again would
                                                        // duplicate them.
                                                        if (subItemResult.SaftXMLTagName != null)
                                                        {
                                                            if (saftItem == null || saftItem.ZALRINEX_Loop == null || saftItem.ZALRINEX_Loop.ToUpper().Replace("EACH SAME", "").IndexOf("EACH") == -1)
                                                            {
                                                                SaftResult.SaftChild.Add(subItemResult);
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (!bfoundsubitemResult)
                                                {

                                                   if (subItemResult.SaftXMLTagName != null)
                                                    {
                                                        if (saftItem == null || saftItem.ZALRINEX_Loop == null || saftItem.ZALRINEX_Loop.ToUpper().Replace("EACH SAME", "").IndexOf("EACH") == -1)
                                                        {
                                                            SaftResult.SaftChild.Add(subItemResult);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (!bfoundsubitemResult)
                                            {
                                                if (subItemResult.SaftXMLTagName != null)
                                                {

                                                    if (saftItem == null || saftItem.ZALRINEX_Loop == null || saftItem.ZALRINEX_Loop.ToUpper().Replace("EACH SAME", "").IndexOf("EACH") == -1)
                                                    { 
                                                        SaftResult.SaftChild.Add(subItemResult); 
                                                    }
                                                }
                                            }

                                        }
                                    }


                                    if (m_ParentForm != null & bloop)
                                    {
                                        Form1.StepProgress(m_ParentForm.ProgressBar);
                                    }
                                }

                                // The template action runs once per inner row, after that row's
                                // children are built, with its tags resolved as a WHERE text.
                                if (itemSaft.Saft_ActionToDo != null && itemSaft.Saft_ActionToDo != "")
                                {
                                    m_WBCAPI.ExecuteSaftAction(ConvertWhere(itemSaft.Saft_ActionToDo, "", CONVERTTYPE.WHERE));
                                }

                                if ((nRow != 1) & bloop)
                                {
                                    if (m_ParentForm != null)
                                    {
                                        Form1.SetProgress(m_ParentForm.ProgressBar, nRow, 0, nRow4 + 1);
                                    }
                                }
                                // A Table moves its own query one record ahead. When it has no
                                // query but tracks an EACH SAME key, it moves the parent's query
                                // instead and reports the position through nParentDBIndex.
                                if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "TABLE")
                                {
                                    if (strQueryName != "")
                                    {
                                        m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                        m_WBCAPI.MoveAbsolutePos(nLastindexFound);
                                        m_WBCAPI.MoveNext();
                                        nLastindexFound = m_WBCAPI.GetRecNo("");
                                    }
                                    else if (lastIndexFound != null && lastIndexFound != ""
                                        && itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != ""
                                        && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                    {

                                        m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                        m_WBCAPI.MoveAbsolutePos(nLastindexFound);
                                        nParentDBIndex = nLastindexFound;
                                        m_WBCAPI.MoveNext();
                                        nLastindexFound = m_WBCAPI.GetRecNo("");
                                    }
                                }
                            }


                            // A Loop with its own table, or an EACH SAME Loop, adds the row's
                            // result to the parent, unless that result was found among the
                            // parent's existing children, which already hold it.
                            if (!bFoundIndexParent)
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
                            if (m_ParentForm != null && itemSaft.SafT_StructType == "Loop")
                            {
                                Form1.SetProgress(m_ParentForm.ProgressBar, nRow2, 0, nRow3 + 1);
                            }
                            // A Loop advances its own query, or the parent's query for EACH SAME
                            // groups, in the same way as a Table does above.
                            if (itemSaft.SafT_StructType != null && itemSaft.SafT_StructType.ToUpper() == "LOOP")
                            {
                                if (strQueryName != "")
                                {
                                    m_WBCAPI.ActivateQuery(itemSaft.ZALRINEX_Table, strQueryName);
                                    m_WBCAPI.MoveAbsolutePos(indexAfterKeyFound);
                                    m_WBCAPI.MoveNext();
                                    indexAfterKeyFound = m_WBCAPI.GetRecNo("");
                                }
                                else if (lastIndexFound != null && lastIndexFound != ""
                                     && itemParent.ZALRINEX_Table != null && itemParent.ZALRINEX_Table != ""
                                     && itemParent.Saft_TagName != null && itemParent.Saft_TagName != "")
                                {

                                    m_WBCAPI.ActivateQuery(itemParent.ZALRINEX_Table, itemParent.Saft_TagName + "_" + itemParent.ZALRINEX_Table);
                                    m_WBCAPI.MoveAbsolutePos(indexAfterKeyFound);
                                    nParentDBIndex = indexAfterKeyFound;
                                    m_WBCAPI.MoveNext();
                                    indexAfterKeyFound = m_WBCAPI.GetRecNo("");
                                }
                            }

                        }
                        // After a shared Loop finishes, its final row position is written back to
                        // the parent's counter.
                        if (bIndexQueryCreatedHere && nParentSavedIndexDone != -1)
                        {
                            nParentSavedIndexDone = nRow3;
                        }
                    }

                    // Queries are named "<Tag>_<Table>" and closed here, after every row has been
                    // visited.
                    if (strQueryName != "")
                    {
                        m_WBCAPI.CloseQuery(strQueryName);
                    }

                    DateTime curLoopRecordset = DateTime.Now;
                    if (itemSaft.Saft_TagName != null && itemSaft.Saft_TagName != "")
                    {
                        Log.LogTime("Time for " + itemSaft.Saft_TagName + " \t" + (curLoopRecordset - debutLoopRecordset).ToString());
                    }

                }
                else
                {

                    // Leaf branch: the struct type decides where the value comes from. Default
                    // values, "N/A" and formatting are applied afterwards.
                    string strvaluetowrite = "";
                    if (itemSaft.SafT_StructType != null)
                    {
                        switch (itemSaft.SafT_StructType.ToUpper())
                        {
                            case "DATA":
                                if (itemSaft.SafT_Value != "")
                                {
                                    strvaluetowrite = itemSaft.SafT_Value;
                                }
                                break;

                            // Only SafT_Field "CurrentDate" gives a value: the current time as
                            // text in the current culture, which the item's format then reshapes.
                            case "SYSTEMDATA":
                                if (itemSaft.SafT_Field != null && itemSaft.SafT_Field.CompareTo("CurrentDate") == 0)
                                {
                                    strvaluetowrite = DateTime.Now.ToString();
                                }
                                break;
                            case "SOFTWAREINFO":
                                if (itemSaft.SafT_Field != null)
                                {
                                    switch (itemSaft.SafT_Field.ToUpper())
                                    {
                                        case "COMPANYNAME":
                                            strvaluetowrite = m_WBCAPI.getSoftwareInfo().strCompanyName;
                                            break;
                                        case "SOFTWAREID":
                                            strvaluetowrite = m_WBCAPI.getSoftwareInfo().strSoftwareID;
                                            break;
                                        case "SOFTWAREVERSION":
                                            strvaluetowrite = m_WBCAPI.getSoftwareInfo().strSoftwareVersion;
                                            break;
                                    }
                                }
                                break;
                            // Writes the configured field name itself, after INDICE replacement,
                            // not a value read from the table.
                            case "FIELDNAME":
                                if (itemSaft.ZALRINEX_Field != null && itemSaft.ZALRINEX_Field != "")
                                {
                                    strvaluetowrite = itemSaft.ZALRINEX_Field;
                                }
                                break;
                            case "FIELD":
                                if ((itemSaft.ZALRINEX_Table != null) && (itemSaft.ZALRINEX_Field != null))
                                {
                                    DateTime debutSafTField = DateTime.Now;

                                    decimal decimalValue;
                                    // A leaf with a Where opens a temporary query named
                                    // "<Tag>_<Table>" and closes it after reading; PARAM tables
                                    // never get one.
                                    if (itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "" && itemSaft.ZALRINEX_Table.ToUpper() != "PARAM")
                                    {
                                        m_WBCAPI.AddQuery(itemSaft.ZALRINEX_Table, itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Index, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), 0, "", "", "");
                                    }

                                    // The value is read with the item's conditions, its converted
                                    // Where, the csharp kind of its format and SafT_Value as the
                                    // last argument; an empty result leaves the value "" for the
                                    // default handling below.
                                    string strFieldValue = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Field, itemSaft.ZALRINEX_Conditions, ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE), GetCSharpFormat(itemSaft.Saft_Format), itemSaft.SafT_Value);
                                    if (strFieldValue != null && strFieldValue != "")
                                    {
                                        strvaluetowrite = strFieldValue;
                                        // TaxCode values can get "_2". Under TaxCodeDetails this
                                        // happens when the record's CODE is mapped and its RATE
                                        // equals the mapped rate; under TaxInformation it happens
                                        // when the ratio check below matches.
                                        if (itemSaft.Saft_TagName == "TaxCode")
                                        {
                                            string strTmpDateFormat = "yyyyMMdd";

                                            switch (itemParent.Saft_TagName)
                                            { 
                                                case "TaxCodeDetails": 
                                                {
                                                    var strTmpVATCode = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "CODE", null, null, null, null);

                                                    if (mVATCodeToChange.TryGetValue(strTmpVATCode, out decimalValue))
                                                    {
                                                        // The rate is parsed in the fixed culture; a parse
                                                        // failure is swallowed and the code stays
                                                        // unsuffixed.
                                                        var strTmpVATRate = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "RATE", null, null, "Decimal", null);
                                                        try
                                                        {
                                                            Decimal tmpDecRate = Convert.ToDecimal(strTmpVATRate, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                                            if (decimalValue == tmpDecRate)
                                                            {
                                                                strvaluetowrite = strvaluetowrite + "_2";
                                                                mVATCodeChanged.Add(strvaluetowrite, decimalValue);
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {

                                                        }
                                                    }
                                                    break;
                                                }
                                                case "TaxInformation":
                                                {
                                                    // The ratio test applies only to records whose DATE,
                                                    // read as yyyyMMdd, falls in the year fixed in the
                                                    // condition below.
                                                    var strTmpDate = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "DATE", null, null, GetCSharpFormat("Date"), null);

                                                    if (strTmpDate != null && strTmpDate != "")
                                                    {
                                                        DateTime date;
                                                        if (DateTime.TryParseExact(strTmpDate, strTmpDateFormat, null, DateTimeStyles.None, out date) && date.Year == 2020)
                                                            {
                                                            var strTmpVATCode = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATIMPUT", "", "", "string", "");
                                                            var strTmpVATTAx = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "AMOUNTEUR", "", "", "string", "");
                                                            string strTmpAmount;
                                                            // Without VATIMPUT, the VATBASE amount and the
                                                            // VATCODE code are used; with it, the VATTAX amount
                                                            // is used.
                                                            if (strTmpVATCode == null || strTmpVATCode == "")
                                                            {
                                                                strTmpAmount = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATBASE", "", "", "string", "");
                                                                strTmpVATCode = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATCODE", "", "", "string", "");
                                                            }
                                                            else
                                                            {
                                                                strTmpAmount = m_WBCAPI.GetFieldValueInTable(itemSaft.ZALRINEX_Table, "VATTAX", "", "", "string", "");
                                                            }
                                                            if (strTmpVATTAx != null && strTmpVATTAx != "" && strTmpAmount != null && strTmpAmount != "" && strTmpVATCode != null && strTmpVATCode != "" && mVATCodeToChange.TryGetValue(strTmpVATCode, out decimalValue))
                                                            {
                                                                try
                                                                {
                                                                    if (decimalValue != 0)
                                                                    {
                                                                        // The ratio is amount / AMOUNTEUR * 100, rounded to
                                                                        // 3 decimals, and it matches when it lies within
                                                                        // 0.001 of the mapped rate. Example: mapped 5,
                                                                        // amount 5.00 and AMOUNTEUR 100.00 give 5.000, so
                                                                        // "_2" is appended. A zero AMOUNTEUR throws, and the
                                                                        // catch leaves the code as it is.
                                                                        Decimal cal = Convert.ToDecimal(strTmpAmount, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL)) / Convert.ToDecimal(strTmpVATTAx, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL)) * 100;
                                                                        decimalValue = Math.Round(decimalValue, 3);
                                                                        cal = Math.Round(cal, 3);
                                                                        if (decimalValue == cal || decimalValue - Convert.ToDecimal(0.001) <= cal && cal <= decimalValue + Convert.ToDecimal(0.001))
                                                                        {
                                                                            strvaluetowrite = strvaluetowrite + "_2";
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception)
                                                                {

                                                                }
                                                            }
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        else if (itemSaft.Saft_TagName == "TaxPercentage")
                                        {
                                            // Takes the TaxCode already built in the same
                                            // TaxInformation result. If that code was suffixed and
                                            // remembered, the remembered rate replaces the value,
                                            // formatted as SAF_monetary_Type; this relies on
                                            // TaxCode coming before TaxPercentage in the template.
                                            if (itemParent.Saft_TagName == "TaxInformation" && saftResultParent != null && saftResultParent.SaftChild != null)
                                            {
                                                String TmpStrVATCode="";
                                                foreach (SafTItemResult tmpItem in saftResultParent.SaftChild)
                                                {
                                                    if (tmpItem.SaftXMLTagName == "TaxCode")
                                                    {
                                                        TmpStrVATCode = tmpItem.SaftValue;
                                                        break;
                                                    }
                                                }
                                                if (TmpStrVATCode != null && TmpStrVATCode != "" && mVATCodeChanged.TryGetValue(TmpStrVATCode, out decimalValue))
                                                {
                                                    strvaluetowrite = FormatFindedValue(decimalValue.ToString(), "SAF_monetary_Type");
                                                }
                            
                                            }
                                        }
                                    }

                                    if (itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "" && itemSaft.ZALRINEX_Table.ToUpper() != "PARAM")
                                    {
                                        m_WBCAPI.CloseQuery(itemSaft.Saft_TagName + "_" + itemSaft.ZALRINEX_Table);
                                    }
                                    DateTime endSafTField = DateTime.Now;
                                    Log.LogTime("Time to get field " + itemSaft.Saft_TagName + "\t" + (endSafTField - debutSafTField).ToString());

                                }
                                break;
                            case "COUNT":
                                // A null Where also passes this test; only an empty one skips the
                                // count.
                                if (itemSaft.ZALRINEX_Where != "")
                                {
                                    DateTime debuSafTCount = DateTime.Now;



                                    string strRes = "";
                                    if (itemSaft.ZALRINEX_Field == null || itemSaft.ZALRINEX_Field == "")
                                    {
                                        // Without ZALRINEX_Field the rows are counted with COUNT(*).
                                        // With it, the selected column goes to GetSQLCount.
                                        strRes = m_WBCAPI.GetSQLResult("SELECT COUNT(*) FROM [" + itemSaft.ZALRINEX_Table + "] where " + ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                    }
                                    else
                                    {
                                        strRes = m_WBCAPI.GetSQLCount("SELECT "+ itemSaft.ZALRINEX_Field + " FROM [" + itemSaft.ZALRINEX_Table + "] where " + ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                    }


                                    // DEBIT keeps only a positive result and CREDIT only a
                                    // negative one; text that is not a number leaves the value
                                    // empty.
                                    if (itemSaft.ZALRINEX_Conditions != null && itemSaft.ZALRINEX_Conditions != "")
                                    {
                                        switch (itemSaft.ZALRINEX_Conditions)
                                        {
                                            case "DEBIT":
                                                try
                                                {
                                                    if (Convert.ToDouble(strRes) > 0)
                                                    {
                                                        strvaluetowrite = strRes;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                                break;
                                            case "CREDIT":
                                                try
                                                {
                                                    if (Convert.ToDouble(strRes) < 0)
                                                    {
                                                        strvaluetowrite = strRes;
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
                                        strvaluetowrite = strRes;
                                    }

                                    DateTime endSafTCount = DateTime.Now;
                                    Log.LogTime("Time to get count " + itemSaft.Saft_TagName + "\t" + (endSafTCount - debuSafTCount).ToString());
                                }
                                break;
                            case "SUM":
                                // Without an index, the field is summed by SQL with "ABS" removed
                                // from its text, and the total's absolute value is taken
                                // afterwards, so "ABS(AMOUNT)" with a total of -250.5 gives
                                // "250.5". With an index, getDebitOrCredit reads it with the
                                // converted conditions and index range.
                                if (itemSaft.ZALRINEX_Where != "")
                                {
                                    DateTime debuSafTSum = DateTime.Now;
                                    string strRes = "";
                                    if (itemSaft.ZALRINEX_Index == null || itemSaft.ZALRINEX_Index == "")
                                    {
                                        strRes = m_WBCAPI.GetSQLResult("SELECT {static} SUM(" + itemSaft.ZALRINEX_Field.ToUpper().Replace("ABS", "") + ") FROM [" + itemSaft.ZALRINEX_Table + "] where " +
                                            ConvertWhere(itemSaft.ZALRINEX_Where, itemSaft.ZALRINEX_Conditions, CONVERTTYPE.WHERE));
                                        if (itemSaft.ZALRINEX_Field.ToUpper().IndexOf("ABS") != -1)
                                        {
                                            try
                                            {

                                                decimal tmpval = Convert.ToDecimal(strRes);
                                                tmpval = Math.Abs(tmpval);
                                                strRes = tmpval.ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                    else
                                    {
                                        strRes = m_WBCAPI.getDebitOrCredit(itemSaft.ZALRINEX_Table, itemSaft.ZALRINEX_Field, ConvertWhere(itemSaft.ZALRINEX_Conditions, "", CONVERTTYPE.WHERE), ConvertWhere(itemSaft.ZALRINEX_Index, null, CONVERTTYPE.INDEX), ConvertWhere(itemSaft.ZALRINEX_IndexFrom, null, CONVERTTYPE.INDEXFROM), ConvertWhere(itemSaft.ZALRINEX_IndexTo, null, CONVERTTYPE.INDEXTO));
                                    }
                                    strvaluetowrite = strRes;
                                    // Combines the sum with a value already in the result from an
                                    // earlier book year: OPENING sums keep the existing value,
                                    // CLOSING sums take the new one, and any other sum adds both
                                    // in the fixed culture, so "100.00" and "25.50" give "125.50".
                                    if (itemSaft.ZALRINEX_Where != null && itemSaft.ZALRINEX_Where != "" && SaftResult != null && strvaluetowrite != null && strvaluetowrite != "" && SaftResult.SaftValue != null && SaftResult.SaftValue != "")
                                    {
                                        try
                                        {
                                            if (itemSaft.ZALRINEX_Where.ToUpper().IndexOf("[OPENING]") != -1)
                                            {
                                                strvaluetowrite = SaftResult.SaftValue;
                                            }
                                            else if (itemSaft.ZALRINEX_Where.ToUpper().IndexOf("[CLOSING]") == -1)
                                            {
                                                strvaluetowrite = (Convert.ToDecimal(strvaluetowrite, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL)) + Convert.ToDecimal(SaftResult.SaftValue, CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL))).ToString(CultureInfo.GetCultureInfo(CULTUREINFO_CONVERT_TO_DECIMAL));
                                            }
                                        }
                                        catch
                                        {

                                        }


                                    }
                                    DateTime endSafTSum = DateTime.Now;
                                    Log.LogTime("Time to get sum " + itemSaft.Saft_TagName + "\t" + (endSafTSum - debuSafTSum).ToString());
                                }
                                break;
                        }
                    }

                    // Order matters: an empty value takes the default first, then mandatory items
                    // get "N/A", and a monetary "N/A" becomes "0.00" before formatting.
                    if (strvaluetowrite == "" && itemSaft.ZALRINEX_DefaultValue != null && itemSaft.ZALRINEX_DefaultValue != "")
                    {
                        strvaluetowrite = itemSaft.ZALRINEX_DefaultValue;
                    }
                    if (strvaluetowrite == "" && itemSaft.SafT_Mandatory)
                    {
                        strvaluetowrite = "N/A";
                    }
                    if (itemSaft.Saft_Format == "SAF_monetary_Type" && strvaluetowrite == "N/A")
                    {
                        strvaluetowrite = "0.00";
                    }



                    strvaluetowrite = FormatFindedValue(strvaluetowrite, itemSaft.Saft_Format);
                    // A value is stored when it is non-empty or the item is mandatory.
                    if (strvaluetowrite != "" || itemSaft.SafT_Mandatory)
                    {
                        // "N/A" never overwrites a real value already stored by an earlier book
                        // year.
                        if ((strvaluetowrite == "N/A") && (SaftResult.SaftValue != null) && (SaftResult.SaftValue != ""))
                        {
                            Console.WriteLine("no change");
                        }
                        else
                        {
                            SaftResult.SaftXMLTagName = itemSaft.Saft_TagName;
                            SaftResult.Mandatory = itemSaft.SafT_Mandatory;
                            SaftResult.SaftValue = strvaluetowrite;
                        }
                    }
                }
            }

            // Leaves and containers that ran their loops return true, and the parent may then add
            // the result.
            return true;
        }
    }
}
