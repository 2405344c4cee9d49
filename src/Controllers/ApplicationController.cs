using System.Web.Mvc;

namespace MVCLD.Controllers
{
    /// <summary>
    /// The base of the site's controllers.
    /// </summary>
    public class ApplicationController : Controller
    {
    }
}
