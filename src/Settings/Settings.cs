using System.Configuration;

namespace MVCLD.Settings
{
    /// <summary>
    /// Site settings from the appSettings of Web.config.
    /// </summary>
    public class Settings
    {
        public static string PayPalEmailAddress
        {
            get { return ConfigurationManager.AppSettings["PayPalEmailAddress"]; }
        }
    }
}
