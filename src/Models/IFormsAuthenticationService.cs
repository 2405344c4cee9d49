/*
 * Abstracts signing a user in, optionally with a persistent cookie, and signing out.
 */
using System.Web;
using System.Web.Security;


namespace MVCLD.Models
{
    //used for Forms Authentication
    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();

    }
}
