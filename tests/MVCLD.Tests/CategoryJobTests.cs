/*
 * Runs AdminController's category and article-type actions against the database. The constructor
 * builds a small tree: a main category with children first and second, and a grandchild under
 * first. Dispose deletes from the leaves up, so no parent goes before its children. Each test
 * checks the action's redirect or view and then what a fresh repository reads back.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using MVCLD.Controllers;
using MVCLD.Helpers;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class CategoryJobTests : IDisposable
    {
        readonly MVCLDServiceModels db = new MVCLDServiceModels();
        readonly Category main, first, second, grandchild;

        public CategoryJobTests()
        {
            main = Site.Category(db, Site.Unique("main"));
            first = Site.Category(db, "first", main);
            second = Site.Category(db, "second", main);
            grandchild = Site.Category(db, "grandchild", first);
        }

        public void Dispose()
        {
            foreach (var category in new[] { grandchild, second, first, main }) new MVCLDServiceModels().DeleteSingleCategory(category.CategoryID);
        }

        [Fact]
        public void PickListPutsChildrenAfterTheirParentWithADashALevel()
        {
            // GetSubCategories flattens the tree for a pick list. The main category appears in
            // brackets, each level below adds one dash, and children follow right after their
            // parent, as in -first, --grandchild, -second.
            var names = new CategoryModels().GetSubCategories(new MVCLDServiceModels().GetAllMainCategories().ToList()).Select(c => c.CategoryName).ToList();
            int at = names.IndexOf("[" + main.CategoryName + "]");
            // Only the three names right after the main one are checked, so other categories in
            // the database do not matter.
            Assert.Equal(new[] { "-first", "--grandchild", "-second" }, names.Skip(at + 1).Take(3));
        }

        [Fact]
        public void CategoryEditShowsAndKeepsTheStoredName()
        {
            Assert.Equal(main.CategoryName, ((Category)((ViewResult)new AdminController().CategoryEdit(main.CategoryID)).Model).CategoryName);
            var form = "CategoryName=" + main.CategoryName + "&CategorySort=7&MainCategory=true&ParentCategoryID=";
            // Posting the stored name back with CategorySort 7 and an empty parent redirects to
            // Categories, and the store then holds the same name with sort 7.
            Assert.Equal("Categories", ((RedirectToRouteResult)Site.Posting(new AdminController(), form).CategoryEdit(main.CategoryID, null)).RouteValues["action"]);
            var stored = new MVCLDServiceModels().GetSingleCategory(main.CategoryID);
            Assert.Equal(new object[] { main.CategoryName, 7 }, new object[] { stored.CategoryName, stored.CategorySort });
        }

        [Fact]
        public void CategoriesListsPagesAndSearches()
        {
            // The category list pages 15 at a time.
            Assert.Equal(15, ((PaginatedList<Category>)((ViewResult)new AdminController().Categories(null)).Model).PageSize);
            var found = (PaginatedList<Category>)((ViewResult)new AdminController().Categories(null, main.CategoryName.Substring(5))).Model;
            Assert.Equal(new[] { main.CategoryID }, found.Select(c => c.CategoryID));
            // An empty search redirects rather than listing.
            Assert.IsType<RedirectToRouteResult>(new AdminController().Categories(null, ""));
        }

        [Fact]
        public void CreateCategoryStoresIt()
        {
            var category = new Category { CategoryName = Site.Unique("created"), ParentCategoryID = main.CategoryID };
            // The category gets its key when it is inserted, so it can be read back by ID and then
            // removed through CategoryDelete.
            Assert.Equal("Categories", ((RedirectToRouteResult)new AdminController().CreateCategory(category)).RouteValues["action"]);
            Assert.Equal(main.CategoryID, new MVCLDServiceModels().GetSingleCategory(category.CategoryID).ParentCategoryID);
            Assert.Equal("Categories", ((RedirectToRouteResult)new AdminController().CategoryDelete(category.CategoryID)).RouteValues["action"]);
        }

        [Fact]
        public void DeleteIsRefusedForACategoryOrTypeInUseOrMissing()
        {
            var type = Site.Type(db, 1);
            var article = Site.Article(db, Site.Unique("art"), false, second, type);
            // While an article sits in second with this type, both deletes are refused and go to
            // Error, and so does an unknown ID. Once the article is gone, the type deletes and the
            // action goes to ArticleTypes.
            Assert.Equal("Error", ((RedirectToRouteResult)new AdminController().CategoryDelete(second.CategoryID)).RouteValues["action"]);
            Assert.Equal("Error", ((RedirectToRouteResult)new AdminController().DeleteArticleType(type.ArticleTypeID)).RouteValues["action"]);
            Assert.Equal("Error", ((RedirectToRouteResult)new AdminController().CategoryDelete(Guid.NewGuid())).RouteValues["action"]);
            db.DeleteSingleArticle(article.ArticleID);
            Assert.Equal("ArticleTypes", ((RedirectToRouteResult)new AdminController().DeleteArticleType(type.ArticleTypeID)).RouteValues["action"]);
        }

        [Fact]
        public void ArticleTypesAreCreatedEditedAndInvalidInputIsAnError()
        {
            var type = new ArticleType { ArticleTypeName = Site.Unique("type"), Cost = 3 };
            Assert.Equal("ArticleTypes", ((RedirectToRouteResult)new AdminController().CreateArticleType(type)).RouteValues["action"]);
            Assert.Contains(((System.Collections.Generic.List<ArticleType>)((ViewResult)new AdminController().ArticleTypes()).Model), t => t.ArticleTypeID == type.ArticleTypeID);
            // The posted Cost of 4.50 binds to the decimal 4.5. An empty name with a non-numeric
            // cost goes to Error.
            Site.Posting(new AdminController(), "ArticleTypeName=" + type.ArticleTypeName + "&Cost=4.50").EditArticleType(type.ArticleTypeID, null);
            Assert.Equal(4.5m, new MVCLDServiceModels().GetSingleArticleType(type.ArticleTypeID).Cost);
            Assert.Equal("Error", ((RedirectToRouteResult)Site.Posting(new AdminController(), "ArticleTypeName=&Cost=x").EditArticleType(type.ArticleTypeID, null)).RouteValues["action"]);
            var invalid = new AdminController();
            // An error added by hand makes ModelState invalid, so CreateArticleType goes to Error.
            invalid.ModelState.AddModelError("Cost", "not a number");
            Assert.Equal("Error", ((RedirectToRouteResult)invalid.CreateArticleType(new ArticleType())).RouteValues["action"]);
            db.DeleteSingleArticleType(type.ArticleTypeID);
        }
    }
}
