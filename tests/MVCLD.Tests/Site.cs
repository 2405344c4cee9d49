using System;
using System.IO;
using System.Web;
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
            string dir = Path.Combine(Path.GetTempPath(), "mvcld-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            // While a request is current, Mono reads settings as a web host of the site's folder.
            AppDomain.CurrentDomain.SetData(".appPath", Path.Combine(Root, "src") + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, "aspnetdb.sqlite")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(Path.Combine(Root, "src", "App_Data", "aspnetdb.sql"));
                command.ExecuteNonQuery();
            }
        }

        public static string Root
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..")); }
        }

        /// <summary>
        /// Runs a test that uses Membership in an application domain of its own: once System.Web
        /// has read its settings there, Mono reads no more settings from the test's config file.
        /// </summary>
        public static void InOwnDomain(CrossAppDomainDelegate test)
        {
            AppDomain domain = AppDomain.CreateDomain("membership", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs the call as the signed-in user. Mono reads its settings through the web host while
        /// a request is current, so the providers are set up first and the request is cleared after.
        /// </summary>
        public static T SignedIn<T>(string userName, Func<T> call)
        {
            var provider = System.Web.Security.Membership.Provider;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(userName), new[] { "admin" });
            try
            {
                return call();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        public static string NewUser()
        {
            string user = Unique("user").Replace(" ", "");
            System.Web.Security.Membership.CreateUser(user, "secret1", user + "@localhost");
            return user;
        }

        public static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static Category Category(MVCLDServiceModels db, string name, Category parent = null)
        {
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
            category.Articles.Add(article);
            db.Save();
            return article;
        }
    }
}
