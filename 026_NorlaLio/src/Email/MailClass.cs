/*
 * Wraps one System.Net.Mail.MailMessage and fills it through setters: init sets sender,
 * recipients, subject and body in that order, the address setters split ';'-separated lists, and
 * AddAttachement adds files by path. GetMail hands the message to a sender such as SMTPClass.Send.
 * Dispose releases the attachments and the message, and the instance has no message afterwards.
 */
using System;
using System.Text;
using System.Net.Mail;

namespace NorlaLio.Email
{
    public class MailClass
    {
        public MailMessage Mail;

        public MailClass()
        {
            Mail = new MailMessage();
        }

        /// <summary>
        /// pbHtmlBody defaults to true, so a plain-text body must pass false explicitly.
        /// </summary>
        public void init(string pstrFrom, string pstrTo, string pstrSubject, string pstrbody, bool pbHtmlBody = true)
        {
            SetFrom(pstrFrom);
            SetTo(pstrTo);
            SetSubject(pstrSubject);
            SetBody(pstrbody, pbHtmlBody);
        }

    public void SetFrom(string pstrFrom)
        {
            Mail.From = new MailAddress(pstrFrom);
        }

        public void SetTo(string pstrMailAdress)
        {
            // Each ';'-separated part becomes its own MailAddress. An empty part, such as one
            // after a trailing ';', makes the MailAddress constructor throw, and addresses added
            // before it stay on the message.
            string[] splitSring = pstrMailAdress.Split(';');
            foreach (string str in splitSring)
            {
                Mail.To.Add(new MailAddress(str));
            }
        }

        public void SetCC(string pstrMailAdress)
        {
            string[] splitSring = pstrMailAdress.Split(';');
            foreach (string str in splitSring)
            {
                Mail.CC.Add(new MailAddress(str));
            }
        }

        public void SetCCi(string pstrMailAdress)
        {
            // Splits the same way as SetTo, but the addresses go to the blind-copy list.
            string[] splitSring = pstrMailAdress.Split(';');
            foreach (string str in splitSring)
            {
                Mail.Bcc.Add(new MailAddress(str));
            }
        }

        public void SetSubject(string pstrSubject)
        {
            Mail.SubjectEncoding = System.Text.Encoding.UTF8;
            Mail.Subject = pstrSubject;
        }

        public void SetBody(string pstrBody, bool pbHtmlBody)
        {
            Mail.IsBodyHtml = pbHtmlBody;
            Mail.BodyEncoding = System.Text.Encoding.UTF8;
            Mail.Body = pstrBody;
        }

        public void AddAttachement(string pstrFile)
        {
            Attachment attachmentToSend = new Attachment(pstrFile);
            Mail.Attachments.Add(attachmentToSend);
        }

        public MailMessage GetMail()
        {
            return Mail;
        }

        public void Dispose()
        {
            // Each attachment's content stream is closed before the attachment is disposed,
            // releasing the files opened by AddAttachement.
            foreach ( var attachment in Mail.Attachments)
            {
                attachment.ContentStream.Close();
                attachment.Dispose();
            }
            Mail.Attachments.Clear();
            Mail.Dispose();
            Mail = null;
        }
    }
}
