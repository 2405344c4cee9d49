using System.Net.Mail;

namespace MVCLD.Models
{
    //used for feedback form sending email
    public interface ISmtpClient
    {
        /// <summary>
        /// The caller builds the whole message, including sender, recipients and body.
        /// </summary>
        void Send(MailMessage mailMessage);
    }
}
