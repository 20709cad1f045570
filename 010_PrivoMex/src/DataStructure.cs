/*
 * Defines the JSON shapes, exposed to COM, for documents, invoices, payments, dates, folders,
 * flags and file uploads exchanged with a web service, plus the code that uploads a file.
 * Files.PostFiles reads a local file into memory and wraps it in a FormUpload.FileParameter.
 * FormUpload turns that into a multipart body and posts it with the Globals token, timeout and
 * base URL, returning the raw HttpWebResponse. PostFiles then deserializes the response JSON into
 * its own data list. When the post fails, ErrorMessage pulls a readable message out of the
 * server's JSON error body, and the outcome travels back through a Result passed by reference. A
 * Files instance needs a non-null Globals before PostFiles can do anything.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using ObdaLin;
using PrivoMex;

namespace PrivoMex
{
    /// <summary>
    /// Wrapper that reads or writes a list of documents under the JSON key "data".
    /// </summary>
    [ComVisible(true)]
    [Guid("730FFD3A-B56A-40DC-A855-9685696CB17B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostDocumentData
    {

        [JsonProperty(PropertyName = "data")]
        public IList<PostDocument> data { get; set; }
    }

    /// <summary>
    /// Document fields for creation. Nullable value types let a field be left unset instead of
    /// forced to zero or false. notify and is_bulk are plain bool, so they always carry a value,
    /// which is false unless set.
    /// </summary>
    [ComVisible(true)]
    [Guid("0CA2195F-0FD2-4A19-A1C4-78F349564BF5")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostDocument
    {

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "from_accountant")]
        public bool? from_accountant { get; set; }

        [JsonProperty(PropertyName = "folder_id")]
        public int? folder_id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? status { get; set; }

        [JsonProperty(PropertyName = "unread")]
        public int? unread { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string notes { get; set; }

        [JsonProperty(PropertyName = "notify")]
        public bool notify { get; set; }

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }

        [JsonProperty(PropertyName = "keywords")]
        public List<string> keywords { get; set; }

        [JsonProperty(PropertyName = "pages")]
        public List<Page> pages { get; set; }

        [JsonProperty(PropertyName = "invoice")]
        public DocumentInvoice invoice { get; set; }

        [JsonProperty(PropertyName = "accounting")]
        public Accounting accounting { get; set; }

        [JsonProperty(PropertyName = "file_uuid")]
        public string file_uuid { get; set; }


        [JsonProperty(PropertyName = "is_bulk")]
        public bool is_bulk { get; set; }


        /// <summary>
        /// The getter returns a new array copied from pages on each call, or null when pages is
        /// null. The setter replaces pages with a new list built from the array, so later edits to
        /// either one do not reach the other.
        /// </summary>
        public Page[] pagesToArray
        {
            get
            {
                if (pages != null) return pages.ToArray(); else return null;
            }
            set { pages = value.ToList(); }
        }



    }

    /// <summary>
    /// Same fields as PostDocument plus the nullable "convert" flag. The two classes share no base
    /// type, so a field added to one does not appear in the other.
    /// </summary>
    [ComVisible(true)]
    [Guid("0CA2195F-0FD2-4A19-A1C4-78F349564BA8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostDocumentWithConvert
    {

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "from_accountant")]
        public bool? from_accountant { get; set; }

        [JsonProperty(PropertyName = "folder_id")]
        public int? folder_id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? status { get; set; }

        [JsonProperty(PropertyName = "unread")]
        public int? unread { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string notes { get; set; }

        [JsonProperty(PropertyName = "notify")]
        public bool notify { get; set; }

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }

        [JsonProperty(PropertyName = "keywords")]
        public List<string> keywords { get; set; }

        [JsonProperty(PropertyName = "pages")]
        public List<Page> pages { get; set; }

        [JsonProperty(PropertyName = "invoice")]
        public DocumentInvoice invoice { get; set; }

        [JsonProperty(PropertyName = "accounting")]
        public Accounting accounting { get; set; }

        [JsonProperty(PropertyName = "file_uuid")]
        public string file_uuid { get; set; }


        [JsonProperty(PropertyName = "is_bulk")]
        public bool is_bulk { get; set; }

        


        [JsonProperty(PropertyName = "convert")]
        public bool? convert { get; set; }

        /// <summary>
        /// Same copy-in, copy-out behaviour as PostDocument.pagesToArray.
        /// </summary>
        public Page[] pagesToArray
        {
            get
            {
                if (pages != null) return pages.ToArray(); else return null;
            }
            set { pages = value.ToList(); }
        }



    }
    /// <summary>
    /// Wraps a single Document under the JSON key "data".
    /// </summary>
    [ComVisible(true)]
    [Guid("8608168C-9A2C-4905-A81B-F6E767004EBE")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GetDocument
    {

        [JsonProperty(PropertyName = "data")]
        public Document data { get; set; }
    }

    [ComVisible(true)]
    [Guid("3BC4656B-3570-4DA8-8A9B-CE99503C6B94")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DashoardDocument
    {
        [JsonProperty(PropertyName = "xml")]
        public string xml { get; set; }
    }

    /// <summary>
    /// Document update fields. Unlike PostDocument, keywords is a string array and restore is a
    /// plain bool, so restore always carries true or false.
    /// </summary>
    [ComVisible(true)]
    [Guid("8B840B9F-84D1-4013-B9FA-E79924A45619")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PutDocument
    {

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? status { get; set; }

        [JsonProperty(PropertyName = "unread")]
        public int? unread { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string notes { get; set; }

        [JsonProperty(PropertyName = "notify")]
        public bool notify { get; set; }

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }

        [JsonProperty(PropertyName = "keywords")]
        public string[] keywords { get; set; }

        [JsonProperty(PropertyName = "folder_id")]
        public int? folder_id { get; set; }

        [JsonProperty(PropertyName = "pages")]
        public List<Page> pages { get; set; }

        [JsonProperty(PropertyName = "invoice")]
        public DocumentInvoice invoice { get; set; }

        [JsonProperty(PropertyName = "restore")]
        public bool restore { get; set; }


        [JsonProperty(PropertyName = "accounting")]
        public Accounting accounting { get; set; }

        /// <summary>
        /// Copies between the pages list and an array in both directions, returning null when pages
        /// is null.
        /// </summary>
        public Page[] pagesToArray
        {
            get
            {
                if (pages != null) return pages.ToArray(); else return null;
            }
            set { pages = value.ToList(); }
        }


    }

    /// <summary>
    /// No JsonProperty attributes appear here, so Newtonsoft uses the property names themselves as
    /// JSON keys.
    /// </summary>
    [ComVisible(true)]
    [Guid("BC26BC47-532B-4841-88F5-ADDD4540483D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Payment : IPayment
    {
        public string beneficiary { get; set; }

        public string iban { get; set; }

        public string bic { get; set; }

        public string reference { get; set; }

        public string reference_format { get; set; }

        public int? amount { get; set; }

        public string pay_on_date { get; set; }

        public int? bank_account { get; set; }

        public Payment()
        {
        }

        /// <summary>
        /// Internal, so only code in this assembly can build a Payment from a PaymentCOM. All
        /// filling of fields is left to Tools.CopyProperties.
        /// </summary>
        internal Payment(PaymentCOM payment)
        {
            Tools.CopyProperties(payment, this);
        }
    }

    /// <summary>
    /// Invoice part of a document. The *ToArray properties and the *ToString helpers give COM
    /// callers arrays and strings in place of generic lists and nullable numbers.
    /// </summary>
    [ComVisible(true)]
    [Guid("3f1b7f95-1a59-46ee-839c-1a36d7ac803f")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DocumentInvoice : IDocumentInvoice
    {

        [JsonProperty(PropertyName = "date")]
        public string date { get; set; }

        [JsonProperty(PropertyName = "due_date")]
        public string due_date { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        [JsonProperty(PropertyName = "vat_numbers")]
        public List<VatNumber> vat_numbers { get; set; }

       

        [JsonProperty(PropertyName = "bank_accounts")]
        public List<Bank_Account> bank_accounts { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public int? amount { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string currency { get; set; }

        [JsonProperty(PropertyName = "third_name")]
        public string third_name { get; set; }

        [JsonProperty(PropertyName = "reference")]
        public string reference { get; set; }

        [JsonProperty(PropertyName = "payment_reference")]
        public string payment_reference { get; set; }

        [JsonProperty(PropertyName = "payment_reference_format")]
        public int? payment_reference_format { get; set; }

        [JsonProperty(PropertyName = "payment_status")]
        public int? payment_status { get; set; }

        [JsonProperty(PropertyName = "payment_with")]
        public int? payment_with { get; set; }

        [JsonProperty(PropertyName = "fiscal_year")]
        public int? fiscal_year{ get; set; }

        [JsonProperty(PropertyName = "paid_amount")]
        public int? paid_amount { get; set; }

        [JsonProperty(PropertyName = "balance_amount")]
        public int? balance_amount { get; set; }


        public DocumentInvoice()
        {
        }

        /// <summary>
        /// Builds from an InvoiceCOM in two steps. Tools.CopyProperties runs first, then the two
        /// list fields are rebuilt from the COM collections so they hold this assembly's VatNumber
        /// and Bank_Account types. When a COM list is null, its list field is left as
        /// CopyProperties left it.
        /// </summary>
        internal DocumentInvoice(InvoiceCOM invoice)
        {
            Tools.CopyProperties(invoice, this);

            if (invoice.vat_numbers != null)
            {
                vat_numbers = new List<VatNumber>();
                // Each COM VAT entry becomes a new VatNumber carrying only its id. Two COM entries
                // give two VatNumbers, even if the ids repeat.
                foreach(VatNumberCOM vatnumber in invoice.vat_numbers)
                {
                    vat_numbers.Add(new VatNumber { id = vatnumber.id });
                }
            }
            if (invoice.bank_accounts != null)
            {
                bank_accounts = new List<Bank_Account>();
                // Each COM bank account is converted through the Bank_Account constructor that
                // takes a DocumentBankAccountCOM.
                foreach(DocumentBankAccountCOM bankaccount in invoice.bank_accounts)
                {
                    bank_accounts.Add(new Bank_Account(bankaccount));
                }

            }
        }

        /// <summary>
        /// Finalizer that drops the references to the two cached snapshot arrays.
        /// </summary>
        ~DocumentInvoice() {
            if (mlastVATnumber != null)
                mlastVATnumber = null;
            if (mlastBank_Account != null)
                mlastBank_Account = null;
        }
        

        /// <summary>
        /// Each get builds a fresh array from vat_numbers and stores it in mlastVATnumber before
        /// returning it. Writing into the returned array therefore does not change vat_numbers. The
        /// setter replaces the list with a copy of the given array.
        /// </summary>
        public VatNumber[] vat_numbersToArray
        {
            get
            {
                if (vat_numbers != null)
                {
                    if (mlastVATnumber != null)
                        mlastVATnumber = null;
                    mlastVATnumber = vat_numbers.ToArray();
                    return mlastVATnumber;
                }
                else return null;
            }
            set { vat_numbers = value.ToList(); }
        }

        /// <summary>
        /// Holds the array most recently returned by vat_numbersToArray. It is replaced on every
        /// get.
        /// </summary>
        VatNumber[] mlastVATnumber;



        public Bank_Account[] bank_accountsToArray
        {
            // Same snapshot pattern as vat_numbersToArray: a new array from bank_accounts, stored
            // in mlastBank_Account and returned, or null when the list is null.
            get { if (bank_accounts != null) { if (mlastBank_Account != null) mlastBank_Account = null; mlastBank_Account = bank_accounts.ToArray(); return mlastBank_Account; } else return null; }
            set { bank_accounts = value.ToList(); }
        }

        /// <summary>
        /// Holds the array most recently returned by bank_accountsToArray.
        /// </summary>
        Bank_Account[] mlastBank_Account;


        /// <summary>
        /// Returns null when amount is unset, otherwise the integer as text, so 1250 gives "1250".
        /// The HasValue check is done here directly, while the other helpers go through
        /// Tools.NullableToString.
        /// </summary>
        public string amountToString() {
            if (amount.HasValue)
                return amount.ToString();
            else return null;
        }

        /// <summary>
        /// Passes the nullable type to Tools.NullableToString. payment_statusToString and
        /// payment_withToString below follow the same pattern.
        /// </summary>
        public string typeToString()
        {
            return Tools.NullableToString(type);
        }

        public string payment_statusToString()
        {
            return Tools.NullableToString(payment_status);
        }

        public string payment_withToString()
        {
            return Tools.NullableToString(payment_with);
        }



    }

    [ComVisible(true)]
    [Guid("A195F96A-093E-4222-B232-9AA242B1B549")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VatNumber : IVatNumber
    {

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

    }
    /// <summary>
    /// Page id is a plain int, so a page built without an id serializes with 0.
    /// </summary>
    [ComVisible(true)]
    [Guid("59F88A3B-D2DA-42D6-A351-F4B13F97B761")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Page : IPage
    {

        [JsonProperty(PropertyName = "id")]
        public int id { get; set; }

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }
    }

    /// <summary>
    /// Date with its timezone details, parsed from a single tab-separated string.
    /// </summary>
    [ComVisible(true)]
    [Guid("6f91d581-5153-4e9f-8f57-da0d064f2f5f")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DocumentDate : IDocumentDate
    {
        //"2022-12-17 20:30:26.325690	2	Europe/London"

        public static DocumentDate ConvertFromString(string newDate)
        {
            // Splits on tabs into up to three fields: date, then timezone_type, then timezone.
            // Null or empty input returns null. Any other input returns an object with at least
            // date set.
            DocumentDate retVal = null;

            if (!string.IsNullOrEmpty(newDate))
            {
                retVal = new DocumentDate();
                // The first tab ends the date text. For "A\t2\tZone" this gives date "A",
                // timezone_type 2 and timezone "Zone".
                int ifind = newDate.IndexOf("\t");
                if (ifind != -1)
                {
                    // yyyy-mm-dd date
                    retVal.date = newDate.Substring(0, ifind);
                    // A trailing tab with nothing after it, as in "A\t", stops here with only date
                    // set.
                    if (ifind + 1 < newDate.Length)
                    {
                        newDate = newDate.Substring(ifind + 1);
                        ifind = newDate.IndexOf("\t");
                        // The timezone fields are read only when a second tab exists with at least
                        // one character after it. For "A\t2\t", ifind is 1 and the length is 2, so
                        // both timezone fields keep their defaults: 0 and null.
                        if (ifind != -1 && (ifind + 1 < newDate.Length))
                        {
                            try
                            {
                                // A non-numeric middle field throws FormatException. That is
                                // caught below, so timezone_type stays 0, timezone stays null, and
                                // date keeps its value.
                                retVal.timezone_type = Convert.ToInt32(newDate.Substring(0, ifind));
                                newDate = newDate.Substring(ifind + 1);
                                if (newDate.Length > 0)
                                    retVal.timezone = newDate;
                            }
                            catch (FormatException) { }
                        }
                    }
                }
                else
                {
                    // With no tab at all, the whole input is taken as the date.
                    retVal.date = newDate;
                }
            }
            return retVal;
        }

        [JsonProperty(PropertyName = "date")]
        public string date { get; set; }

        /// <summary>
        /// Plain int, so it reads 0 whenever ConvertFromString could not parse the middle field.
        /// </summary>
        [JsonProperty(PropertyName = "timezone_type")]
        public int timezone_type { get; set; }

        [JsonProperty(PropertyName = "timezone")]
        public string timezone { get; set; }

    }
    /// <summary>
    /// Accounting reference fields carried on a document, all kept as strings.
    /// </summary>
    [ComVisible(true)]
    [Guid("5AC0D0C5-8772-41AB-954A-3C6A6EA5C681")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Accounting : IAccounting
    {

        [JsonProperty(PropertyName = "third_code")]
        public string third_code { get; set; }

        [JsonProperty(PropertyName = "doc_nr")]
        public string doc_nr { get; set; }

        [JsonProperty(PropertyName = "journal")]
        public string journal { get; set; }

        [JsonProperty(PropertyName = "period")]
        public string period { get; set; }

    }
    /// <summary>
    /// Holds the list of messages under "file" in an error body. That key only matches after
    /// ConvertJSonErrorToString has rewritten keys such as "file.file_0" to "file".
    /// </summary>
    public class Errors
    {
        [JsonProperty(PropertyName = "file")]
        public IList<string> file { get; set; }
    }

    /// <summary>
    /// Shape of the server's JSON error body, plus a helper that reduces such a body to a single
    /// message.
    /// </summary>
    public class ErrorMessage
    {
        /// <summary>
        /// Try to understand the message and find a readable reason
        /// </summary>
        public static string ConvertJSonErrorToString(string strJson)
        {
            // The raw input is the fallback result, returned when no file error message can be
            // extracted.
            string retVal = strJson;
            JsonSerializer JsonPDF = new JsonSerializer();
            try
            {
                // Rewrites only the first "file.file_N" key into "file" so it binds to
                // Errors.file. For {"errors":{"file.file_0":["too big"]}}, the text is cut after
                // "file" and resumes at the key's closing quote, giving {"errors":{"file":["too
                // big"]}}.
                int iFileFound = strJson.IndexOf("file.file_");
                if (iFileFound != -1)
                {
                    // offset from next "file.file_0"
                    int iFind = strJson.IndexOf("\"", iFileFound);
                    if (iFind != -1)
                    {
                        // iFileFound + 4 keeps exactly the four characters of "file" before
                        // joining the text from the closing quote onward.
                        strJson = strJson.Substring(0, iFileFound + 4) + strJson.Substring(iFind);
                    }
                }
                // Deserializes the possibly rewritten text. Keys that do not match any property
                // are ignored, so unrelated bodies usually yield an object with no file list.
                ErrorMessage errMsg = (ErrorMessage)JsonPDF.Deserialize(new StringReader(strJson), typeof(ErrorMessage));
                if ((errMsg != null) && (errMsg.errors != null) && (errMsg.errors.file != null) && (errMsg.errors.file.Count > 0))
                {
                    // Only the first message in the file list is returned. Any others are dropped.
                    retVal = errMsg.errors.file.ElementAt(0);
                }
            }
            catch (Exception ex)
            {
                // If parsing fails, the result is the input as it stands at this point, which may
                // already have the "file" key rewritten. A null input also ends here and returns
                // null.
                retVal = strJson;
            }
            return retVal;
        }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "errors")]
        public Errors errors { get; set; }
    }

    /// <summary>
    /// Uploads a file and keeps the service's reply in data. It also serves as the JSON shape of
    /// that reply.
    /// </summary>
    [ComVisible(true)]
    [Guid("6ED2C16C-B31D-4877-8286-F3C83D8FCE9C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Files
    {
        /// <summary>
        /// Supplies the base URL, auth token, timeout and logging. When it is null, PostFiles
        /// returns a failed Result at once.
        /// </summary>
        private Globals globalparam = null;
        public Files(Globals _globalparam)
        {
            globalparam = _globalparam;
        }

        [JsonProperty(PropertyName = "data")]
        public IList<PostFiles> data { get; set; }

        /// <summary>
        /// Reads the whole file at filepath into memory and posts it as multipart form data to base
        /// URL + "/files". On success, data is replaced with the file entries from the response.
        /// The returned Result's IsSuccess and ErrorMessage report how the call went.
        /// </summary>
        public Result PostFiles(String filepath, string filename, string fileformat)
        {
            

            string fileContentType;
            Result respReturn = new Result();
            if (globalparam == null)
            {
                respReturn.IsSuccess = false;
                respReturn.ErrorMessage = "globalparam object not initialized in PostDashboard";
                return respReturn;
            }


            string _funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            globalparam.WriteLogTime(_funcName, LogTimeConst.Start);
            // Opens the file read-only and sizes the buffer from its length. A missing file throws
            // here, before the try block, so the exception reaches the caller instead of being
            // turned into a Result.
            FileStream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            byte[] dataFile = new byte[fileStream.Length];

            fileStream.Read(dataFile, 0, dataFile.Length);
            fileStream.Close();
            globalparam.WriteLogTime(_funcName, "File read");
            Dictionary<string, object> postParameters = new Dictionary<string, object>();
            postParameters.Add("filename", filename);
            postParameters.Add("fileformat", fileformat);
            // The comparison is case-insensitive because of ToUpper, so "pdf" and "Pdf" both
            // choose application/pdf. Any other format gets an empty content type.
            if (fileformat.ToUpper().Equals("PDF"))
            {
                fileContentType = "application/pdf";
            }
            else
            {
                fileContentType = "";
            }


            globalparam.WriteLogTime(_funcName, LogTimeConst.CallFileParameter);
            // The arguments map as Name = filename and FileName = the base name of filepath. The
            // multipart header shows FileName, so the name sent is taken from the path, not from
            // the filename argument.
            postParameters.Add("file", new FormUpload.FileParameter(dataFile, filename, Path.GetFileName(filepath), fileContentType));
            globalparam.WriteLogTime(_funcName, LogTimeConst.AfterFileParameter);

            // build url
            string sUrl = globalparam.sBaseUrl + "/files";
            // An empty user agent is passed through to FormUpload.
            string sUserAgent = "";
            globalparam.WriteLogTime(_funcName, LogTimeConst.CallMultiPartFormDataPost);
            // Uses the overload with xmlType false, so the file goes out as the "file[file_0]"
            // part. respReturn is filled in by reference.
            HttpWebResponse responsePost = FormUpload.MultipartFormDataPost(sUrl, sUserAgent, postParameters, globalparam, ref respReturn);
            globalparam.WriteLogTime(_funcName, LogTimeConst.AfterMultiPartFormDataPost);

            // On failure, PostForm has already set ErrorMessage and ErrorCode and returned a null
            // response, so the method must stop before touching responsePost.
            if (respReturn.IsSuccess == false)
            {
                globalparam.WriteLogTime(_funcName, LogTimeConst.EndError);
                return respReturn;
            }

            //  Let's view request
            try
            {
                // Reads the complete response body as text so it can be logged and then
                // deserialized.
                using (System.IO.StreamReader contentStream = new System.IO.StreamReader(responsePost.GetResponseStream()))
                {
                    string strResponseBook = contentStream.ReadToEnd();

                    globalparam.WriteLogTime(_funcName, LogTimeConst.ResponseRead, strResponseBook);

                    // A second Files object is built only to receive the parsed JSON. It has no
                    // Globals, and only its data list is used.
                    Files files = (Files)new JsonSerializer().Deserialize(new StringReader(strResponseBook), typeof(Files));

                    globalparam.WriteLogTime(_funcName, LogTimeConst.ResponseSerialized);

                    // Replaces this instance's data with the server's list, which may be null if
                    // the response has no "data" key.
                    data = files.data;
                }
                responsePost.Close();
                respReturn.IsSuccess = true;
                globalparam.WriteLogTime(_funcName, LogTimeConst.ResponseTreated);
            }
            catch (Exception e)
            {
                // Any error while reading or parsing the response marks the call failed and keeps
                // the exception text as the message.
                respReturn.IsSuccess = false;
                respReturn.ErrorMessage = e.Message;
                globalparam.WriteLogTime(_funcName, LogTimeConst.Exception, e.Message);
            }

            globalparam.WriteLogTime(_funcName, LogTimeConst.End);
            return respReturn;
        }

    }

    /// <summary>
    /// One uploaded file entry as returned by the files endpoint. upload_index is held as a string.
    /// </summary>
    [ComVisible(true)]
    [Guid("9790BBB6-C718-4DAB-9A4C-A846B9F015D8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostFiles
    {

        [JsonProperty(PropertyName = "file_uuid")]
        public string file_uuid { get; set; }

        [JsonProperty(PropertyName = "upload_index")]
        public string upload_index { get; set; }

    }
    /// <summary>
    /// Holds only a file uuid under the JSON key "uuid".
    /// </summary>
    [ComVisible(true)]
    [Guid("5E88D429-3EDB-4275-8F39-8E3F18DE4A83")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostFile : IPostFile
    {

        [JsonProperty(PropertyName = "uuid")]
        public string uuid { get; set; }
    }
    /// <summary>
    /// File details: id, uuid and the name the file was uploaded under, all as strings.
    /// </summary>
    [ComVisible(true)]
    [Guid("44BBF4A1-A311-4F31-8F4E-E7C4BC03B88B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GetFile
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "original_filename")]
        public string original_filename { get; set; }

        [JsonProperty(PropertyName = "uuid")]
        public string uuid { get; set; }
    }



    /// <summary>
    /// List of key/value flags with index-based access for COM callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("2E910D23-724C-4CA9-8BC2-FF16FA477609")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Flags : IFlags
    {
        [JsonProperty(PropertyName = "data")]
        public List<Flag> data { get; set; }

        /// <summary>
        /// Starts with an empty list so Count, Item and AddFlag work before any JSON is loaded.
        /// </summary>
        public Flags()
        {
            data = new List<Flag>();
            data.Clear();
        }

        /// <summary>
        /// An index at or past Count returns a new blank Flag instead of throwing. For example,
        /// Item(3) on two flags returns an empty Flag.
        /// </summary>
        public Flag Item(int Range)
        {
            Flag t = new Flag();
            if (Range < data.Count)
            {
                t = data[Range];
            }
            return t;
        }

        public int Count()
        {
            return data.Count;
        }

        /// <summary>
        /// Appends without any duplicate check on key.
        /// </summary>
        public void AddFlag(Flag ToAdd)
        {
            data.Add(ToAdd);
        }

        public void resetData()
        {
            data.Clear();
        }

    }

    [ComVisible(true)]
    [Guid("2327B827-C1CA-465E-91EA-C947299C4604")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Flag : IFlag
    {
        [JsonProperty(PropertyName = "key")]
        public string key { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string value { get; set; }

    }

    /// <summary>
    /// List of folders with index access, a lookup by group and name, and merging that skips
    /// duplicates.
    /// </summary>
    [ComVisible(true)]
    [Guid("535E5235-69A1-4B60-A7BD-7E9DEEA440CC")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Folders : IFolders
    {
        [JsonProperty(PropertyName = "data")]
        public List<Folder> data { get; set; }

        /// <summary>
        /// Starts empty so the lookups and adds work before deserialization fills data.
        /// </summary>
        public Folders()
        {
            data = new List<Folder>();
            data.Clear();
        }

        /// <summary>
        /// Out-of-range indexes at or past Count return a new blank Folder, matching Flags.Item.
        /// </summary>
        public Folder Item(int Range)
        {
            Folder t = new Folder();
            if (Range < data.Count)
            {
                t = data[Range];
            }
            return t;
        }

        public int Count()
        {
            return data.Count;
        }

        /// <summary>
        /// When replaceIfExist is true and a folder with the same group and name is already
        /// present, the new folder is not added and the existing entry stays as it is. When it is
        /// false, the folder is always appended.
        /// </summary>
        public void AddFolder(Folder ToAdd, bool replaceIfExist = false)
        {
            bool bToAdd = true;
            if (replaceIfExist)
            {
                if (findFolder(ToAdd.group, ToAdd.name) != null)
                    bToAdd = false;
            }
            if (bToAdd)
                data.Add(ToAdd);
        }

        /// <summary>
        /// Merges another Folders into this one, adding only folders whose group and name are not
        /// already present. Because each check sees folders added earlier in the same loop, two
        /// equal entries in the source end up added once.
        /// </summary>
        public void AddFolder(Folders folders)
        {
            for (int i = 0; i < folders.Count(); i++)
            {
                Folder t = folders.Item(i);
                if (findFolder(t.group, t.name) == null)
                    data.Add(t);
            }
        }


        public void resetData()
        {
            data.Clear();
        }
        /// <summary>
        /// Returns the first folder whose group and name both match, using case-sensitive string
        /// equality, so two null groups count as equal. Returns null when there is no match.
        /// </summary>
        public Folder findFolder(string group, string name)
        {

            if (data != null)
                return data.Find(x => x.group == group && x.name == name);
            else
                return null;
        }
    }

    /// <summary>
    /// Folder creation body. Its numeric fields are plain ints, so any field left unset is sent as
    /// 0.
    /// </summary>
    [ComVisible(true)]
    [Guid("BCC4762E-A870-45B0-8343-8FF35DA3ECD3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostFolder
    {

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int type { get; set; }

        [JsonProperty(PropertyName = "position")]
        public int position { get; set; }

        [JsonProperty(PropertyName = "parent_id")]
        public int parent_id { get; set; }

        [JsonProperty(PropertyName = "group")]
        public string group { get; set; }

    }

    /// <summary>
    /// Folder as returned by the service. Numeric fields are nullable so a missing value stays
    /// null.
    /// </summary>
    [ComVisible(true)]
    [Guid("DEFAC313-B532-4FC7-B316-E4FE4576823D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Folder : IFolder
    {

        [JsonProperty(PropertyName = "id")]
        public int? id { get; set; }

        [JsonProperty(PropertyName = "parent_id")]
        public int? parent_id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "position")]
        public int? position { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        [JsonProperty(PropertyName = "group")]
        public string group { get; set; }

        /// <summary>
        /// Turns the nullable id into a string through Tools.NullableToString.
        /// </summary>
        public string idToString()
        {
            return Tools.NullableToString(id);
        }
    }




    [ComVisible(true)]
    [Guid("B9AF3DBB-8532-4E18-9B49-C4DCAB04E225")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PutFolder
    {

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }

    [ComVisible(true)]
    [Guid("581AAE57-715F-4CAE-BF54-B8F11D9E88D7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FolderCreation
    {
        [JsonProperty(PropertyName = "data")]
        public Folder data { get; set; }
    }



    /// <summary>
    /// Builds multipart/form-data bodies and posts them with the token and timeout taken from
    /// Globals.
    /// </summary>
    [ComVisible(true)]
    [Guid("297BCF6F-A3F5-4280-89F4-793CC1EC585C")]
    public class FormUpload
    {
        /// <summary>
        /// File bytes plus the names used in the multipart part header.
        /// </summary>
        [ComVisible(true)]
        [Guid("6B41126C-B9CB-4073-A137-16F59ACEB46A")]
        [ClassInterface(ClassInterfaceType.None)]
        public class FileParameter
        {
            public byte[] File { get; set; }
            public string FileName { get; set; }
            public string ContentType { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// The shorter constructors chain to the four-argument one, leaving any name not passed
            /// as null.
            /// </summary>
            public FileParameter(byte[] file) : this(file, null, null) { }
            public FileParameter(byte[] file, string name,string filename) : this(file, name, filename, null) { }
            public FileParameter(byte[] file, string name, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                Name = name;
                ContentType = contenttype;
            }

        }

        /// <summary>
        /// UTF-8 is used for the header and footer text. The file bytes are written unchanged.
        /// </summary>
        private static readonly Encoding encoding = Encoding.UTF8;


        /// <summary>
        /// Convenience overload that posts with xmlType false, that is, as a file part.
        /// </summary>
        public static HttpWebResponse MultipartFormDataPost(string postUrl, string userAgent, Dictionary<string, object> postParameters, Globals globalParam, ref Result result)
        {
            string _funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            globalParam.WriteLogTime(_funcName, LogTimeConst.Start, "postUrl/userAgent/postParameters/globalParam/result");
            globalParam.WriteLogTime(_funcName, LogTimeConst.End, "call MultipartFormDataPost");
            return MultipartFormDataPost(postUrl, userAgent, postParameters, false, globalParam, ref result);
        }

        /// <summary>
        /// Builds the body with GetMultipartFormData, then sends it through PostForm. The response
        /// or null is returned, and result is filled in by reference.
        /// </summary>
        public static HttpWebResponse MultipartFormDataPost(string postUrl, string userAgent, Dictionary<string, object> postParameters, bool xmlType, Globals globalParam, ref Result result)
        {
            string _funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            globalParam.WriteLogTime(_funcName, LogTimeConst.Start, "postUrl/userAgent/postParameters/xmlType/globalParam/result");
            string formDataBoundary = String.Format("----------{0:N}", Guid.NewGuid());
            // Declares the boundary as "---BOUNDARY". Multipart delimiter lines are "--" plus the
            // boundary, which is why the body writes "-----BOUNDARY".
            string contentType = "multipart/form-data; boundary=" + "---BOUNDARY";

            globalParam.WriteLogTime(_funcName, "call GetMultipartFormData");
            byte[] formData = GetMultipartFormData(postParameters, formDataBoundary, xmlType);
            globalParam.WriteLogTime(_funcName, "GetMultipartFormData done");

            globalParam.WriteLogTime(_funcName, "End", "call PostForm");
            // Post to url
            return PostForm(postUrl, userAgent, contentType, formData, globalParam, ref result);
        }

        /// <summary>
        /// Sends formData as a POST and returns the response. Any failure sets result.IsSuccess to
        /// false with an ErrorCode and ErrorMessage, and returns null.
        /// </summary>
        private static HttpWebResponse PostForm(string postUrl, string userAgent, string contentType, byte[] formData, Globals globalParam, ref Result result)
        {

            string _funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            globalParam.WriteLogTime(_funcName, LogTimeConst.Start);
            // Disables the 100-Continue handshake process-wide, so the body is sent without first
            // waiting for a 100 status.
            ServicePointManager.Expect100Continue = false;
            globalParam.WriteLogTime(_funcName, LogTimeConst.CreateRequest, postUrl);
            // BUild the request
            HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;
           
            // WebRequest.Create returns a non-HTTP request for schemes other than http or https,
            // so the cast gives null. That case throws before the try block.
            if (request == null)
            {
                throw new NullReferenceException("request is not a http request");
            }
            request.Method = "POST";
            request.ContentType = contentType;
            // Content length and headers must be set before GetRequestStream. The stream then
            // expects exactly formData.Length bytes.
            request.ContentLength = formData.Length;

            // The header value is the token type, a space, then the access token taken from
            // Globals.
            request.Headers.Add("Authorization", globalParam.auth_token.token_type + " " + globalParam.auth_token.access_token);
            // HttpWebRequest.Timeout is in milliseconds, so iTimeOut is read as milliseconds.
            request.Timeout = globalParam.iTimeOut;
            // Let's try to send
            try
            {
                // post data
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(formData, 0, formData.Length);
                    requestStream.Close();
                }
                // Success is set before the response arrives. A failing status still makes
                // GetResponse throw, and the catch blocks then set it back to false.
                result.IsSuccess = true;
                globalParam.WriteLogTime(_funcName, LogTimeConst.SendRequest);
                // HttpWebRequest throws WebException for error status codes, so a returned
                // response means the server accepted the request.
                HttpWebResponse reponsePost = (HttpWebResponse)request.GetResponse();

                globalParam.WriteLogTime(_funcName, LogTimeConst.ResponseReceive);
                globalParam.WriteLogTime(_funcName, LogTimeConst.End);

                return reponsePost;
            }
            catch (WebException webexc)
            {

                result.IsSuccess = false;



                // When the server sent a body, its JSON is reduced to the first file error
                // message. Otherwise the transport error text is used.
                if (webexc.Response != null)
                    result.ErrorMessage = ErrorMessage.ConvertJSonErrorToString(new StreamReader(webexc.Response.GetResponseStream()).ReadToEnd());
                else
                    result.ErrorMessage = webexc.Message;


                // Messages containing "more than " are classified as TooManyPages. Every other web
                // error becomes ImpossibleToPostData.
                if (result.ErrorMessage.IndexOf("more than ") != -1)
                {
                    result.ErrorCode = Convert.ToInt32(ErrorType.TooManyPages);
                }
                else
                {
                    result.ErrorCode = Convert.ToInt32(ErrorType.ImpossibleToPostData);
                }

                globalParam.WriteLogTime(_funcName, LogTimeConst.WebException, result.ErrorMessage);
                globalParam.WriteLogTime(_funcName, LogTimeConst.EndError);
                return null;
            }
            catch (Exception exc)
            {
                // Errors other than WebException, such as failures opening the request stream, are
                // always reported as ImpossibleToPostData.
                result.IsSuccess = false;
                result.ErrorCode = Convert.ToInt32(ErrorType.ImpossibleToPostData);

                result.ErrorMessage = exc.Message;

                globalParam.WriteLogTime(_funcName, LogTimeConst.Exception, exc.Message);
                globalParam.WriteLogTime(_funcName, LogTimeConst.EndError);
                return null;
            }
        }

        /// <summary>
        /// Overload that builds the body as a file part, with xmlType false.
        /// </summary>
        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            return GetMultipartFormData(postParameters, boundary, false);
        }

        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary, bool xmlType)
        {
            // The body is assembled in a MemoryStream and copied into a byte array at the end.
            Stream formDataStream = new System.IO.MemoryStream();
            bool needsCLRF = false;


            foreach (var param in postParameters)
            {
                
                // Add a CRLF to allow multiple parameters to be added.
                // Skip it on the first parameter, add it to subsequent parameters.
                if (needsCLRF)
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                // Set after the first entry, so the CRLF separator goes before every entry except
                // the first.
                needsCLRF = true;

                // Only entries whose value is a FileParameter write a part header and bytes.
                if (param.Value is FileParameter)
                {
                    FileParameter fileToUpload = (FileParameter)param.Value;

                    // Add just the first part of this param, since we will write the file data directly to the Stream
                    string header;
                    // A file part is sent under the field name "file[file_0]" with a fixed PDF
                    // content type. In XML mode, it is sent under "xml" with text/xml. The
                    // header's filename is FileParameter.FileName.
                    if (!xmlType)
                        header = string.Format("-----BOUNDARY\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\";\r\nContent-Type: application/pdf\r\nContent-Transfer-Encoding: base64\r\n\r\n", "file[file_0]", fileToUpload.FileName);
                    else
                        header = string.Format("-----BOUNDARY\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\";\r\nContent-Type: text/xml\r\n\r\n", "xml", fileToUpload.FileName);

                    // The header is written first, then the raw file bytes directly after it, so
                    // the file is never turned into a string.
                    formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                    // Write the file data directly to the Stream, rather than serializing it to a string.
                    formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);


                }
            }

            // Closing delimiter line written after the last part.
            string footer = "\r\n-----BOUNDARY";

            formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

            // The stream must be rewound before reading it back. Without this, Read would start at
            // the end and copy no bytes into formData.
            formDataStream.Position = 0;
            byte[] formData = new byte[formDataStream.Length];
            formDataStream.Read(formData, 0, formData.Length);
            formDataStream.Close();

            return formData;
        }

    }



}
