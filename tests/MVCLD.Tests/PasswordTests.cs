using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using MVCLD.Controllers;
using Xunit;

namespace MVCLD.Tests
{
    public class PasswordTests
    {
        class PostedContext : HttpContextBase
        {
            class PostedRequest : HttpRequestBase
            {
                public NameValueCollection Posted = new NameValueCollection();
                public override NameValueCollection Form { get { return Posted; } }
            }
            readonly PostedRequest request = new PostedRequest();
            public override HttpRequestBase Request { get { return request; } }
            public NameValueCollection Form { get { return request.Posted; } }
        }

        static ActionResult ChangePassword(string oldPassword, string newPassword, out string user)
        {
            // The controller reads its connection string before Membership reads its settings.
            var controller = new AdminController();
            user = Site.NewUser();
            var context = new PostedContext();
            context.Form["OldPassword"] = oldPassword;
            context.Form["NewPassword"] = newPassword;
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            string name = user;
            return Site.SignedIn(name, () => controller.ChangePassword(new FormCollection(context.Form)));
        }

        [Fact]
        public void ChangePasswordChangesItAndGoesToUserAdministration()
        {
            Site.InOwnDomain(() =>
            {
            string user;
            var result = (RedirectToRouteResult)ChangePassword("secret1", "secret2", out user);
            Assert.Equal("UserAdministration", result.RouteValues["controller"]);
            Assert.False(Membership.ValidateUser(user, "secret1"));
            Assert.True(Membership.ValidateUser(user, "secret2"));
            });
        }

        [Fact]
        public void AWrongOldPasswordGoesToErrorAndChangesNothing()
        {
            Site.InOwnDomain(() =>
            {
            string user;
            var result = (RedirectToRouteResult)ChangePassword("wrong1", "secret2", out user);
            Assert.Equal("Error", result.RouteValues["action"]);
            Assert.True(Membership.ValidateUser(user, "secret1"));
            });
        }
    }
}
