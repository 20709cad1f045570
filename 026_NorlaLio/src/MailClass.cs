/*
 * Sends email over SMTP for COM callers: SetSmtp builds the shared Smtp client, SetAttachment
 * collects file attachments into a list, and SetMessage builds Msg from its arguments and sends it
 * at once. Send sends the Msg kept from the last SetMessage again through the same client. SetSmtp
 * must therefore run before either send method, and Send also needs an earlier SetMessage. Both
 * send methods report failure as returned text instead of throwing.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace NorlaLio
{

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class MailClass
    {
        public SmtpClient Smtp;
        public MailMessage Msg;
        public void SetSmtp(string pstrHost, int piPort, bool pbUseSSL, string pstrUsername, string pstrPassword)
        {
            // When the username is null or empty, Credentials is set to null and no login is sent;
            // otherwise the password is paired with it as given.
            Smtp = new SmtpClient(pstrHost, piPort);
            Smtp.EnableSsl = pbUseSSL;
            if (!string.IsNullOrEmpty(pstrUsername))
            {
                Smtp.Credentials = new NetworkCredential(pstrUsername, pstrPassword);
            }
            else
            {
                Smtp.Credentials = null;
            }

        }
        /// <summary>
        /// Passing null starts a new list, and the list is returned so one list can be threaded
        /// through repeated calls, e.g. SetAttachment(SetAttachment(null, a), b) yields two
        /// attachments.
        /// </summary>
        public static List<Attachment> SetAttachment(List<Attachment> pAttachments, string pstrFile)
        {
            if (pAttachments == null)
            {
                pAttachments = new List<Attachment>();
            }
            pAttachments.Add(new Attachment(pstrFile));
            return pAttachments;
        }
        public string SetMessage(string pstrSubject, string pstrBody, string pstrMailTo, string pstrMailFrom, bool pbHTML, List<Attachment> pAttachments)
        {
            // An empty string means the message was sent; any exception, from a malformed address
            // to an SMTP failure, yields text starting "Error in SendMail function" plus the
            // exception details.
            string outputString = string.Empty;
            var encoding = Encoding.GetEncoding("iso-8859-1");
            try
            {
                Msg = new MailMessage();

                Msg.Body = pstrBody.ToString();
                Msg.BodyEncoding = encoding;
                Msg.IsBodyHtml = pbHTML;
                Msg.Body = pstrBody;
                Msg.Subject = pstrSubject;
                Msg.From = new MailAddress(pstrMailFrom);

                // Only one recipient: pstrMailTo is parsed as a single address.
                Msg.To.Add(new MailAddress(pstrMailTo));

                if (pAttachments != null)
                {
                    foreach (Attachment item in pAttachments)
                    {
                        Msg.Attachments.Add(item);
                    }

                }
                // Msg stays in the field after sending, which is what lets Send resend it.
                Smtp.Send(Msg);

            }
            catch (System.Exception ex)
            {

                outputString = "Error in SendMail function - Details : " + ex.ToString();
            }
            return outputString;
        }
        public string Send()
        {
            string outputString = string.Empty;
            try
            {
                Smtp.Send(Msg);
            }
            catch (System.Exception ex)
            {
                outputString = "Error in SendMail function - Details : " + ex.ToString();
            }
            return outputString;
        }
    }
}
