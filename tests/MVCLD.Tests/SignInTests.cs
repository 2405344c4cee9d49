/*
 * Signs in against the membership store that Site sets up. A wrong password must return the view
 * with a model error and no sign-in, while the password NewUser sets must redirect to the Admin
 * controller and record the user's name.
 */
using System.Web.Mvc;
using System.Web.Security;
using MVCLD.Controllers;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Stands in for forms sign-in: SignedIn stays null until SignIn is called, so the test can
        /// see whether a sign-in happened.
        /// </summary>
        class RecordingFormsService : IFormsAuthenticationService
        {
            public string SignedIn;
            public void SignIn(string userName, bool createPersistentCookie) { SignedIn = userName; }
            public void SignOut() { SignedIn = null; }
        }

        [Fact]
        public void LogOnChecksThePasswordThroughMembership()
        {
            string user = Site.NewUser();
            var forms = new RecordingFormsService();
            var controller = new AccountController(forms, new AccountMembershipService());

            Assert.IsType<ViewResult>(controller.LogOn(user, "wrong", null));
            Assert.False(controller.ModelState.IsValid);
            Assert.Null(forms.SignedIn);

            var signedIn = (RedirectToRouteResult)controller.LogOn(user, "secret1", null);
            Assert.Equal("Admin", signedIn.RouteValues["controller"]);
            Assert.Equal(user, forms.SignedIn);
        }
    }
}
