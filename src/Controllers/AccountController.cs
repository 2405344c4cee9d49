/*
 * Signs users in and out. LogOn asks the membership service to validate the posted name and
 * password, then has the forms service set a non-persistent cookie and redirects; LogOff clears
 * that cookie. Both services come in through the constructor, so a caller can pass its own.
 */
using System.Web.Mvc;
using MVCLD.Models;

namespace MVCLD.Controllers
{
    public class AccountController : ApplicationController
    {
        public IFormsAuthenticationService FormsService { get; private set; }
        public IMembershipService MembershipService { get; private set; }

        /// <summary>
        /// MVC's default controller factory calls this constructor, which wires in the real
        /// services.
        /// </summary>
        public AccountController()
            : this(new FormsAuthenticationService(), new AccountMembershipService())
        {
        }

        public AccountController(IFormsAuthenticationService formsService, IMembershipService membershipService)
        {
            FormsService = formsService;
            MembershipService = membershipService;
        }

        public ActionResult LogOn()
        {
            return View();
        }

        [HttpPost]
        public ActionResult LogOn(string userName, string password, string returnUrl)
        {
            if (MembershipService.ValidateUser(userName, password))
            {
                FormsService.SignIn(userName, false);
                if (!string.IsNullOrEmpty(returnUrl) && Url.IsLocalUrl(returnUrl)) return Redirect(returnUrl);
                return RedirectToAction("Index", "Admin");
            }
            ModelState.AddModelError("", "The user name or password provided is incorrect.");
            return View();
        }

        public ActionResult LogOff()
        {
            FormsService.SignOut();
            return RedirectToAction("Index", "Admin");
        }
    }
}
