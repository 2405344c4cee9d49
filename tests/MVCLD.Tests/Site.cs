/*
 * Shared helpers for the tests. The static constructor runs once, before any member is first used.
 * It points DataDirectory at a new temporary folder, has System.Web read its settings from src,
 * and builds the SQLite membership database there from src/App_Data/aspnetdb.sql. The other
 * members fake a signed-in HttpContext or a posted form for a controller, and save categories,
 * types and articles under unique names.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Mono.Data.Sqlite;
using MVCLD.Models;

namespace MVCLD.Tests
{
    /// <summary>
    /// What the tests share: a membership store of their own, and rows they put in and take out.
    /// </summary>
    public static class Site
    {
        static Site()
        {
            // A new GUID for each run gives a fresh folder, so no database left from an earlier
            // run is reused.
            string dir = Path.Combine(Path.GetTempPath(), "mvcld-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            // A |DataDirectory| placeholder in a connection string resolves to this folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            // Once System.Web has read its settings, Mono reads all settings as the host of the
            // site's folder does, from src/Web.config.
            AppDomain.CurrentDomain.SetData(".appPath", Path.Combine(Root, "src") + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, "aspnetdb.sqlite")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // The whole schema script runs as a single command against the new database file.
                command.CommandText = File.ReadAllText(Path.Combine(Root, "src", "App_Data", "aspnetdb.sql"));
                command.ExecuteNonQuery();
            }
        }

        public static string Root
        {
            // Climbs five levels above the output folder; for example, a base directory of
            // /r/a/b/c/d/e/ gives /r, which must hold src.
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..")); }
        }

        /// <summary>
        /// Runs the call as the signed-in user.
        /// </summary>
        public static T SignedIn<T>(string userName, Func<T> call)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(userName), new[] { "admin" });
            try
            {
                return call();
            }
            finally
            {
                // Clearing the context afterwards keeps the fake signed-in user from reaching
                // later code.
                HttpContext.Current = null;
            }
        }

        public static string NewUser()
        {
            // Drops the space that Unique adds; the password set below is the one SignInTests logs
            // on with.
            string user = Unique("user").Replace(" ", "");
            System.Web.Security.Membership.CreateUser(user, "secret1", user + "@localhost");
            return user;
        }

        /// <summary>
        /// Only Request is overridden, and on its request only Form, so any other HttpContextBase
        /// member keeps the base behaviour of throwing NotImplementedException.
        /// </summary>
        class PostedContext : HttpContextBase
        {
            class PostedRequest : HttpRequestBase
            {
                public NameValueCollection Posted;
                public override NameValueCollection Form { get { return Posted; } }
            }
            readonly PostedRequest request = new PostedRequest();
            public PostedContext(NameValueCollection form) { request.Posted = form; }
            public override HttpRequestBase Request { get { return request; } }
        }

        /// <summary>
        /// Hands the controller a posted form, as the request and the model binder read it.
        /// </summary>
        public static T Posting<T>(T controller, string form) where T : Controller
        {
            // For example, "Name=a%20b&x=1" becomes Name "a b" and x "1".
            var posted = new FormCollection(HttpUtility.ParseQueryString(form));
            controller.ControllerContext = new ControllerContext(new PostedContext(posted), new RouteData(), controller);
            // The value provider feeds model binding from the same values that Request.Form
            // returns.
            controller.ValueProvider = posted.ToValueProvider();
            return controller;
        }

        public static string Unique(string name)
        {
            // Gives the name, a space, then the first 8 of the GUID's 32 hex digits.
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static Category Category(MVCLDServiceModels db, string name, Category parent = null)
        {
            // With no parent the row is a main category with a null parent ID; otherwise it points
            // at the parent's ID.
            var category = new Category { CategoryName = name, MainCategory = parent == null, ParentCategoryID = parent == null ? (Guid?)null : parent.CategoryID };
            db.InsertCategory(category);
            return category;
        }

        public static ArticleType Type(MVCLDServiceModels db, decimal cost)
        {
            var type = new ArticleType { ArticleTypeName = Unique("type"), Cost = cost };
            db.InsertArticleType(type);
            return type;
        }

        public static Article Article(MVCLDServiceModels db, string title, bool isLive, Category category, ArticleType type)
        {
            var article = new Article { ArticleTitle = title, SubmitterName = "Ann", IsLive = isLive, ArticleSnippet = "snippet", ArticleContent = "<p>body</p>", SubmitterIP = "127.0.0.1", Email = "ann@example.com", CategoryID = category.CategoryID, ArticleTypeID = type.ArticleTypeID };
            // The article is added through the category's Articles collection rather than an
            // insert call, and Save then stores it.
            category.Articles.Add(article);
            db.Save();
            return article;
        }
    }
}
