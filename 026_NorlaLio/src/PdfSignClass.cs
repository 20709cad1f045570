/*
 * Signs a PDF in place through static members of PDFSign, using a certificate file and password
 * and the reason and location set through write-only properties. Sign returns a status code: 0
 * success, 1 licence refused, 2 input file missing, 3 signing failed, 4 replacing the original
 * failed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace NorlaLio
{
    public class PdfSignClass
    {
        public PdfSignClass()
        { 
 
        }

        /// <summary>
        /// Each public property only sets its private value; Sign reads the private values.
        /// </summary>
        private string pLocation = "Belgium";
        public string cLocation
        {
            set { this.pLocation = value; }
        }

        private string pReason = "Ubl 2.0 integrity";
        public string cReason
        {
            set { this.pReason = value; }
        }

        public PDFSign oPdfSign;

        private string pPdfSignLicenceKey = "";
        public string cPdfSignLicenceKey
        {
            set { this.pPdfSignLicenceKey = value; }
        }

        private string pLogPath = "";
        public string cLogPath
        {
            set { this.pLogPath = value; }
        }

        public int Sign(string pcPdfFileName, string pcPfxFile,string pcPfxPassword)
        {
            string lcSignedDocumentPath = "";
            if (!this.IsAppLicenceOk())
            {
                return 1;
            }

            if (!System.IO.File.Exists(pcPdfFileName))
            {
                return 2;
            }


            try
            {
                    PDFSign.ResetPDFSignatureStructure();


                    PDFSign.SetSigningCertificate(pcPfxFile, pcPfxPassword);
                    PDFSign.SignAllPages = true;
                    PDFSign.DateFormat = "dd.MM.yy HH:mm:ss";
                    PDFSign.SigningReason = this.pReason;
                    PDFSign.SigningLocation = this.pLocation;
                    PDFSign.CertifyDocument = CertifyMethod.NoChangesAllowed;
                    PDFSign.SignatureHashAlgorithm = HashAlgorithm.Sha1;


                    // The signed copy goes next to the input with a case-insensitive match, e.g.
                    // report.pdf becomes report_sign.pdf.
                    lcSignedDocumentPath = Regex.Replace(pcPdfFileName, ".pdf", "_sign.pdf", RegexOptions.IgnoreCase);
                    PDFSign.SignPDFFile(pcPdfFileName, lcSignedDocumentPath);
            }
            catch (Exception ex)
            {
                // When a log path is set, the message, source and stack trace are appended to it.
                if (this.pLogPath != "")
                    System.IO.File.AppendAllText(this.pLogPath, "3 - " + ex.Message + "\n" + 
                                    ex.Source + "\n" + ex.StackTrace);
                return 3;
            }

            try
            {
                // The original is deleted only when the signed copy exists; the copy is then moved
                // onto the original name, and if it is missing Move throws and 4 is returned.
                if (System.IO.File.Exists(lcSignedDocumentPath))
                    System.IO.File.Delete(pcPdfFileName);
                System.IO.File.Move(lcSignedDocumentPath, pcPdfFileName);
            }
            catch (Exception ex)
            {
                // This step overwrites the log file with its message instead of appending.
                if (this.pLogPath != "")
                    System.IO.File.WriteAllText(this.pLogPath, "4 - " + ex.Message);
                return 4;
            }
                
            return 0;
        }


        /// <summary>
        /// Passes the stored licence key to PDFSign.ApplicationLicense and returns its answer.
        /// </summary>
        public bool IsAppLicenceOk()
        {
            if (PDFSign.ApplicationLicense(this.pPdfSignLicenceKey).Equals(true))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
