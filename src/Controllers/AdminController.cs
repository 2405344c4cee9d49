/*
 * Serves the admin pages for reviewing, editing and deleting articles, managing categories and
 * article types, and changing the signed-in user's password. Every action reads and writes through
 * the one MVCLDServiceModels field. The edit posts load a record from it, copy the form fields
 * onto that record with UpdateModel, and then call Save on the same instance. List actions wrap a
 * query in PaginatedList. Failures go to the Error action, except for the article edit, which
 * shows its form again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MVCLD.Models;
using MVCLD.Helpers;
using System.Web.Security;

namespace MVCLD.Controllers
{
    /// <summary>
    /// Applies to every action in the class, so only users in the "admin" role reach any of them,
    /// the Error page included.
    /// </summary>
    [Authorize(Roles = "admin")]
    public class AdminController : ApplicationController
    {

        /// <summary>
        /// Created once per controller instance and shared by every action in a request, so records
        /// loaded here are the ones that Save later writes.
        /// </summary>
        private MVCLDServiceModels db = new MVCLDServiceModels();
        //
        // GET: /Admin/
        /*          START OF ARTICLE SECTION        */

        public ActionResult Index()
        {
            return View(db.GetLatestSubmittedUnconfirmedArticles().ToList());
        }

        public ActionResult Details(Guid id)
        {
            return View(db.GetSingleArticle(id));
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Delete(Guid id)
        {
            // DeleteSingleArticle reports success as a bool, and a false result sends the user to
            // the Error action instead of the list.
            if (db.DeleteSingleArticle(id)) return RedirectToAction("Index");
            else return RedirectToAction("Error");
        }

        /// <summary>
        /// Builds the category pick list from the main categories for the article and category
        /// forms.
        /// </summary>
        CategoryModels categoryModels = new CategoryModels();

        public ActionResult Edit(Guid id)
        {
            // ViewData does not outlive the request, so the GET action and the failed POST both
            // have to fill the drop-down and type lists before the view renders.
            ViewData["CategoryDropDown"] = categoryModels.GetSubCategories(db.GetAllMainCategories().ToList());
            ViewData["ArticleTypes"] = db.GetAllArticleTypes().ToList();
            return View(db.GetSingleArticle(id));
        }

        //
        // POST: /Admin/Edit/5
        // The stored article text is HTML, so the form posts markup back.
        [HttpPost, ValidateInput(false)]
        public ActionResult Edit(Guid id, FormCollection collection)
        {
            Article art = db.GetSingleArticle(id);

            try
            {
                // UpdateModel throws when binding or validation of the posted fields fails. The
                // catch then shows the form again with the partly updated article, and nothing is
                // saved.
                UpdateModel(art);
                db.Save();
                return RedirectToAction("Index");
            }   
            catch
            {
                ViewData["CategoryDropDown"] = categoryModels.GetSubCategories(db.GetAllMainCategories().ToList());
                ViewData["ArticleTypes"] = db.GetAllArticleTypes().ToList();
                return View(art);
            }
        }

        /*      END OF ARTICLE SECTION          */

        public ActionResult LiveArticles(int? p)
        {
            var articles = db.GetArticles(true);

            // A missing page number means the first page, index 0, with 20 articles per page; for
            // example, p = 2 shows the third block of 20.
            var paginatedArticles = new PaginatedList<Article>(articles, p ?? 0, 20);

            return View(paginatedArticles);
        }

        [HttpPost]
        public ActionResult LiveArticles(int? p, string searchstring)
        {
            // The search term goes through SQLInject before the empty check. If that leaves it
            // empty, the user is sent back to the unfiltered GET list.
            if (string.IsNullOrEmpty(searchstring.SQLInject())) return RedirectToAction("LiveArticles");

            // Keeps only the live articles whose title contains the processed term, and pages them
            // the same way as the GET action.
            var articles = db.GetArticles(true).Where(s => s.ArticleTitle.Contains(searchstring.SQLInject()));

            var paginatedArticles = new PaginatedList<Article>(articles, p ?? 0, 20);

            return View(paginatedArticles);
        }

        /*          START OF CATEGORY SECTION               */

        public ActionResult Categories(int? p)
        {
            var cats = db.GetAllCategories();

            // Categories are paged 15 at a time, counting pages from 0 as the article list does.
            var paginatedCats = new PaginatedList<Category>(cats, p ?? 0, 15);

            return View(paginatedCats);
        }

        [HttpPost]
        public ActionResult Categories(int? p, string searchstring)
        {
            if (string.IsNullOrEmpty(searchstring.SQLInject())) return RedirectToAction("Categories");

            var cats = db.GetAllCategories().Where(s => s.CategoryName.Contains(searchstring.SQLInject()));

            var paginatedCats = new PaginatedList<Category>(cats, p ?? 0, 15);

            return View(paginatedCats);
        }

        public ActionResult CreateCategory()
        {
            ViewData["CategoryDropDown"] = categoryModels.GetSubCategories(db.GetAllMainCategories().ToList());
            return View();
        }

        [HttpPost]
        public ActionResult CreateCategory(Category cat)
        {
            // An invalid category shows the form again with a rebuilt drop-down. The posted values
            // come back from ModelState, since no model is passed to the view.
            if (ModelState.IsValid)
            {
                db.InsertCategory(cat);

                return RedirectToAction("Categories", "Admin");
            }
            ViewData["CategoryDropDown"] = categoryModels.GetSubCategories(db.GetAllMainCategories().ToList());
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult CategoryDelete(Guid ID)
        {
            if (db.DeleteSingleCategory(ID)) return RedirectToAction("Categories", "Admin");
            else return RedirectToAction("Error", "Admin");
        }

        public ActionResult CategoryEdit(Guid ID)
        {
            // The pick list relabels the categories it is given, so they must not be the ones shown
            // in the form.
            ViewData["CategoryDropDown"] = categoryModels.GetSubCategories(new MVCLDServiceModels().GetAllMainCategories().ToList());
            return View(db.GetSingleCategory(ID));
        }

        [HttpPost]
        public ActionResult CategoryEdit(Guid ID, FormCollection collection)
        {
            Category cat = db.GetSingleCategory(ID);
            
            try
            {
                UpdateModel(cat);
                db.Save();
                return RedirectToAction("Categories");
            }   
            catch
            {
                // Unlike the article edit, a failed category update does not show the form again.
                // It goes straight to the Error page.
                return RedirectToAction("Error");
            }
        }

        /*          END OF CATERGORY SECTION           */

        /*          START OF ARTICLE TYPE SECTION       */

        public ActionResult ArticleTypes()
        {
            return View(db.GetAllArticleTypes().ToList());
        }

        public ActionResult EditArticleType(Guid id)
        {
            return View(db.GetSingleArticleType(id));
        }

        //
        // POST: /Admin/EditArticleType/5
        [HttpPost]
        public ActionResult EditArticleType(Guid id, FormCollection collection)
        {
            ArticleType art = db.GetSingleArticleType(id);

            try
            {
                UpdateModel(art);
                db.Save();
                return RedirectToAction("ArticleTypes");
            }   
            catch
            {
                return RedirectToAction("Error");
            }
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteArticleType(Guid id)
        {
            if (db.DeleteSingleArticleType(id)) return RedirectToAction("ArticleTypes");
            return RedirectToAction("Error");
        }

        public ActionResult CreateArticleType()
        {
            return View();
        }

        [HttpPost]
        public ActionResult CreateArticleType(ArticleType art)
        {
            if (ModelState.IsValid)
            {
                db.InsertArticleType(art);
                return RedirectToAction("ArticleTypes");
            }
            // An invalid new article type goes to the Error page instead of showing the form
            // again.
            return RedirectToAction("Error");
        }
        /*      END OF ARTICLE TYPE SECTION         */


        public ActionResult Error()
        {
            return View();
        }

        //Change password
        [HttpPost]
        public ActionResult ChangePassword(FormCollection form)
        {
            string oldPass = Request.Form["OldPassword"];
            string newPass = Request.Form["NewPassword"];

            // Gets the membership record of the user signed in for this request.
            MembershipUser currentUser = Membership.GetUser();
            try
            {
                // ChangePassword returns false when the old password does not match. Only a true
                // result goes to the user administration list; a false result or an exception
                // falls through to Error.
                if (currentUser.ChangePassword(oldPass, newPass)) return RedirectToAction("Index", "UserAdministration");
            }
            catch
            {
                // The provider throws where the new password breaks its rules or is missing.
            }
            return RedirectToAction("Error");
        }

    }
}
