/*
 * Keeps one session (working folder, language, credentials) for a COM-visible class that fetches
 * company information by VAT number from a web service configured in the settings, stores it as
 * dated XML files under a CompanyWeb folder and maps it into CompanyData. Callers run Init, then
 * Login, then DownloadInformation, and then refreshCompanyData to read the stored file;
 * publication, balance-sheet and full-report downloads write PDF or MHT files into the Pub, BS and
 * FR subfolders, and the Existing*Name methods find those files again by rebuilding the same
 * names. Every public operation reports an integer code, 0 meaning success, and leaves a text in
 * _LastErrorMsg that Message() returns. FCompanies and Company are plain holders for a list of
 * company rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using ADODB;
using CDO;
using System.Linq;
using System.Collections;
using Stream = System.IO.Stream;

// ReSharper disable MethodOverloadWithOptionalParameter

namespace LinkToCW
{
    //
    // LinkToCWObjClass : Methodes de connection a la database ODM
    //
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class LinkToCWObjClass
    {
        //
        // Variables Members - Store current session Informations
        //
        private string _Directory;
        /// <summary>
        /// Both credentials are stored by Login and later placed as query parameters of the
        /// information download URL.
        /// </summary>
        private string _Login;
        private string _Password;
        /// <summary>
        /// Set on each failure and reset to "" by most successful calls, so Message() describes the
        /// last call that set it.
        /// </summary>
        private string _LastErrorMsg;
        /// <summary>
        /// Empty until Init succeeds, then exactly "nl" or "fr"; it picks the service language code
        /// and the suffix ExistingFRName looks for.
        /// </summary>
        private string _Langue;
        /// <summary>
        /// Set only by a fully successful Init; Login, DownloadInformation, refreshCompanyData and
        /// every download method return code 1 while it is false.
        /// </summary>
        private bool _InitDone;
        /// <summary>
        /// Once true, Login returns 0 at once and keeps the first credentials, so calling Login
        /// again with other values has no effect.
        /// </summary>
        private bool _LoginDone;
        /// <summary>
        /// These three paths are derived from _Directory in Init but not created there; the
        /// download methods create each folder when they first write into it.
        /// </summary>
        private string _PubPath;
        private string _BSPath;
        private string _FullReportPath;
        /// <summary>
        /// Both public objects are created in the constructor so they are never null when read
        /// through the COM interface.
        /// </summary>
        public Companies infoXML;
        public FCompanies companyFind;

        /// <summary>
        /// Win32 wininet function that tells whether the machine has an Internet connection;
        /// Description receives connection flags and ReservedValue must be 0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, Unrestricted = true)]
        public static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        //
        // Constructor
        //
        public LinkToCWObjClass()
        {
            // Strings start as "" rather than null so Length checks and comparisons work, and both
            // flags start false so Init must succeed first.
            _InitDone = false;
            _LoginDone = false;
            _Directory = "";
            _Langue = "";
            _Login = "";
            _Password = "";
            _LastErrorMsg = "";
            companyFind = new FCompanies();
            infoXML = new Companies();
        }

        //
        // Destructor
        //
        ~LinkToCWObjClass()
        {
        }

        //
        // Return LastMsg
        //
        public string Message()
        {
            // Returns "" after a successful call, otherwise the text of the most recent failure.
            return _LastErrorMsg;
        }


        /// <summary>
        /// Initialiser la variable directory pour la suite du traitement
        /// </summary>
        /// <param name="dataDirectory">Directory de travail pour l'execution de la DLL</param>
        /// <param name="language">Langue de l'utilisateur : N pour Nederlands et F pour Francais</param>
        /// <returns>Integer</returns>
        public int Init(string dataDirectory, string language)
        {
            // Environment.Version gives the runtime version, so any runtime whose major number is
            // not 4 is refused with code 1.
            if (Environment.Version.Major != 4)
            {
                _LastErrorMsg = "Bad Framework .NET\nThe Framework 4 is required";
                return 1;
            }
            // An empty directory returns 2; a null argument throws instead of returning a code.
            if (dataDirectory.Length == 0)
            {
                _LastErrorMsg = "Working Directory Missing";
                return 2;
            }
            // The working folder is always a CompanyWeb child, e.g. "C:\Data" becomes
            // "C:\Data\CompanyWeb".
            _Directory = dataDirectory + @"\CompanyWeb";
            // An existing folder is reused; a creation failure returns 3 with the system text
            // appended.
            if (!Directory.Exists(_Directory))
            {
                try
                {
                    Directory.CreateDirectory(_Directory);
                }
                catch (Exception e)
                {
                    _LastErrorMsg = "Cannot Create the working Directory : " + e.Message;
                    return 3;
                }
            }

            // The language is checked after the folder is created, so a call with an empty
            // language can still leave a new CompanyWeb folder behind before returning 4.
            if (language.Length == 0)
            {
                _LastErrorMsg = "Language is missing";
                return 4;
            }
            // Only the first letter counts: "N" or "n" (for example "NL" or "nederlands") selects
            // "nl", every other value, including "EN", falls back to "fr".
            if (language.StartsWith("N") | language.StartsWith("n"))
                _Langue = "nl";
            else
                _Langue = "fr";
            // Subfolders: BS for balance-sheet MHT files, Pub for non-accounting PDF/RTF
            // publications, FR for full reports.
            _BSPath = _Directory + @"\BS";
            _PubPath = _Directory + @"\Pub";
            _FullReportPath = _Directory + @"\FR";
            _LastErrorMsg = "";
            // A second Init overwrites the paths and language but leaves _LoginDone as it was.
            _InitDone = true;
            return 0;
        }

        //
        // Login for the Commercial module query
        //  
        // Return 0 : OK
        // Return 1 : Init not done yet
        // Return 2 : Missing parameter User
        // 
        public int Login(string user, string pwd)
        {
            // The already-logged-in shortcut is tested before the Init check, so it succeeds even
            // if nothing else is checked.
            if (_LoginDone) return 0;
            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            // Only the user name is required; an empty password is accepted as is.
            if (user.Length == 0)
            {
                _LastErrorMsg = "Login is missing";
                return 2;
            }
            // No network call happens here; success only means the credentials were stored for the
            // later download URL.
            _Login = user;
            _Password = pwd;
            _LastErrorMsg = "";
            _LoginDone = true;
            return 0;
        }



        //
        // DownloadInformation :  Telechargement du fichier XML a partir de CW ODM
        // 
        public int DownloadInformation(string vatNumber)
        {
            // Precondition order gives codes 1 (no Init), 2 (no Login), 3 (empty VAT), before any
            // file is touched.
            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            if (!_LoginDone)
            {
                _LastErrorMsg = "Login not done";
                return 2;
            }
            if (vatNumber.Length == 0)
            {
                _LastErrorMsg = "VatNumber is missing";
                return 3;
            }
            string[] filenames;
            string localFilename = "", lang;
            WebClient myWebClient;

            //
            // Renommage des Anciens fichiers --> .old
            //
            try
            {
                // Service language code: "nl" maps to "2", anything else to "1"; the same choice
                // is made again in the download step.
                if (_Langue == "nl")
                {
                    lang = "2";
                }
                else
                {
                    lang = "1";
                }
                // Every current file starting with "<vat>_" is copied to "<name>.OLD" and deleted,
                // so a failed download can be rolled back; File.Copy without overwrite throws when
                // that .OLD already exists, which ends in code 4.
                filenames = Directory.GetFiles(_Directory, vatNumber + "_*");
                if (filenames.Count() > 0)
                {
                    foreach (string connum in filenames)
                    {
                        localFilename = connum;
                        File.Copy(localFilename, localFilename + ".OLD");
                        File.Delete(localFilename);
                    }
                }
            }
            catch (Exception exc)
            {
                _LastErrorMsg = "Error during renaming of OldFile. " + exc.Message;
                return 4;
            }

            //
            // Load
            //  
            myWebClient = new WebClient();
            try
            {
                if (_Langue == "nl")
                {
                    lang = "2";
                }
                else
                {
                    lang = "1";
                }
                // The new file is named "<vat>_yyyyMMdd.XML" with today's date; refreshCompanyData
                // later reads those eight digits back as ImportDate.
                localFilename = _Directory + @"\" + vatNumber + "_" + String.Format("{0:yyyyMMdd}", DateTime.Today) + ".XML";
                // The service address is the CompanyWebUrl setting followed by alacarte_onvat.asp
                // with login, password, VAT and language appended as query parameters.
                myWebClient.DownloadFile(Properties.Settings.Default.CompanyWebUrl + "alacarte_onvat.asp?login=" + _Login + "&pswd=" + _Password + "&vat=" + vatNumber + "&lang=" + lang, localFilename);
            }
            catch (Exception exc)
            {
                // Rollback: the new file, if created, is removed and every "<vat>_*.OLD" backup is
                // restored by dropping its last four characters (".OLD"), overwriting; errors in
                // this cleanup are ignored so the caller still gets code 5.
                _LastErrorMsg = "Error during downloading file : " + exc.Message;
                try
                {
                    if (localFilename.Length > 0 && File.Exists(localFilename)) File.Delete(localFilename);
                    foreach (string oldFile in Directory.GetFiles(_Directory, vatNumber + "_*.OLD"))
                    {
                        File.Copy(oldFile, oldFile.Substring(0, oldFile.Length - 4), true);
                        File.Delete(oldFile);
                    }
                }
                catch (Exception)
                {
                }
                return 5;
            }

            //
            // Effacement des anciens fichiers
            //
            try
            {
                // Backups are deleted only after a successful download; if this cleanup fails the
                // new XML is already in place but the call still returns 6.
                filenames = Directory.GetFiles(_Directory, vatNumber + "*.OLD");
                if (filenames.Count() > 0)
                {
                    foreach (string connum in filenames)
                    {
                        File.Delete(connum);
                    }
                }
            }
            catch (Exception exc)
            {
                _LastErrorMsg = "Error during moving Archive. " + exc.Message;
                return 6;
            }

            // Ok
            _LastErrorMsg = "";
            return 0;

        }

        //
        // SameXmlFile :  comparaison de deux fichier xml
        // 
        // Return : 
        //      true    les fichiers sont les memes
        //      false   les fichiers sont differents
        // 
        private bool SameXMLFile(string fileA, string fileB)
        {
            // Compares in one direction only: each top-level node of fileB must be found in fileA,
            // so content present only in fileA does not make the result false; a missing or
            // malformed file makes Load throw to the caller.
            var xmlDocA = new XmlDocument();
            var xmlDocB = new XmlDocument();

            //
            // Chargement des fichiers xml
            //
            xmlDocA.Load(fileA);
            xmlDocB.Load(fileB);

            foreach (XmlNode xnode in xmlDocB.ChildNodes)
            {
                // The XML declaration node is named "xml" and is not compared.
                if (xnode.Name == "xml") continue;
                if (CompareLowerNode(xnode, xmlDocA)) continue;
                return false;
            }
            return true;
        }

        //
        // CompareLowerNode : verification d"un element
        //
        private bool CompareLowerNode(XmlNode childNode, XmlDocument xmlDoc)
        {
            // Starts false, so a node with no element children counts as not found.
            bool retValue = false;

            //
            // Compare Node
            //
            foreach (XmlNode child in childNode.ChildNodes)
            {
                // Text nodes are skipped; only element children are compared.
                if (child.Name == "#text") continue;

                //
                // Cas des Nodes Intermediaire
                //
                if (child.ChildNodes.Count > 1)
                {
                    retValue = CompareLowerNode(child, xmlDoc);
                    continue;
                }
                //
                // Cas des nodes FIN
                //
                String XPath = "/" + child.Name;
                for (XmlNode test = child; test.ParentNode.Name != "#document"; test = test.ParentNode)
                {
                    XPath = "/" + test.ParentNode.Name + XPath;
                }
                XPath = "/" + XPath;
                // A leaf matches when at least one node of the other document at the same path has
                // the same inner text.
                if (xmlDoc.SelectNodes(@XPath).Count == 0)
                {
                    retValue = false;
                }
                else
                {
                    retValue = false;
                    foreach (XmlNode node in xmlDoc.SelectNodes(@XPath))
                        if (node.InnerText == child.InnerText) retValue = true;
                }
            }

            //
            // Return
            //
            return retValue;
        }

        // refreshCompanyData
        // Recupere les valeur a partir du fichier XML
        //
        public int refreshCompanyData(string vatNumber, out CompanyData data)
        {
            // data is always replaced by a fresh instance, so a caller never gets leftovers from a
            // previous call, and on any failure it receives an empty one.
            data = new CompanyData();


            // Only Init is required: this method reads the local file and does not contact the
            // service.
            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            if (vatNumber.Length == 0)
            {
                _LastErrorMsg = "Missing Filename";
                return 2;
            }
            // Takes the first file matching "<vat>*.XML"; DownloadInformation renames older files
            // of the same VAT, so normally only the current one matches.
            var filenames = Directory.GetFiles(_Directory, vatNumber + "*.XML");
            if (filenames.Count() == 0)
            {
                _LastErrorMsg = "No existing file for this VAT Number";
                return 3;
            }
            var xmlFilename = filenames[0];

            try
            {
                //
                // detection new/old file with position function
                //
                bool useNewFile = true;
                // The whole file is read as text only to sniff its layout: any occurrence of
                // "JurVormID" selects the OldCompanies layout, otherwise the Companies layout is
                // used.
                var sr = new StreamReader(xmlFilename);
                string dataFile = sr.ReadToEnd();
                sr.Close();
                if (dataFile.Contains("JurVormID")) useNewFile = false;

                //
                // Ouverture commune des fichiers XML
                //
                var fs = new FileStream(xmlFilename, FileMode.Open, FileAccess.Read, FileShare.Read);

                if (useNewFile)
                {
                    //
                    // Deserialisation du fichier xml nouveau format 
                    //
                    var mySerializer2 = new XmlSerializer(typeof(Companies));
                    var myXml2 = (Companies)mySerializer2.Deserialize(fs);
                    fs.Close();

                    //
                    // Mode New
                    //
                    data.Score = myXml2.firm[0].Score;
                    data.City = myXml2.firm[0].City;
                    data.JurFormID = myXml2.firm[0].JurFormID;
                    data.JurForm = myXml2.firm[0].JurForm;
                    data.LatestChangeDate = myXml2.firm[0].LatestChangeDate;
                    // The 8 characters start 11 positions after "<vat>_", i.e. just past the
                    // underscore for a 10-character VAT such as "0123456789", giving the yyyyMMdd
                    // stamp of the file name; another VAT length shifts that window.
                    data.ImportDate = xmlFilename.Substring((xmlFilename.IndexOf(vatNumber + "_") + 11), 8);
                    data.Name = myXml2.firm[0].Name;
                    data.Nr = myXml2.firm[0].Nr;
                    data.PostalCode = myXml2.firm[0].PostalCode;
                    // In this layout the publication list is only emptied; nothing is added to it.
                    if (data.Publications == null)
                    {
                        data.Publications = new ArrayList();
                    }
                    else
                    {
                        data.Publications.Clear();
                    }
                    data.Report = myXml2.firm[0].Report;
                    data.StartDate = myXml2.firm[0].StartDate;
                    data.State = myXml2.firm[0].State;
                    data.Street = myXml2.firm[0].Street;
                    data.Vat = myXml2.firm[0].Vat;
                    data.VATenabled = myXml2.firm[0].VATenabled;
                    // Warnings are copied as their Value strings into a plain ArrayList for COM
                    // callers.
                    if (data.Warnings == null)
                    {
                        data.Warnings = new ArrayList();
                    }
                    else
                    {
                        data.Warnings.Clear();
                    }
                    if (myXml2.firm[0].Warnings != null)
                    {
                        for (var i = 0; i < myXml2.firm[0].Warnings.Count(); i++)
                        {
                            data.Warnings.Add(myXml2.firm[0].Warnings[i].Value);
                        }
                    }
                    data.CreditLimit = myXml2.firm[0].CreditLimit;
                    data.CreditLimitInfo = myXml2.firm[0].CreditLimitInfo;
                    data.CountryCode = myXml2.firm[0].CountryCode;
                    // Each RSZ entry is copied into a new object so data does not share entries
                    // with the deserialized tree.
                    if (data.RSZs == null)
                    {
                        data.RSZs = new ArrayList();
                    }
                    else {
                        data.RSZs.Clear();
                    }
                    if (myXml2.firm[0].RSZs != null)
                    {
                        for (var i = 0; i < myXml2.firm[0].RSZs.Count(); i++)
                        {
                            var newRsz = new CompaniesFirmRSZsRSZ();
                            newRsz.rszDate = myXml2.firm[0].RSZs[i].rszDate;
                            newRsz.rszText = myXml2.firm[0].RSZs[i].rszText;
                            data.RSZs.Add(newRsz);
                        }
                    }
                    data.StateInfo = myXml2.firm[0].StateInfo;
                    // Only the first Balans entry is mapped, into Balans.Year; with no entries
                    // data.Balans is left unset.
                    if ((myXml2.firm[0].Balans != null) && (myXml2.firm[0].Balans.Length != 0))
                    {
                        var bilan = new Balans();
                        bilan.Year = new YearTag();

                        bilan.Year.Rub70 = myXml2.firm[0].Balans[0].Rub70;
                        bilan.Year.Rub9086 = myXml2.firm[0].Balans[0].Rub9086;
                        bilan.Year.Rub9800 = myXml2.firm[0].Balans[0].Rub9800;
                        bilan.Year.Rub9904 = myXml2.firm[0].Balans[0].Rub9904;
                        bilan.Year.YearValue = myXml2.firm[0].Balans[0].value;
                        bilan.Year.Rub10_15 = myXml2.firm[0].Balans[0].Rub10_15;
                        bilan.Year.ClosingDate = myXml2.firm[0].Balans[0].CloseDate;
                        data.Balans = bilan;
                    }
                    // When Paymentinfo is present its PaymentinfoPerc is read without a check, so
                    // a missing percentage block throws and ends in code 4.
                    if (myXml2.firm[0].Paymentinfo != null)
                    {
                        var paiment = new PaymentInfo();
                        paiment.PaymentInfoURLField = myXml2.firm[0].Paymentinfo.PaymentinfoURL;
                        paiment.PaymentInfoWarningField = myXml2.firm[0].Paymentinfo.PaymentinfoWarning;
                        paiment.Perc_0_30Field = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_0_30;
                        paiment.Perc_30_60Field = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_30_60;
                        paiment.Perc_60_90Field = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_60_90;
                        paiment.Perc_90_120Field = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_90_120;
                        paiment.Perc_120_160Field = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_120_160;
                        paiment.Perc_160plusField = myXml2.firm[0].Paymentinfo.PaymentinfoPerc.Perc_160plus;
                        data.PaymentData = paiment;
                    }
                }
                else
                {
                    //
                    // Deserialisation du fichier xml
                    //
                    var mySerializer = new XmlSerializer(typeof(OldCompanies));
                    // The old layout carries separate French and Dutch names, streets, warnings
                    // and reports, and publications.
                    var myXml = (OldCompanies)mySerializer.Deserialize(fs);
                    fs.Close();

                    //
                    // Enregistrement des valeurs dans les tags
                    //
                    data.AddressChangeDate = myXml.firm[0].AddressChangeDate;
                    data.AnnualAccount = myXml.firm[0].AnnualAccount;
                    data.sBarometer = myXml.firm[0].Barometer;
                    data.City = myXml.firm[0].City;
                    data.CityFR = myXml.firm[0].CityFR;
                    data.CityNL = myXml.firm[0].CityNL;
                    data.Employees = myXml.firm[0].Employees;
                    data.FailedChangeDate = myXml.firm[0].FailedChangeDate;
                    data.JrcaFR = myXml.firm[0].JrcaFR;
                    data.JrcaNL = myXml.firm[0].JrcaNL;
                    data.JurVormFR = myXml.firm[0].JurVormFR;
                    data.JurVormID = myXml.firm[0].JurVormID;
                    data.JurVormNL = myXml.firm[0].JurVormNL;
                    data.LatestChangeDate = myXml.firm[0].LatestChangeDate;
                    data.ImportDate = xmlFilename.Substring((xmlFilename.IndexOf(vatNumber + "_") + 11), 8);
                    data.Margin = myXml.firm[0].Margin;
                    data.Mode = myXml.firm[0].Mode;
                    data.ModeID = myXml.firm[0].ModeID;
                    data.NACE = myXml.firm[0].NACE;
                    data.Name = myXml.firm[0].Name;
                    data.NameFR = myXml.firm[0].NameFR;
                    data.NameNL = myXml.firm[0].NameNL;
                    data.Nr = myXml.firm[0].Nr;
                    data.PostalCode = myXml.firm[0].PostalCode;
                    if (data.Publications == null)
                    {
                        data.Publications = new ArrayList();
                    }
                    else
                    {
                        data.Publications.Clear();
                    }
                    // The publication count comes from the document-level TotalPublicationsCount,
                    // not from the firm; a non-numeric value, or a count larger than the
                    // Publication array of the first Publications block, throws and ends in code
                    // 4.
                    if ((myXml.TotalPublicationsCount != null) && (myXml.TotalPublicationsCount != "") && (int.Parse(myXml.TotalPublicationsCount) > 0))
                    {
                        for (var i = 0; i < int.Parse(myXml.TotalPublicationsCount); i++)
                        {
                            var publication = new Publications();
                            publication.JRCA_URL = myXml.firm[0].Publications[0].Publication[i].JRCA_URL;
                            publication.PDF_URL = myXml.firm[0].Publications[0].Publication[i].PDF_URL;
                            publication.PDFNr = myXml.firm[0].Publications[0].Publication[i].PDFNr;
                            publication.PubDate = myXml.firm[0].Publications[0].Publication[i].PubDate;
                            publication.PubID = myXml.firm[0].Publications[0].Publication[i].PubID;
                            publication.PubLang = myXml.firm[0].Publications[0].Publication[i].PubLang;
                            publication.PubText = myXml.firm[0].Publications[0].Publication[i].PubText;
                            publication.PubType = myXml.firm[0].Publications[0].Publication[i].PubType;
                            publication.RFT_URL = myXml.firm[0].Publications[0].Publication[i].RFT_URL;
                            data.Publications.Add(publication);
                        }
                    }
                    data.RegisteredContractor = myXml.firm[0].RegisteredContractor;
                    data.ReportFR = myXml.firm[0].ReportFR;
                    data.ReportNL = myXml.firm[0].ReportNL;
                    data.Result = myXml.firm[0].Result;
                    data.StartupDate = myXml.firm[0].StartupDate;
                    data.State = myXml.firm[0].State;
                    data.Street = myXml.firm[0].Street;
                    data.StreetFR = myXml.firm[0].StreetFR;
                    data.StreetNL = myXml.firm[0].StreetNL;
                    data.Turnover = myXml.firm[0].Turnover;
                    data.Vat = myXml.firm[0].Vat;
                    data.VATenabled = myXml.firm[0].VATenabled;
                    // French and Dutch warnings are kept in two separate lists.
                    if (data.Warnings_FR == null)
                    {
                        data.Warnings_FR = new ArrayList();
                    }
                    else
                    {
                        data.Warnings_FR.Clear();
                    }
                    if (myXml.firm[0].Warnings_FR != null)
                    {
                        for (var i = 0; i < myXml.firm[0].Warnings_FR.Count(); i++)
                        {
                            data.Warnings_FR.Add(myXml.firm[0].Warnings_FR[i].Value);
                        }
                    }
                    if (data.Warnings_NL == null)
                    {
                        data.Warnings_NL = new ArrayList();
                    }
                    else
                    {
                        data.Warnings_NL.Clear();
                    }
                    if (myXml.firm[0].Warnings_NL != null)
                    {
                        for (var i = 0; i < myXml.firm[0].Warnings_NL.Count(); i++)
                        {
                            data.Warnings_NL.Add(myXml.firm[0].Warnings_NL[i].Value);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception from reading or mapping, including the index and null cases above,
                // is reported with code 4.
                _LastErrorMsg = "Problem refreshing data from XML. " + exc.Message;
                data = new CompanyData();
                return 4;
            }
            _LastErrorMsg = "";
            return 0;
        }

        //
        // ExistingPubName : Verifie si la publication existe aller plus loin
        // 
        // Param Entre : publication
        // 
        // Retour : chaine vide = non trouve, OU le path du fichier
        //
        #region Outils Locaux

        public string ExistingPubName(Publications pub)
        {
            // Checks in this order: JRCA_URL (balance sheet), then RFT_URL, then PDF_URL; DwnldPub
            // tries PDF before RTF, so when both URLs are set the two methods look at different
            // files.
            if (pub == null) return "";

            //
            // Balance Sheet ou HTML
            //
            if ((pub.JRCA_URL != null) && (pub.JRCA_URL != ""))
            {
                // Returns "" rather than throwing when the BS folder has not been created yet.
                if (!Directory.Exists(_BSPath)) return "";

                // The VAT is the text after "vat=", cut at the next "&" and padded with one
                // leading zero if it has 9 characters: "...?vat=123456789&lang=F" gives
                // "0123456789".
                var vatNum = pub.JRCA_URL.Substring(pub.JRCA_URL.IndexOf("vat=") + 4, pub.JRCA_URL.Length - pub.JRCA_URL.IndexOf("vat=") - 4);
                // PubDate must start with four digits, otherwise int.Parse throws to the caller
                // since this method has no catch.
                var pubYear = int.Parse(pub.PubDate.Substring(0, 4));

                //
                // Nettoyage & recherche du fichier
                //
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;
                // The full PubDate is passed as the year, matching the name DwnldBS writes through
                // DwnldPub.
                return ExistingBSName(vatNum, pub.PubDate, pub.PubLang);
            }

            //
            // Pub Non Comptable PDF ou RTF
            //
            if (!Directory.Exists(_PubPath)) return "";

            //
            // Cas du RTF
            //
            if ((pub.RFT_URL != null) && (pub.RFT_URL != ""))
            {
                //
                // Find VatNumber
                //
                var vatNum = pub.RFT_URL.Substring(pub.RFT_URL.IndexOf("vat=") + 4, pub.RFT_URL.Length - pub.RFT_URL.IndexOf("vat=") - 4);
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;

                //
                // Look 4 Existing file
                //
                return !File.Exists(_PubPath + @"\" + vatNum + "_RFT_" + pub.PubID + "_" + pub.PubLang + ".mht") ? "" : _PubPath + @"\" + vatNum + "_RFT_" + pub.PubID + "_" + pub.PubLang + ".mht";
            }

            //
            // Cas du PDF
            //
            if ((pub.PDF_URL != null) && (pub.PDF_URL != ""))
            {
                //
                // Look 4 Vat Number
                //
                var vatNum = pub.PDF_URL.Substring(pub.PDF_URL.IndexOf("vat=") + 4, pub.PDF_URL.Length - pub.PDF_URL.IndexOf("vat=") - 4);

                //
                // Clean Vat
                //
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;

                //
                // Look 4 file
                //
                var myName = _PubPath + @"\" + vatNum + "_" + pub.PubDate.Substring(0, 4) + "_" + pub.PubID + "_" + pub.PubLang + ".pdf";
                return !File.Exists(myName) ? "" : myName;
            }

            //
            // pas de fichier trouve
            //
            return "";
        }

        /// <summary>
        /// Finds a balance sheet for the VAT and language in BS and returns it only if its stamp is
        /// not older than year; "" otherwise.
        /// </summary>
        public string ExistingBSName(string vatnumber, string year, string lang)
        {
            //
            // Look 4 existing folder
            //
            if (!Directory.Exists(_BSPath)) return "";

            //
            // Look 4 existing file
            //
            var filenames = Directory.GetFiles(_BSPath, vatnumber + "_*_" + lang + ".mht");

            //
            // Return 
            //
            if (filenames.Count() == 0) return "";
            //
            string myFile = filenames[0].ToString();
            // The eight characters after the first underscore of the name are parsed as a number,
            // e.g. "<vat>_yyyyMMdd_NL.mht"; both they and year must be numeric or int.Parse throws
            // to the caller.
            var myFileName = Path.GetFileName(myFile);
            var fileYear = int.Parse(myFileName.Substring(myFileName.IndexOf("_") + 1, 8));

            //
            // Sinon return Existing BS Name
            //
            return fileYear < int.Parse(year) ? "" : myFile;
        }

        /// <summary>
        /// The language suffix comes from the session (_Langue upper-cased, "NL" or "FR"), whereas
        /// DwnldFullReport takes it from the URL, so a report fetched in the other language is not
        /// found here.
        /// </summary>
        public string ExistingFRName(string vatNumber, string dateReport)
        {
            //
            // Look 4 existing folder
            //
            if (!Directory.Exists(_FullReportPath)) return "";

            //
            // Look 4 existing file
            //
            return !File.Exists(_FullReportPath + @"\" + vatNumber + "_" + dateReport + "_" + _Langue.ToUpper() + ".mht") ? "" : _FullReportPath + @"\" + vatNumber + "_" + dateReport + "_" + _Langue.ToUpper() + ".mht";
        }

        //
        // Download Publication
        //
        public int DwnldPub(Publications pubToDownload, out string fileName)
        {
            // Codes: 1 no Init, 2 no Login, 3 null publication, 4 download failed, 5 no URL;
            // fileName is "" unless 0 is returned.
            fileName = "";

            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            if (!_LoginDone)
            {
                _LastErrorMsg = "Login not done";
                return 2;
            }
            if (pubToDownload == null)
            {
                _LastErrorMsg = "Publication is missing";
                return 3;
            }

            String vatNum = "";

            //
            // Mode BS
            //
            if ((pubToDownload.JRCA_URL != null) && (pubToDownload.JRCA_URL != ""))
            {
                //
                // Nettoyage & Mise en place environement
                //
                if (!Directory.Exists(_BSPath)) Directory.CreateDirectory(_BSPath);
                vatNum = pubToDownload.JRCA_URL.Substring(pubToDownload.JRCA_URL.IndexOf("vat=") + 4, pubToDownload.JRCA_URL.Length - pubToDownload.JRCA_URL.IndexOf("vat=") - 4);
                // The parsed value is discarded, but a PubDate not starting with four digits
                // throws here to the caller before any download.
                int.Parse(pubToDownload.PubDate.Substring(0, 4));
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;
                // The detailed message set by DwnldBS is replaced by a generic one.
                if (DwnldBS(pubToDownload.JRCA_URL, vatNum, pubToDownload.PubDate, pubToDownload.PubLang, out fileName) != 0)
                {
                    fileName = "";
                    _LastErrorMsg = "Problem during the download";
                    return 4;
                }
                return 0;
            }

            //
            // environement publication non comptable
            //
            if (!Directory.Exists(_PubPath)) Directory.CreateDirectory(_PubPath);

            //
            // Download PDF
            //
            if ((pubToDownload.PDF_URL != null) && (pubToDownload.PDF_URL != ""))
            {
                vatNum = pubToDownload.PDF_URL.Substring(pubToDownload.PDF_URL.IndexOf("vat=") + 4, pubToDownload.PDF_URL.Length - pubToDownload.PDF_URL.IndexOf("vat=") - 4);
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;
                // The name is built from data fields, so IsInsideFolder checks that it still
                // resolves inside Pub; a PubID such as "..\x" leads outside and gives code 4
                // without downloading.
                fileName = _PubPath + @"\" + vatNum + "_" + pubToDownload.PubDate.Substring(0, 4) + "_" + pubToDownload.PubID + "_" + pubToDownload.PubLang + ".pdf";
                if (IsInsideFolder(_PubPath, fileName) && DwnldPDF(pubToDownload.PDF_URL, fileName) == 0) return 0;
                fileName = "";
                _LastErrorMsg = "Problem during the download";
                return 4;
            }


            //
            // Download RTF
            // 
            if ((pubToDownload.RFT_URL != null) && (pubToDownload.RFT_URL != ""))
            {
                vatNum = pubToDownload.RFT_URL.Substring(pubToDownload.RFT_URL.IndexOf("vat=") + 4, pubToDownload.RFT_URL.Length - pubToDownload.RFT_URL.IndexOf("vat=") - 4);
                if (vatNum.Contains("&")) vatNum = vatNum.Substring(0, vatNum.IndexOf("&"));
                if (vatNum.Length == 9) vatNum = "0" + vatNum;
                // RTF publications are saved as MHTML pages rather than RTF files.
                fileName = _PubPath + @"\" + vatNum + "_RFT_" + pubToDownload.PubID + "_" + pubToDownload.PubLang + ".mht";
                if (IsInsideFolder(_PubPath, fileName) && DwnldMHT(pubToDownload.RFT_URL, fileName) == 0) return 0;
                fileName = "";
                _LastErrorMsg = "Problem during the download";
                return 4;
            }


            //
            // triste situation
            //
            fileName = "";
            _LastErrorMsg = "Missing URL for this publication";
            return 5;
        }

        //
        // Telechargement from ODM => Mht
        //
        #region Private Download VIA URL
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // Appending one separator to the normalized base means "C:\W\Pub" accepts
            // "C:\W\Pub\f.pdf" but not "C:\W\Pub2\f.pdf"; the comparison ignores case as Windows
            // paths do, and any path error from GetFullPath returns false.
            try
            {
                var root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private int DwnldMHT(string url, string fileName)
        {
            // CDO's CreateMHTMLBody fetches the URL and its resources into a MIME-formatted
            // message, whose stream ADODB writes to fileName, overwriting an existing file;
            // returns 0 on success, 1 with the error text otherwise.
            CDO.Message message = new Message();
            try
            {
                message.MimeFormatted = true;
                message.CreateMHTMLBody(url, CdoMHTMLFlags.cdoSuppressNone, "", "");

                ADODB.Stream myStream = message.GetStream();
                myStream.SaveToFile(fileName, ADODB.SaveOptionsEnum.adSaveCreateOverWrite);
                message = null;
                myStream.Close();

                return 0;
            }
            catch (Exception exception)
            {
                _LastErrorMsg = "Problem during the download : " + exception.Message;
                return 1;
            }
        }

        private int DwnldPDF(string url, string fileName)
        {
            // WebClient.DownloadFile overwrites fileName; any failure gives 1 with the error text.
            var myWebClient = new WebClient();

            try
            {
                myWebClient.DownloadFile(url, fileName);
            }
            catch (Exception e)
            {
                _LastErrorMsg = "Error during download  : " + e.Message;
                return 1;
            }
            return 0;
        }

        private int DwnldBS(string url, string vatNumber, string year, string lang, out string fileName)
        {
            // Codes 1 to 6 are preconditions, 7 a failed or refused download; fileName stays ""
            // unless 0 is returned.
            fileName = "";
            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            if (!_LoginDone)
            {
                _LastErrorMsg = "Login not done";
                return 2;
            }
            if (vatNumber.Length == 0)
            {
                _LastErrorMsg = "Missing vatnumber";
                return 3;
            }
            if (url.Length == 0)
            {
                _LastErrorMsg = "Url is missing";
                return 4;
            }
            // Only URLs containing "jrca.asp" are accepted as balance-sheet links.
            if (!url.Contains("jrca.asp"))
            {
                _LastErrorMsg = "bad url";
                return 5;
            }
            if (year.Length == 0)
            {
                _LastErrorMsg = "Year is missing";
                return 6;
            }

            //
            // Langue
            //
            if (lang.ToUpper().Contains("N"))
                lang = "NL";
            else
                lang = "FR";

            //
            // Mise en place environement CW/BS
            //
            if (!Directory.Exists(_BSPath)) Directory.CreateDirectory(_BSPath);
            // year is used exactly as passed; from DwnldPub it is the full PubDate.
            fileName = _BSPath + @"\" + vatNumber + "_" + year + "_" + lang + ".mht";
            if (IsInsideFolder(_BSPath, fileName) && DwnldMHT(url, fileName) == 0)
            {
                //
                // Efface fichiers obsoletes
                //
                var filenames = Directory.GetFiles(_BSPath, vatNumber + "_*_" + lang + ".mht");
                for (var i = 0; i < filenames.Count(); i++)
                {
                    if (Path.GetFullPath(filenames[i]) != Path.GetFullPath(fileName))
                        File.Delete(filenames[i]);
                }

                // fichier existe deja ou telecharge CW/BS
                return 0;
            }

            fileName = "";
            _LastErrorMsg = "Problem during the download";
            return 7;
        }

        /// <summary>
        /// Public entry for full reports; needs Init and Login, returns the same code scheme as
        /// DwnldBS.
        /// </summary>
        public int DwnldFullReport(string url, string vatNumber, string dateReport, out string fileName)
        {
            fileName = "";
            if (!_InitDone)
            {
                _LastErrorMsg = "Initialisation not done";
                return 1;
            }
            if (!_LoginDone)
            {
                _LastErrorMsg = "Login not done";
                return 2;
            }
            if (vatNumber.Length == 0)
            {
                _LastErrorMsg = "Missing vatnumber";
                return 3;
            }
            if (url.Length == 0)
            {
                _LastErrorMsg = "Url is missing";
                return 4;
            }
            // ancien format: "rappLoad.asp"
            // nouveau format: "report"
            if ((url.Contains("rappLoad.asp") == false) && (url.Contains("report") == false))
            {
                _LastErrorMsg = "bad url";
                return 5;
            }
            if (dateReport.Length == 0)
            {
                _LastErrorMsg = "Date is missing";
                return 6;
            }

            //
            // Langue
            //
            String lang;
            // "LANG=N" anywhere in the upper-cased URL selects NL, otherwise FR, independent of
            // the session language.
            if (url.ToUpper().Contains("LANG=N"))
            {
                lang = "NL";
            }
            else
            {
                lang = "FR";
            }

            //
            // Mise en place environement CW/Report
            //
            if (!Directory.Exists(_FullReportPath)) Directory.CreateDirectory(_FullReportPath);
            // Saved as "<vat>_<dateReport>_<lang>.mht" after the same inside-folder check used for
            // publications.
            fileName = _FullReportPath + @"\" + vatNumber + "_" + dateReport + "_" + lang + ".mht";
            if (IsInsideFolder(_FullReportPath, fileName) && DwnldMHT(url, fileName) == 0)
            {
                //
                // Efface fichiers obsoletes
                //
                var filenames = Directory.GetFiles(_FullReportPath, vatNumber + "*_" + lang + ".mht");
                for (var i = 0; i < filenames.Count(); i++)
                {
                    if (Path.GetFullPath(filenames[i]) != Path.GetFullPath(fileName))
                        File.Delete(filenames[i]);
                }

                // fichier existe deja ou telecharge CW/Report
                return 0;
            }

            fileName = "";
            _LastErrorMsg = "Problem during the download";
            return 7;
        }

        #endregion

        /// <summary>
        /// Corrige les caracteres internationaux qui sont mis en UTF-8 dans les documents telecharges.
        /// </summary>
        /// <param name="origString">Chaine à corriger</param>
        /// <returns>Chaine corrigée.</returns>
        private string Utf8Iso(string origString)
        {
            // A null input gives "" instead of throwing.
            if (origString == null) return "";
            // Each two-character sequence is replaced by one accented character; replacements run
            // left to right on the growing result, so when a sequence is mapped more than once the
            // first mapping wins.
            var modifiedString = (origString.Replace("Ã§", "ç").Replace("ä§", "ç")
                .Replace("Ã©", "é").Replace("ä©", "é")
                .Replace("Ã¨", "è").Replace("ä¨", "è")
                .Replace("Ãª", "ê").Replace("äª", "ê")
                .Replace("Ã«", "ë").Replace("ä«", "ë")
                .Replace("Ã\u008A", "Ê").Replace("ä\u008A", "Ê")
                .Replace("Ã\u008B", "Ë").Replace("ä\u008B", "Ë")
                .Replace("Ã®", "î").Replace("ä®", "î")
                .Replace("Ã¯", "ï").Replace("ä¯", "ï")
                .Replace("Ã¬", "ì").Replace("Ã\u008E", "Î").Replace("ä\u008E", "Î")
                .Replace("Ã²", "ò").Replace("ä²", "ò")
                .Replace("Ã´", "ô").Replace("ä´", "ô")
                .Replace("Ã¶", "ö").Replace("ä¶", "ö")
                .Replace("Ãµ", "õ").Replace("Ã³", "ó").Replace("Ã¸", "ø")
                .Replace("äµ", "õ").Replace("ä³", "ó").Replace("ä¸", "ø")
                .Replace("Ã\u0094", "Ô").Replace("ä\u0094", "Ô")
                .Replace("Ã\u0096", "Ö").Replace("ä\u0096", "Ö")
                .Replace("Ã ", "à").Replace("ä ", "à")
                .Replace("Ã¢", "â").Replace("ä¢", "â")
                .Replace("Ã¤", "ä").Replace("ä¤", "ä")
                .Replace("Ã¥", "å").Replace("ä¥", "å")
                .Replace("Ã\u0082", "Â").Replace("ä\u0082", "Â")
                .Replace("Ã\u0084", "Ä").Replace("ä\u0084", "Ä")
                .Replace("Ã¹", "u").Replace("Ã»", "û").Replace("Ã¼", "ü").Replace("ä¼", "ü")
                .Replace("Ã\u009B", "Û").Replace("Ã\u009C", "Ü")
                .Replace("ä¹", "u").Replace("ä»", "û").Replace("ä¼", "ü")
                .Replace("ä¼", "ü")
                .Replace("ä\u009B", "Û").Replace("ä\u009C", "Ü")
                .Replace("Ã²", "ñ").Replace("Ã±", "ñ"));
            return modifiedString;
        }

        #endregion
    }


    //
    // Company - Return Class only for the use from C++
    //
    public class FCompanies
    {
        /// <summary>
        /// Holds the result rows; exposed through Item, Count, addCompany and resetResult so C++
        /// callers need no .NET list type.
        /// </summary>
        private IList<Company> _VarCompany;

        /// <summary>
        /// Returns a new Company with the five fields copied, so changes made by the caller do not
        /// alter the stored row; a Range outside 0..Count()-1 throws.
        /// </summary>
        public Company Item(int Range)
        {
            var temp = new Company
            {
                City = _VarCompany[Range].City,
                Name = _VarCompany[Range].Name,
                VatNum = _VarCompany[Range].VatNum,
                Street = _VarCompany[Range].Street,
                TypeCie = _VarCompany[Range].TypeCie
            };
            return temp;
        }

        public int Count()
        {
            return _VarCompany.Count;
        }

        public void addCompany(Company toAdd)
        {
            // The given object is stored as is, not copied, so later changes to it show in the
            // list.
            _VarCompany.Add(toAdd);
        }

        public void resetResult()
        {
            _VarCompany.Clear();
        }
        /// <summary>
        /// Starts with an empty list, so Count() is 0 until addCompany is called.
        /// </summary>
        public FCompanies()
        {
            _VarCompany = new List<Company>();
            _VarCompany.Clear();

        }
    }

    #region Zone d"extensions
    //
    // Company - Return Class 
    //
    public class Company
    {
        private string _NumTva;
        private string _Name;
        private string _Type;
        private string _Street;
        private string _City;

        public string VatNum
        {
            get { return _NumTva; }
            set { _NumTva = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string TypeCie
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public string Street
        {
            get { return _Street; }
            set { _Street = value; }
        }
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        /// <summary>
        /// All fields start as "" so a new Company returns empty strings rather than null through
        /// COM.
        /// </summary>
        public Company()
        {
            _City = "";
            _Name = "";
            _NumTva = "";
            _Street = "";
            _Type = "";
        }

    }

    #endregion
}
