/*
 * Sends an exception report with Email.SendExceptionMail and waits for the SMTP server to drop a
 * message file into the new folder under the SMTP_MAILDIR directory. The message must contain the
 * sender and recipient addresses. Its body, decoded from base64 as UTF-8, must contain the
 * exception text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Common.Net;
using Xunit;

namespace Tests.Common
{
    public class EmailTests
    {
        [Fact]
        public void ExceptionReportReachesTheSmtpServer()
        {
            // test.sh starts the server on 127.0.0.1, which the test's config names as SmtpServer.
            string maildir = Environment.GetEnvironmentVariable("SMTP_MAILDIR");
            Assert.False(string.IsNullOrEmpty(maildir));

            Email.SendExceptionMail("user@example.org", new InvalidOperationException("matrix exploded"));

            string message = null;
            // Polls up to 50 times, 100 ms apart, so delivery has about five seconds before the
            // test fails.
            for (int i = 0; i < 50 && message == null; i++)
            {
                string folder = Path.Combine(maildir, "new");
                message = Directory.Exists(folder) ? Directory.GetFiles(folder).Select(File.ReadAllText).FirstOrDefault() : null;
                Thread.Sleep(100);
            }
            Assert.NotNull(message);
            Assert.Contains("support@mail.example", message);
            Assert.Contains("user@example.org", message);
            // Expects a blank line between the headers and the body; everything after it, trimmed,
            // is taken as base64.
            string body = message.Substring(message.IndexOf("\n\n", StringComparison.Ordinal)).Trim();
            Assert.Contains("matrix exploded", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body)));
        }
    }
}
