/*
 * Wraps a System.Net.Mail SmtpClient behind ISmtpClient and passes each Send call straight to the
 * wrapped client.
 */
using System.Net.Mail;

namespace MVCLD.Models
{
    public class SmtpClientProxy : ISmtpClient
    {
        private readonly SmtpClient _smtpClient;

        public SmtpClientProxy(SmtpClient smtpClient)
        {
            _smtpClient = smtpClient;
        }

        public void Send(MailMessage mailMessage)
        {
            _smtpClient.Send(mailMessage);
        }
    }
}
