/*
 * Changes a member's password through AdminController.ChangePassword while signed in as that user,
 * then checks which password the membership provider accepts.
 */
using System.Web.Mvc;
using System.Web.Security;
using MVCLD.Controllers;
using Xunit;

namespace MVCLD.Tests
{
    public class PasswordTests
    {
        static RedirectToRouteResult ChangePassword(string user, string oldPassword, string newPassword)
        {
            // A null newPassword leaves the NewPassword field out of the form altogether.
            var controller = Site.Posting(new AdminController(), "OldPassword=" + oldPassword + (newPassword == null ? "" : "&NewPassword=" + newPassword));
            return (RedirectToRouteResult)Site.SignedIn(user, () => controller.ChangePassword(null));
        }

        [Fact]
        public void ChangePasswordChangesItAndGoesToUserAdministration()
        {
            string user = Site.NewUser();
            Assert.Equal("UserAdministration", ChangePassword(user, "secret1", "secret2").RouteValues["controller"]);
            Assert.False(Membership.ValidateUser(user, "secret1"));
            Assert.True(Membership.ValidateUser(user, "secret2"));
        }

        [Fact]
        public void AWrongOldPasswordOrNoNewOneGoesToErrorAndChangesNothing()
        {
            string user = Site.NewUser();
            // A wrong old password and a missing new one each go to Error, and secret1 still
            // validates afterwards.
            Assert.Equal("Error", ChangePassword(user, "wrong1", "secret2").RouteValues["action"]);
            Assert.Equal("Error", ChangePassword(user, "secret1", null).RouteValues["action"]);
            Assert.True(Membership.ValidateUser(user, "secret1"));
        }
    }
}
