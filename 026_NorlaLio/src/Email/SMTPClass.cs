/*
 * Configures an SmtpClient from a host, port, SSL flag and optional credentials, then sends
 * MailClass messages. Failures are recorded in LastError instead of being thrown, and Init must
 * run before Send.
 */
using System;
using System.Net.Mail;
using System.Net;

namespace NorlaLio.Email
{
    public class SMTPClass
    {
        public SmtpClient SMTP;
        public Exception LastError;

        public SMTPClass ()
        {
        }

        public void Init(string pstrHost, int pintPort, bool pbUseSSL, string pstrUser, string pstrPassword)
        {
            try
            {
                SMTP = new SmtpClient(pstrHost, pintPort);
                SMTP.EnableSsl = pbUseSSL;
                SMTP.Timeout = 60000;
                SMTP.DeliveryMethod = SmtpDeliveryMethod.Network;
                // Credentials are set only when a user name is given; otherwise the client sends
                // without them.
                if (!string.IsNullOrEmpty(pstrUser))
                {
                    SMTP.Credentials = new NetworkCredential(pstrUser, pstrPassword);
                }
            }
            catch (Exception e)
            {
                LastError = e;
            }
        }

        public bool Send ( MailClass pMail )
        {
            try
            {
                // If Init was skipped or failed, SMTP is null, and the resulting exception is
                // caught below so that Send returns false.
                SMTP.Send(pMail.GetMail());
                LastError = null;
            }
            catch(Exception e)
            {
                LastError = e;
                return false;
            }
            return true;
        }

    }
}
