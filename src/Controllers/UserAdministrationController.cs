/*
 * Shows the user administration page, only to signed-in members of the admin role.
 */
using System.Web.Mvc;

namespace MVCLD.Controllers
{
    [Authorize(Roles = "admin")]
    public class UserAdministrationController : ApplicationController
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
