/*
 * Produces documents through a remote document-generation REST client. Login builds the client,
 * the template methods fetch and cache the template list and select one, and
 * CreateDocumentByString or CreateDocumentByFile send XML data and save the resulting file
 * locally. All settings pass through the static user object, which every instance shares, so the
 * template, output format and request id set by one call are read by the next. Action is the
 * single dispatcher: it turns a service number and the fixed output type into one client call,
 * stores the result in response and hands it to PrintResponse. A document is made in two steps,
 * create and then retrieve, linked by the request id parsed from the first reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using XperiDoNucleusRestServicesAPI.services;
using XperiDoNucleusRestServicesAPI.outputObjects;

namespace NorlaLio
{
    public class Invenso
    {
        /// <summary>
        /// Static, so every Invenso instance reads and writes the same settings object; a template
        /// or format chosen through one instance affects all of them.
        /// </summary>
        static readonly InvensoParam user= InvensoParam.UserWin;

        //Parameters
        static readonly int ServiceOutputType = 2; //[1=JSON | 2=XML | 3=.Net Object]
       
        #region Service Choices

        /// <summary>
        /// Service numbers passed to Action; number n selects switch cases 3(n-1)+1 to 3(n-1)+3
        /// there, one per output type, so for example CreateDocumentByXMLData (5) covers cases 13
        /// to 15.
        /// </summary>
        public int GetTemplates = 1;
        public int GetTemplatesByMarkerQuery = 2;
        public int GetDataSets = 3;
        public int CreateDocumentByDataSetQuery = 4;
        public int CreateDocumentByXMLData = 5;
        public int RetrieveDocumentAsStream = 6;
        public int RetrieveDocumentAsBase64 = 7;
        public int GetPrinters = 8;
        public int IsDocumentFinished = 9;
        public int GetLanguages = 10;
        public int GetTemplateDynamicFields = 11;
        
        #endregion
        
        /// <summary>
        /// Cleared at the start of CreateDocumentByString and set only there, when the create or
        /// the retrieve step fails.
        /// </summary>
        public String sLastErrorMessage = "";

        /// <summary>
        /// Cached template list filled by InitVar; TemplateIndex and the position given to
        /// SetTemplateByPosition are zero-based positions in it.
        /// </summary>
        List<Template> TemplateList;
        public int TemplateIndex = 1;
        /// <summary>
        /// Last service number run; PrintResponse reads it to decide how to handle response, so
        /// Action sets it before calling PrintResponse.
        /// </summary>
        int ServiceToRun = 1;
        /// <summary>
        /// Raw result of the last Action call; CreateDocumentByString reads the create reply from
        /// it as text.
        /// </summary>
        Object response;
        /// <summary>
        /// Client built by Login and used by InitVar to fetch templates; Action builds its own
        /// client from the same settings instead.
        /// </summary>
        XperiDoNucleusRestServicesAPI.services.XperiDoNucleusServices  services;

        /// <summary>
        /// Same as Login; it must run before any template method, because InitVar returns false
        /// while no client exists.
        /// </summary>
        public void Init(String pstrUser, String  pstrPassword) {
            Login(pstrUser, pstrPassword);

        }

        /// <summary>
        /// Stores the credentials in the shared settings first, because the client constructor then
        /// reads the user name, password and base URL from them.
        /// </summary>
        public void Login(String pstrUser, String pstrPassword)
        {
             user.SetLogin(pstrUser, pstrPassword);
             services = new XperiDoNucleusServices(user.BaseUrl, user.UserName, user.Password, user.IgnoreHostnameVerification, user.AdditionalcertificatePath);
        }

         /// <summary>
         /// Lists every FileExtension name in enum value order, each followed by a semicolon, so
         /// the result ends with one; two members PDF and DOC would give "PDF;DOC;".
         /// </summary>
         public String GetExtensionString()
        {
            String lcRet = "";
            foreach (FileExtension ext in Enum.GetValues(typeof(FileExtension)))
            {
                lcRet += ext.ToString() + ";";
            }
            return lcRet;
        }
         /// <summary>
         /// Precondition: Login must have run and the template fetch must have succeeded, because
         /// TemplateList is iterated directly. Names are joined with semicolons, then ".xta" is
         /// removed and the final semicolon dropped; "A.xta" and "B.xta" become "A.xta;B.xta;",
         /// then "A;B;", then "A;B".
         /// </summary>
         public String GetAllTemplatesString()
         {
             String lcRet = "";
             InitVar();
            
             foreach (Template tm in TemplateList)
             {
                 lcRet += tm.Name + ";";
             }
             // Replace removes ".xta" wherever it occurs, not only at the end of a name.
             lcRet = lcRet.Replace(".xta", "");
             if (lcRet.Length > 0 && lcRet.Substring(lcRet.Length - 1, 1) == ";")
                 lcRet = lcRet.Substring(0, lcRet.Length - 1);
             return lcRet;
         }
         /// <summary>
         /// Fetches the template list once and reuses it; returns false when no client exists yet
         /// or the fetch gave null.
         /// </summary>
         private bool InitVar()
         {
             if (services == null)
                 return false;

             // A list that is null or came back empty is fetched again on the next call.
             if (TemplateList == null || (TemplateList != null && TemplateList.Count == 0) )
             {
                 TemplateList = services.GetAllTemplates(user.includeThumbnails);
             }

             if (TemplateList == null)
                 return false;
             return true;



         }
         /// <summary>
         /// Finds a template by exact, case-sensitive name in the cached list and records its
         /// zero-based index. The data set and template names are copied into the shared settings,
         /// which CreateDocumentByString and GetCustomQueryForCreateDocWithData read. A message is
         /// returned only on failure.
         /// </summary>
         public String SetTemplateByName(String  TemplateName) {
             try
             {
                 if (!InitVar())
                     return "Error initialisation";

                 int i = 1;
                 for ( i = 0; i < TemplateList.Count; i++)
                 {

                     if (String.Compare(TemplateList[i].Name, TemplateName, false) == 0)
                     {
                         TemplateIndex = i;
                         // Only the XML data set and template name are set here; unlike
                         // SetTemplateByPosition, the DbLink name and item type keep their earlier
                         // values.
                         user.DataSetNameXsd = TemplateList[i].DataSetName;
                         user.TemplateNameXsd = TemplateList[i].Name;
                         return "";
                     }
                 }

                 return "Template not found: " + TemplateName;
             }
             catch (Exception ex) {

                 // Exceptions are returned as text instead of being thrown, so callers get the
                 // message and stack trace in the return value.
                 return ex.Message +"/n"+ex.StackTrace;
             }
         }
         /// <summary>
         /// Selects by zero-based position without loading the list, so a name lookup or template
         /// fetch must come first; a null list or an out-of-range position throws. Besides the XML
         /// template name, it also sets the DbLink template name and fixes the item type used by
         /// the XML-data query.
         /// </summary>
         public void SetTemplateByPosition(int pnPosition)
         {
             TemplateIndex = pnPosition;
             user.DataSetNameXsd = TemplateList[pnPosition].DataSetName;
             user.TemplateNameDbLink = TemplateList[pnPosition].Name;
             user.TemplateNameXsd = TemplateList[pnPosition].Name;
             user.TemplateItemTypeXsd = TemplateItemType.TEMPLATE_ITEM_V4;

         }

        /// <summary>
        /// to get the value between two string
        /// </summary>
        /// 
        public String Between(string Text, string FirstString, string LastString)
        {
            string STR = Text;
            string FirstString1 = FirstString;
            string LastString1 = LastString;

            string FinalString;

            // The start lies just past the first marker, and the end is where the last marker
            // begins; "<RequestId>42</RequestId>" gives Pos1 11 and Pos2 13, so the result is
            // "42". Both markers must be present, with the first before the last, for the range to
            // be valid.
            int Pos1 = STR.IndexOf(FirstString) + FirstString.Length;
            int Pos2 = STR.IndexOf(LastString);
            FinalString = STR.Substring(Pos1, Pos2 - Pos1);
            return FinalString;
        }
        /// <summary>
        /// Reads the whole XML file into a string and delegates; a missing file gives empty data
        /// rather than an error, because FileToStr returns no text then.
        /// </summary>
        public String CreateDocumentByFile(String pstrXml,String pstrPath,String pstrFileType)
        {
            

            String lcDataString=FileToStr(pstrXml);
            

            return CreateDocumentByString(lcDataString, pstrPath, pstrFileType);

        }

        /// <summary>
        /// Sets the output format, creates the target folder, binds the data, creates the document,
        /// extracts its request id, retrieves the file and returns the saved path; on failure it
        /// returns no path and sets sLastErrorMessage.
        /// </summary>
        public String CreateDocumentByString(String pstrXml, String pstrPath, String pstrFileType)
        {
            String lcRequstId;
            sLastErrorMessage = "";

            // The type is trimmed and compared case-insensitively; anything unrecognised, such as
            // "xls", falls back to PDF, and "jpeg" is saved with the extension jpg.
            switch(pstrFileType.ToLower().Trim())
            {
                case "pdf":
                    user.ExtString= "pdf";
                    user.SaveFormat = FileExtension.PDF;
                    break;
                case "jpeg":
                    user.ExtString= "jpg";
                    user.SaveFormat = FileExtension.JPEG;
                    break;

                case "doc":
                    user.ExtString= "doc";
                    user.SaveFormat = FileExtension.DOC;
                    break;
                case "docx":
                    user.ExtString= "docx";
                    user.SaveFormat = FileExtension.DOCX;
                    break;
                case "wordml":
                    user.ExtString= "wordml";
                    user.SaveFormat = FileExtension.WordML;
                    break;
                default:
                    user.ExtString = "pdf";
                    user.SaveFormat = FileExtension.PDF;
                    break;
            }


            // Creates the folder when the path names one that does not exist yet; a bare file name
            // has no folder and resolves against the current directory.
            String lcDir=System.IO.Path.GetDirectoryName(pstrPath);
            if (!String.IsNullOrEmpty(lcDir) && !System.IO.Directory.Exists(lcDir))
                System.IO.Directory.CreateDirectory(lcDir);

            // The caller's extension is replaced by the chosen one: out\inv.txt with docx gives
            // out\inv.docx for the document and out\inv.jpg for the thumbnail path.
            String lcPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(pstrPath), System.IO.Path.GetFileNameWithoutExtension(pstrPath));
            user.RetrieveDocumentSaveFilePath = lcPath + "." + user.ExtString;   //This is the local path of the local file where the Pdf (or other) byte array output gets saved to
            user.PreviewSaveFilePath = lcPath + ".jpg";   //This is the local path of the local file where the thumbnail byte array output gets saved to
            

            // The data is bound to the data set of the currently selected template, so
            // SetTemplateByName or SetTemplateByPosition must run first.
            user.DataString =pstrXml;
            user.Data.setInputData(user.DataSetNameXsd, user.DataString); 

            //service 5
            if (Action(CreateDocumentByXMLData) != 0)
            {
                // Action returns nonzero only when the client call or PrintResponse threw; the
                // error detail goes to the debug output, not into sLastErrorMessage.
                sLastErrorMessage = "Is there a problem";
                return "";
            }

            // With output type 2, service 5 runs case 14, whose XML reply is cut at its RequestId
            // element; the retrieve step sends that id back to fetch the finished file.
            lcRequstId = Between(response.ToString(), "<RequestId>", "</RequestId>");
            user.RequestIDCreateDoc = lcRequstId;

            // Service 6 maps to case 17, RetrieveDocumentAsStream, and PrintResponse copies that
            // stream to RetrieveDocumentSaveFilePath, so the file is on disk before the path is
            // returned.
            if (Action(RetrieveDocumentAsStream) != 0)
            {
                sLastErrorMessage = "Document could not be retrieved";
                return "";
            }

            Console.WriteLine("user.RequestIDCreateDoc : " + user.RequestIDCreateDoc);
            
            // The returned path carries the extension chosen from pstrFileType, not the caller's.
            return   user.RetrieveDocumentSaveFilePath;
        }
        /// <summary>
        /// Returns the whole file text, or no text when the file does not exist.
        /// </summary>
        String FileToStr(String pstrFile) {
            String lcRet = "";
            if (System.IO.File.Exists(pstrFile))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(pstrFile);
                lcRet = reader.ReadToEnd();
                reader.Close();
            }
            return lcRet;

        }
         /// <summary>
         /// Runs one client call, chosen by service number and the fixed output type, on a fresh
         /// client built from the shared settings, then passes the result to PrintResponse. Returns
         /// 0 on success and -1 if anything throws, including the file write inside PrintResponse.
         /// </summary>
         public int Action(int pServiceToRun)
        {
            ServiceToRun = pServiceToRun;
            Debug.WriteLine("\nSTART SERVICE\n");

            //create a new service object
             XperiDoNucleusServices services = new XperiDoNucleusServices(user.BaseUrl, user.UserName, user.Password, user.IgnoreHostnameVerification, user.AdditionalcertificatePath);
            try
            {
                // Flattens the pair into one case number, (service - 1) * 3 + output type: service
                // 6 with output type 2 gives 5 * 3 + 2 = 17.
                int lnRet = (ServiceToRun - 1) * 3 + ServiceOutputType;
                switch (lnRet)
                {

                    ////service 1
                    case 1: response = services.GetAllTemplatesAsJSON(user.includeThumbnails);
                        break;

                    ////service 2
                    case 2: response = services.GetAllTemplatesAsXML(user.includeThumbnails);
                        break;

                    ////service 3
                    case 3: response = services.GetAllTemplates(user.includeThumbnails);
                        break;

                    ////service 4
                    case 4: response = services.GetTemplatesByMarkerQueryAsJSON(user.Filter, user.includeThumbnails);
                        break;

                    ////service 5
                    case 5: response = services.GetTemplatesByMarkerQueryAsXML(user.Filter, user.includeThumbnails);
                        break;

                    ////service 6
                    case 6: response = services.GetTemplatesByMarkerQuery(user.Filter, user.includeThumbnails);
                        break;

                    ////service 7
                    case 7: response = services.GetAllDataSetsAsJSON();
                        break;

                    ////service 8
                    case 8: response = services.GetAllDataSetsAsXML();
                        break;

                    ////service 9
                    case 9: response = services.GetAllDataSets();
                        break;

                    ////service 10
                    case 10: response = services.CreateDocumentByDataSetQueryAsJSON(GetCustomQueryForCreateDoc());
                        break;

                    ////service 11
                    case 11: response = services.CreateDocumentByDataSetQueryAsXML(GetCustomQueryForCreateDoc());
                        break;

                    ////service 12
                    case 12: response = services.CreateDocumentByDataSetQuery(GetCustomQueryForCreateDoc());
                        break;

                    ////service 13
                    case 13: response = services.CreateDocumentByXMLDataAsJSON(GetCustomQueryForCreateDocWithData(), user.Data);
                        break;

                    ////service 14
                    case 14: response = services.CreateDocumentByXMLDataAsXML(GetCustomQueryForCreateDocWithData(), user.Data);
                        break;

                    ////service 15
                    case 15: response = services.CreateDocumentByXMLData(GetCustomQueryForCreateDocWithData(), user.Data);
                        break;

                    ////service 16
                    case 16:
                    {
                        // All three cases of service 6 call the same stream method, and so do the
                        // three cases of services 7 and 9 with their own methods.
                        response = services.RetrieveDocumentAsStream(user.RequestIDCreateDoc);
                    }
                        break;

                    ////service 17
                    case 17:
                    {
                       response = services.RetrieveDocumentAsStream(user.RequestIDCreateDoc);
                    }
                        break;

                    ////service 18
                    case 18:
                    {
                        response = services.RetrieveDocumentAsStream(user.RequestIDCreateDoc);
                    }
                        break;

                    ////service 19
                    case 19: response = services.RetrieveDocumentAsBase64String(user.RequestIDCreateDoc);
                        break;

                    ////service 20
                    case 20: response = services.RetrieveDocumentAsBase64String(user.RequestIDCreateDoc);
                        break;

                    ////service 21
                    case 21: response = services.RetrieveDocumentAsBase64String(user.RequestIDCreateDoc);
                        break;

                    ////service 22
                    case 22: response = services.IsDocumentFinished(user.RequestIDCreateDoc);
                        break;

                    ////service 23
                    case 23: response = services.IsDocumentFinished(user.RequestIDCreateDoc);
                        break;

                    ////service 24
                    case 24: response = services.IsDocumentFinished(user.RequestIDCreateDoc);
                        break;

                    ////service 25
                    case 25: response = services.GetPrintersAsJSON();
                        break;

                    ////service 26
                    case 26: response = services.GetPrintersAsXML();
                        break;

                    ////service 27
                    case 27: response = services.GetPrinters();
                        break;

                    ////service 28
                    case 28: response = services.GetLanguagesAsJSON();
                        break;

                    ////service 29
                    case 29: response = services.GetLanguagesAsXML();
                        break;
                   
                    ////service 30
                    case 30: response = services.GetLanguages();
                        break;

                    ////service 31
                    case 31: response = services.GetTemplateDynamicFieldsAsJSON(user.TemplateNameDynamicFields);
                        break;

                    ////service 32
                    case 32: response = services.GetTemplateDynamicFieldsAsXML(user.TemplateNameDynamicFields);
                        break;
                    
                    ////service 33
                    case 33: response = services.GetTemplateDynamicFields(user.TemplateNameDynamicFields);
                        break;

                    // An unmatched number is not treated as a failure: response holds this message
                    // and Action still returns 0.
                    default: response = "Something is wrong with the numbering (ServiceToRun was " + ServiceToRun + " and ServiceOutputType was " + ServiceOutputType + "), because the choose-service switch had to fall back on the default case";
                        break;
                }


                

                
                PrintResponse(response);
            }
            catch (Exception exception)
            {
                // Callers see only -1; the exception type, message and stack trace go only to the
                // debug output.
                Debug.WriteLine("\nSERVICE ENCOUNTERED AN ERROR!\n{0} ({1}).\n{2}", exception.GetType(), exception.Message, exception.StackTrace);
                return -1;
            }

            System.Diagnostics.Debug.WriteLine("\nEND SERVICE\n");

            return 0;
        }

        /// <summary>
        /// Writes the result to the debug output, except for service 6, whose stream is saved as
        /// the document file. The typed branches are reached only when ServiceOutputType is 3; with
        /// 1 or 2 the response is cast to text, which throws when the call returned another type.
        /// </summary>
        public void PrintResponse(Object response)
        {
            System.Diagnostics.Debug.WriteLine("\n\t*** RESPONSE ***\n");

            if (ServiceToRun == 6)
            {
                Debug.WriteLine("\tWriting the stream to file " + user.RetrieveDocumentSaveFilePath);
                // Both streams are disposed after the copy, and File.Create overwrites any
                // existing file at that path.
                using (System.IO.Stream stream = (System.IO.Stream)response)
                using (System.IO.Stream file = System.IO.File.Create(user.RetrieveDocumentSaveFilePath)) stream.CopyTo(file);
            }
            else if (ServiceOutputType == 1 || ServiceOutputType == 2)
            {
                Debug.WriteLine("\t" + (String)response);
            }
            else
            {
                // These cases follow ServiceToRun, not the combined number used in Action; each
                // casts response to the type it expects, and a mismatch throws and makes Action
                // return -1.
                switch (ServiceToRun)
                {
                    ////service 1
                    ////service 2
                    case 1:
                    case 2:
                        foreach (Template template in (List<Template>)response)
                        {
                            Debug.WriteLine("\tName:\t\t" + template.Name);
                            Debug.WriteLine("\tPath:\t\t" + template.Path);
                            Debug.WriteLine("\tDisplayName:\t" + template.DisplayName);
                            Debug.WriteLine("\tDescription:\t" + template.Description);
                            Debug.WriteLine("\tDataSetName:\t" + template.DataSetName);
                            Debug.WriteLine("\tDataSetPath:\t" + template.DataSetPath);
                            Debug.WriteLine("\tTemplateItemType:\t" + template.TemplateItemType.Name);
                            Debug.WriteLine("\tTemplateType:\t" + template.TemplateType.Name);
                            Debug.WriteLine("\tGlobal:\t" + template.IsGlobal);
                            Debug.WriteLine("\tActive:\t" + template.IsActive);
                            Debug.WriteLine("");
                        } 
                        break;

                    ////service 3
                    case 3:
                        foreach (DataSet dataset in (List<DataSet>)response)
                        {
                            Debug.WriteLine("\tDataSetName:\t\t" + dataset.Name);
                            Debug.WriteLine("\tFullDataSetName:\t" + dataset.Path);
                            Debug.WriteLine("");
                        }
                        break;

                    ////service 4
                    ////service 5
                    case 4:
                    case 5:
                        DocumentInfo info = (DocumentInfo)response;

                        Debug.WriteLine("\tRequestId:\t" + info.RequestId);
                        Debug.WriteLine("\tIsFinished:\t" + info.IsFinished);
                        Debug.WriteLine("\tFileExtension:\t" + info.FileExtension);
                        Debug.WriteLine("\tFileLocation:\t" + info.FileLocation);
                        Debug.WriteLine("");
                        break;

                    ////service 7
                    ////service 8
                    case 7:
                    case 8:
                        Debug.WriteLine("\t" + response);
                        break;

                    ////service 9
                    case 9:
                        foreach (String printer in (List<String>)response)
                        {
                            Debug.WriteLine("\tName:\t\t" + printer);
                        }
                        break;

                    ////service 10
                    case 10:
                        foreach (Language language in (List<Language>)response)
                        {
                            Debug.WriteLine("\tCode:\t\t" + language.Code);

                            Debug.WriteLine("\tDefault:\t" + language.Default);

                            Debug.WriteLine("\tDescription:\t\t" + language.Description);
                            Debug.WriteLine("");
                        }
                        break;

                    case 11:
                        foreach (DynamicField dynamicField in (List<DynamicField>)response)
                        {
                            Debug.WriteLine("\tName:\t\t" + dynamicField.Name);
                            Debug.WriteLine("\tPublicName:\t" + dynamicField.PublicName);
                            Debug.WriteLine("\tID:\t\t" + dynamicField.ID);
                            Debug.WriteLine("\tRequired:\t" + dynamicField.Required);
                            Debug.WriteLine("\tAllowMultiple:\t" + dynamicField.AllowMultiple);
                            Debug.WriteLine("\tType:\t" + dynamicField.Type);
                            Debug.WriteLine("\tMaximum:\t" + dynamicField.Maximum);
                            Debug.WriteLine("\tMinimum:\t" + dynamicField.Minimum);
                            Debug.WriteLine("\tPrecision:\t" + dynamicField.Precision);

                            foreach (String defaultValue in dynamicField.Defaults)
                            {
                                Debug.WriteLine("\tDefault:\t" + defaultValue);
                            }
                            foreach (String value in dynamicField.Values)
                            {
                                Debug.WriteLine("\tValues:\t" + value);
                            }
                            Debug.WriteLine("");
                        }
                        break;
                    default:
                        Debug.WriteLine("\tSomething is wrong with the numbering (ServiceToRun was " + ServiceToRun + "), because the printing switch switch had to fall back on the default case");
                        break;






                }
            }



            System.Diagnostics.Debug.WriteLine("\n\t****************\n");
        }


        /// <summary>
        /// Builds the parameters for creating a document from a stored data-set query, taking every
        /// value from the shared settings; cases 10 to 12 of Action use it.
        /// </summary>
        private static QueryParameter[] GetCustomQueryForCreateDoc()
        {
            return QueryParameter.GetQueryParameterArrayForCreateDocumentByDataSetQuery(
                        user.TemplateNameDbLink,
                        user.TemplateItemTypeDbLink,
                        user.QueryName,
                        user.QueryParameters,
                        user.Language,
                        user.Variant,
                        user.SaveLocation,
                        user.SaveName,
                        user.SaveNameSuffix,
                        user.SaveFormat,
                        user.MailTo,
                        user.MailSubject,
                        user.PrinterName,
                        user.PrintCopies);
        }

        /// <summary>
        /// Builds the parameters for creating a document from XML data, using the XML template name
        /// and item type set by the template selection methods; cases 13 to 15 of Action use it.
        /// </summary>
        private static QueryParameter[] GetCustomQueryForCreateDocWithData()
        {
            return QueryParameter.GetQueryParameterArrayForCreateDocumentByXMLData(
                        user.TemplateNameXsd,
                        user.TemplateItemTypeXsd,
                        user.Language,
                        user.Variant,
                        user.SaveLocation,
                        user.SaveName,
                        user.SaveNameSuffix,
                        user.SaveFormat,
                        user.MailTo,
                        user.MailSubject,
                        user.PrinterName,
                        user.PrintCopies);
        }

    }
}
