/*
 * These are thin wrappers over ASP.NET forms authentication and the membership provider, behind
 * the interfaces that AccountController takes. FormsAuthenticationService sets or clears the
 * sign-in cookie. AccountMembershipService validates users, creates them and changes their
 * passwords in the provider's store.
 */
using System.Web.Security;

namespace MVCLD.Models
{
    /// <summary>
    /// Signs users in and out with the forms authentication cookie.
    /// </summary>
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    /// <summary>
    /// Works through the membership provider that Web.config names.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        public int MinPasswordLength
        {
            get { return Membership.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return Membership.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // The two nulls are the password question and answer, and true approves the user at
            // once. Failures come back as the status rather than as an exception.
            Membership.CreateUser(userName, password, email, null, null, true, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            // Passing true marks the user as online when read. An unknown name gives null, and so
            // false.
            MembershipUser currentUser = Membership.GetUser(userName, true);
            return currentUser != null && currentUser.ChangePassword(oldPassword, newPassword);
        }
    }
}
