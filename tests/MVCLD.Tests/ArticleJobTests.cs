/*
 * Runs AdminController's article actions against the database. The constructor stores a fresh
 * category, an article type costing 5 and an article that is not live. Dispose removes them with
 * the article first, because it refers to the other two. Tests feed posted forms as url-encoded
 * strings, call actions directly, and check both the result and what a new repository reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using MVCLD.Controllers;
using MVCLD.Helpers;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class ArticleJobTests : IDisposable
    {
        readonly MVCLDServiceModels db = new MVCLDServiceModels();
        readonly Category category;
        readonly ArticleType type;
        readonly Article article;

        public ArticleJobTests()
        {
            category = Site.Category(db, Site.Unique("cat"));
            type = Site.Type(db, 5);
            article = Site.Article(db, Site.Unique("art"), false, category, type);
        }

        public void Dispose()
        {
            // A new repository means these deletes do not depend on anything the test's own
            // context has tracked.
            var db = new MVCLDServiceModels();
            // If a test already deleted the article, this simply returns false and the category
            // and type still go.
            db.DeleteSingleArticle(article.ArticleID);
            db.DeleteSingleCategory(category.CategoryID);
            db.DeleteSingleArticleType(type.ArticleTypeID);
        }

        string Form(string title, bool isLive)
        {
            // The content is escaped with Uri.EscapeDataString so its markup and line breaks
            // survive the form, while the title goes in as given.
            return "ArticleTitle=" + title + "&SubmitterName=Ann&IsLive=" + isLive + "&IsFeatured=false&ArticleSnippet=s&ArticleContent=" + Uri.EscapeDataString(article.ArticleContent)
                + "&CategoryID=" + category.CategoryID + "&ArticleTypeID=" + type.ArticleTypeID + "&Email=ann@example.com";
        }

        [Fact]
        public void DetailsShowsTheArticle()
        {
            Assert.Equal(article.ArticleTitle, ((Article)((ViewResult)new AdminController().Details(article.ArticleID)).Model).ArticleTitle);
        }

        [Fact]
        public void EditOffersThePickListsAndSavesTheChange()
        {
            // The GET form must offer the fixture's own category and type in its ViewData pick
            // lists.
            var form = (ViewResult)new AdminController().Edit(article.ArticleID);
            Assert.Contains(((List<Category>)form.ViewData["CategoryDropDown"]), c => c.CategoryID == category.CategoryID);
            Assert.Contains(((List<ArticleType>)form.ViewData["ArticleTypes"]), t => t.ArticleTypeID == type.ArticleTypeID);

            // The posted form sets IsLive to true and renames the article. Success redirects to
            // Index, and a fresh repository confirms both changes were stored.
            var saved = (RedirectToRouteResult)Site.Posting(new AdminController(), Form("Now live", true)).Edit(article.ArticleID, null);
            Assert.Equal("Index", saved.RouteValues["action"]);
            var stored = new MVCLDServiceModels().GetSingleArticle(article.ArticleID);
            Assert.True(stored.IsLive);
            Assert.Equal("Now live", stored.ArticleTitle);
        }

        [Fact]
        public void EditWithAnEmptyTitleShowsTheFormAgain()
        {
            var controller = Site.Posting(new AdminController(), Form("", false));
            Assert.IsType<ViewResult>(controller.Edit(article.ArticleID, null));
            // An empty title fails validation, so the view comes back with the error on
            // ArticleTitle and the stored title is unchanged.
            Assert.Contains("Article title is required", controller.ModelState["ArticleTitle"].Errors.Select(e => e.ErrorMessage));
            Assert.Equal(article.ArticleTitle, new MVCLDServiceModels().GetSingleArticle(article.ArticleID).ArticleTitle);
        }

        [Fact]
        public void DeleteRemovesTheArticleAndAMissingOneIsAnError()
        {
            // Deletes are posted with the anti-forgery token, never reached by a link.
            foreach (string action in new[] { "Delete", "CategoryDelete", "DeleteArticleType" })
                Assert.Equal(2, typeof(AdminController).GetMethod(action).GetCustomAttributes(false).Count(a => a is HttpPostAttribute || a is ValidateAntiForgeryTokenAttribute));
            // A random Guid matches no article, so Delete goes to Error. The fixture's ID goes to
            // Index, and afterwards the row is gone.
            Assert.Equal("Error", ((RedirectToRouteResult)new AdminController().Delete(Guid.NewGuid())).RouteValues["action"]);
            Assert.Equal("Index", ((RedirectToRouteResult)new AdminController().Delete(article.ArticleID)).RouteValues["action"]);
            Assert.Null(new MVCLDServiceModels().GetSingleArticle(article.ArticleID));
        }

        [Fact]
        public void LiveArticlesSearchFindsTheTitleAndAnEmptySearchReturnsToTheList()
        {
            var live = Site.Article(db, Site.Unique("live"), true, category, type);
            // Searching on part of the title, from its sixth character on, returns exactly the
            // live article.
            var found = (PaginatedList<Article>)((ViewResult)new AdminController().LiveArticles(null, live.ArticleTitle.Substring(5))).Model;
            Assert.Equal(new[] { live.ArticleID }, found.Select(a => a.ArticleID));
            // A blank or null search redirects back instead of listing.
            Assert.IsType<RedirectToRouteResult>(new AdminController().LiveArticles(null, " "));
            Assert.IsType<RedirectToRouteResult>(new AdminController().LiveArticles(null, null));
            var list = (PaginatedList<Article>)((ViewResult)new AdminController().LiveArticles(null)).Model;
            Assert.Contains(list, a => a.ArticleID == live.ArticleID);
            // The plain list holds live articles only, so the fixture's article is absent.
            Assert.DoesNotContain(list, a => a.ArticleID == article.ArticleID);
            db.DeleteSingleArticle(live.ArticleID);
        }

        [Fact]
        public void PagesKnowTheirNeighbours()
        {
            var items = Enumerable.Range(0, 45).AsQueryable();
            // 45 items at 20 a page make 3 pages. Page 0 has only a next page, and page 2 has only
            // a previous one and holds the last five items, 40 to 44.
            var first = new PaginatedList<int>(items, 0, 20);
            var last = new PaginatedList<int>(items, 2, 20);
            Assert.Equal(new[] { false, true, false, true }, new[] { first.HasPreviousPage, first.HasNextPage, last.HasNextPage, last.HasPreviousPage });
            Assert.Equal(new[] { 40, 41, 42, 43, 44 }, last);
        }

        [Fact]
        public void DoesArticleNameExistKnowsTheStoredTitles()
        {
            Assert.True(new ArticleModels().DoesArticleNameExist(article.ArticleTitle));
            Assert.False(new ArticleModels().DoesArticleNameExist(Site.Unique("none")));
        }
    }
}
