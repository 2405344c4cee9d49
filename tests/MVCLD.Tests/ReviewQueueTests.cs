/*
 * Saves two not-live articles more than a second apart and one live article. It then checks that
 * the admin index's model leaves out the live one and lists the newer before the older, and
 * finally deletes the rows it made.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using MVCLD.Controllers;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class ReviewQueueTests
    {
        [Fact]
        public void IndexListsTheArticlesNotYetLiveNewestFirst()
        {
            var db = new MVCLDServiceModels();
            var type = Site.Type(db, 0);
            var category = Site.Category(db, Site.Unique("cat"));
            var older = Site.Article(db, Site.Unique("older"), false, category, type);
            var live = Site.Article(db, Site.Unique("live"), true, category, type);
            // The pause keeps the two not-live saves more than a second apart, so their order can
            // be told apart.
            System.Threading.Thread.Sleep(1100);
            var newer = Site.Article(db, Site.Unique("newer"), false, category, type);

            var queue = ((IEnumerable<Article>)((ViewResult)new AdminController().Index()).Model).Select(a => a.ArticleID).ToList();

            Assert.DoesNotContain(live.ArticleID, queue);
            // If the older article were missing, its IndexOf would be -1 and this check would
            // fail.
            Assert.True(queue.IndexOf(newer.ArticleID) >= 0 && queue.IndexOf(newer.ArticleID) < queue.IndexOf(older.ArticleID));
            foreach (var article in new[] { older, live, newer }) db.DeleteSingleArticle(article.ArticleID);
            db.DeleteSingleCategory(category.CategoryID);
            db.DeleteSingleArticleType(type.ArticleTypeID);
        }
    }
}
