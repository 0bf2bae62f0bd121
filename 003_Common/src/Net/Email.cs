/*
 * Sends exception reports by email to a fixed support address. SendExceptionMail builds an HTML
 * body from the exception and environment details and hands it to SendSupportMail. SendSupportMail
 * composes a UTF-8 MailMessage, optionally attaches a file, and sends it over SMTP with the
 * configured host and the support agent's credentials. The static host, address and credential
 * fields are set once and shared by every call.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Common.Net
{
    public class Email
    {
        // The host can be named by the application's config: <appSettings><add key="SmtpServer" value="…"/>.
        static readonly string _smtpServer = ConfigurationManager.AppSettings["SmtpServer"] ?? "smtp.mail.example";
        static readonly string _supportMailAddress = "support@mail.example";

        static readonly string _supportAgentEmailAddress = "support-agent@mail.example";
        static readonly string _supportAgentPwd = "<SUPPORT_AGENT_PASSWORD>";

        /// <summary>
        /// Any failure while building or sending, including a null ex, is swallowed, so callers get
        /// no signal that the report was not delivered. userEmail appears only in the subject line.
        /// </summary>
        public static void SendExceptionMail(string userEmail, Exception ex)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The version is that of the assembly containing Email, not of the calling
                // application.
                sb.Append("<br />version: " + typeof(Email).Assembly.GetName().Version.ToString() + "<br />");
                sb.Append("<br /><br />Environment Info: <br />");
                sb.Append("OS: ");
                sb.Append(Consts.GetOSVersion() + "<br /><br />");
                sb.Append("ToString: <br />");
                sb.Append(ex.ToString() + "<br /><br />");
                sb.Append("Message: <br />");
                sb.Append(ex.Message);
                sb.Append("<br />StackTrace: <br />");
                sb.Append(ex.StackTrace);
                sb.Append("<br />");
                sb.Append(DateTime.Now);
                Email.SendSupportMail(_supportMailAddress, "Exception report: " + userEmail, sb.ToString(), null);
            }
            catch (Exception) //in case of not connect to the internet, or has no valid email-address
            {
            }
        }

        /// <summary>
        /// The sender is always the support agent address, and both addresses are trimmed before
        /// parsing. A malformed address makes MailAddress throw.
        /// </summary>
        static void SendSupportMail(string mailto, string subject, string body, string attachmentFilePathName)
        {
            MailMessage msg = null;
            Attachment a = null;

            msg = new MailMessage();

            msg.From = new MailAddress(_supportAgentEmailAddress.Trim());
            msg.To.Add(mailto.Trim());

            msg.Subject = subject;
            msg.SubjectEncoding = Encoding.UTF8;
            msg.Body = body;
            msg.IsBodyHtml = true;
            msg.BodyEncoding = Encoding.UTF8;

            // A null path sends no attachment; otherwise the file is read from disk and named by
            // its file name alone.
            if (null != attachmentFilePathName)
            {
                a = new Attachment(attachmentFilePathName);
                a.Name = System.IO.Path.GetFileName(attachmentFilePathName);
                a.NameEncoding = Encoding.UTF8;
                a.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                a.ContentDisposition.Inline = true;
                a.ContentDisposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;

                msg.Attachments.Add(a);
            }

            SmtpClient smtpC = new SmtpClient();
            smtpC.Host = _smtpServer;
            smtpC.Credentials = new NetworkCredential(_supportAgentEmailAddress, _supportAgentPwd);
            smtpC.Send(msg);
        }
    }
}
