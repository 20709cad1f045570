using System.Collections.Generic;
using XperiDoNucleusRestServicesAPI.inputObjects;
using XperiDoNucleusRestServicesAPI.outputObjects;
using XperiDoNucleusRestServicesAPI.services;

namespace NorlaLio
{
    /// <summary>
    /// Settings bag for the document-generation REST service, grouped by the call that consumes
    /// each value; UserWin holds the defaults.
    /// </summary>
    internal class InvensoParam
    {
        public void SetLogin(string pstrUser, string pstrPassword)
        {
            UserName = pstrUser;
            Password = pstrPassword;
        }

        //================= User ====================================

        ///"" = Not defined
        public string UserName { get; set; }

        /// <summary>
        /// "" = Not defined
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 80
        /// </summary>
        public int HttpPort { get; set; }
        /// <summary>
        /// 443
        /// </summary>
        public int HttpsPort { get; set; }
        public string ServerAlias { get; set; }
        public string ServerName { get; set; }
        public bool SecuredConnection { get; set; }

        /// <summary>
        /// null = Not defined
        /// </summary>
        public string AdditionalcertificatePath { get; set; }
        public bool IgnoreHostnameVerification { get; set; }

        /// <summary>
        /// true
        /// </summary>
        public bool UseHostAlias
        {
            get; set;
        }

        public string BaseUrl
        {
            get
            {
                int port = SecuredConnection ? HttpsPort : HttpPort;
                string server = UseHostAlias ? ServerAlias : ServerName;
                return string.Format("{0}://{1}:{2}/xbi/rest/xperido/", SecuredConnection ? "https" : "http", server, port);

            }
        }

        //================= ConvertDocItem ====================================

        /// <summary>
        /// "Pdf"; case sensitive, exists in enum TemplateMergeHTTPConvertExtToPDF
        /// </summary>
        public string ExtString { get; set; }

        /// <summary>
        /// GetCustomFilterObdalin(); will be set by default
        /// </summary>
        public Filter Filter { get; set; }

        //================= QueryDbLink ====================================

        /// <summary>
        /// exists in xperido database
        /// </summary>
        public bool includeThumbnails { get; set; }
        /// <summary>
        /// exists in xperido database
        /// </summary>
        public string TemplateNameDbLink { get; set; }
        public TemplateItemType TemplateItemTypeDbLink { get; set; }
        public string DataSetNameDbLink { get; set; }
        /// <summary>
        /// "" = [AllData]; exists in xperido database for TemplateNameDbLinkItem
        /// </summary>
        public string QueryName { get; set; }
        public string QueryParameters { get; set; }

        //================= EvaluateTemplateXML ====================================

        /// <summary>
        /// set this or see below : TemplateNameDynamicFields
        /// </summary>
        public string TemplateNameXsd { get; set; }
        /// <summary>
        /// exists in xperido database for TemplateNameXsd
        /// </summary>
        public TemplateItemType TemplateItemTypeXsd { get; set; }
        /// <summary>
        /// exists in xperido database for TemplateNameXsd
        /// </summary>
        public string DataSetNameXsd { get; set; }

        /// <summary>
        /// not null; will be set by default
        /// </summary>
        public string DataString { get; set; }

        /// <summary>
        /// will be set by default
        /// </summary>
        public CreateDocumentData Data
        {
            // A new CreateDocumentData is built on every read, so changes made to a returned
            // instance are not kept; set DataSetNameXsd and DataString instead.
            get
            {
                CreateDocumentData x = new CreateDocumentData(UserName);
                x.setInputData(DataSetNameXsd, DataString);
                return x;
            }
        }

        //================= EvaluateTemplateDynamicFields ====================================

        /// <summary>
        /// set this or see above : TemplateNameXsd
        /// </summary>
        public string TemplateNameDynamicFields { get; set; }
        /// <summary>
        /// exists in xperido database for TemplateNameDynamicFields
        /// </summary>
        public TemplateItemType TemplateItemTypeDynamicFields { get; set; }

        //================= RegisterDocument ====================================

        public string Language { get; set; }

        public string Variant { get; set; }

        //================= SaveDocument ====================================

        /// <summary>
        /// "c:/temp/documents"; can also be a SMB-URI : "smb://path/to/mount"
        /// </summary>
        public string SaveLocation { get; set; }

        public string SaveName { get; set; }

        /// <summary>
        /// FileNameSuffix.UUID; controls whether a suffix is appended to SaveName, and which one
        /// </summary>
        public FileNameSuffix SaveNameSuffix { get; set; }

        /// <summary>
        /// FileExtension.PDF
        /// </summary>
        public FileExtension SaveFormat { get; set; }

        //================= SistSystemEmail ====================================

        /// <summary>
        /// exists as an EMAIL REPORTSETTING
        /// </summary>
        public string MailTo { get; set; }

        /// <summary>
        /// exists as an EMAIL REPORTSETTING
        /// </summary>
        public string MailSubject { get; set; }

        //================= SendToPrinter ====================================

        public string PrinterName { get; set; }

        /// <summary>
        /// "1" = default
        /// </summary>
        public string PrintCopies { get; set; }

        //================= CreateDocument + XExists ====================================

        public string RequestIDCreateDoc { get; set; }

        //================= Retrieve Document ====================================

        //"c:/temp/documents/mydocument.pdf"
        public string RetrieveDocumentSaveFilePath { get; set; }

        //"c:/temp/documents/mydocument.jpg"
        public string PreviewSaveFilePath { get; set; }

        /// <summary>
        /// Builds OR(filtA, filtB), where filtA ORs the same Finance = "B2B" condition twice and
        /// filtB ANDs it three times. Both reduce to that one condition, so the result matches
        /// exactly Finance = "B2B".
        /// </summary>
        private static Filter GetCustomFilterObdalin()
        {
            Condition cnd = new Condition()
            {
                Field = "Finance",
                ConditionOperator = ConditionOperator.EQUALS,
                Value = "B2B"
            };
            Filter filtA = new Filter
            {
                FilterOperator = FilterOperator.OR,
                ConditionList = new List<Condition>() { cnd, cnd }
            };
            Filter filtB = new Filter
            {
                FilterOperator = FilterOperator.AND,
                ConditionList = new List<Condition>() { cnd, cnd, cnd }
            };
            Filter f = new Filter
            {
                FilterOperator = FilterOperator.OR,
                FilterList = new List<Filter>() { filtA, filtB }
            };
            return f;
        }

        //================= FACTORY ====================================

        public static InvensoParam UserWin = new InvensoParam()
        {
            UserName = "",
            Password = "", //mypassword
            HttpPort = 80,
            HttpsPort = 443,
            ServerAlias = "virgo.xperido.com",
            ServerName = "virgo.xperido.com",
            SecuredConnection = true,
            UseHostAlias = true,
            AdditionalcertificatePath = null,
            IgnoreHostnameVerification = false,

            // Editable :
            ExtString = "Pdf",
            Filter = GetCustomFilterObdalin(),
            DataSetNameDbLink = "",
            QueryName = Constants.QueryNameAllData,
            QueryParameters = "",
            TemplateNameXsd = "",
            TemplateItemTypeXsd = TemplateItemType.TEMPLATE_ITEM_V4,
            TemplateNameDbLink = "",
            TemplateItemTypeDbLink = TemplateItemType.TEMPLATE_ITEM_V4,
            TemplateItemTypeDynamicFields = TemplateItemType.TEMPLATE_ITEM_V4,
            Language = "nl_BE",
            Variant = "",
            SaveLocation = "C:/temp/xdbase", // "smb://path/to/mount" can also be it.
            SaveName = "MyFirstDocument",
            SaveNameSuffix = FileNameSuffix.UUID,
            SaveFormat = FileExtension.PDF,
            MailTo = "",
            MailSubject = "Your document, sir",
            PrinterName = "",
            PrintCopies = "1"
        };

    }
}
