/*
 * Checks MVCLDServiceModels directly. Inserting fills in the keys the database generates, and a
 * stored article reads back through a second repository. Each delete returns true for an existing
 * row and false for an unknown ID.
 */
using System;
using System.Linq;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class RepositoryTests
    {
        [Fact]
        public void InsertBringsBackTheGeneratedKeys()
        {
            var db = new MVCLDServiceModels();
            var type = Site.Type(db, 5);
            var category = Site.Category(db, Site.Unique("cat"));
            var article = Site.Article(db, Site.Unique("art"), false, category, type);

            Assert.NotEqual(Guid.Empty, type.ArticleTypeID);
            Assert.NotEqual(Guid.Empty, category.CategoryID);
            Assert.NotEqual(0, category.UrlID);
            Assert.NotEqual(Guid.Empty, article.ArticleID);
            Assert.NotEqual(0, article.UrlID);
            // Only the day is compared, since the time of day differs from run to run.
            Assert.Equal(DateTime.Today, article.SubmissionDate.Date);
            Assert.Equal(article.ArticleTitle, new MVCLDServiceModels().GetSingleArticle(article.ArticleID).ArticleTitle);

            // The article goes first because it refers to the category and type; deleting them
            // first would be refused.
            Assert.True(db.DeleteSingleArticle(article.ArticleID));
            Assert.True(db.DeleteSingleCategory(category.CategoryID));
            Assert.True(db.DeleteSingleArticleType(type.ArticleTypeID));
        }

        [Fact]
        public void DeleteOfAMissingIdReturnsFalse()
        {
            var db = new MVCLDServiceModels();
            Assert.False(db.DeleteSingleArticle(Guid.NewGuid()));
            Assert.False(db.DeleteSingleCategory(Guid.NewGuid()));
            Assert.False(db.DeleteSingleArticleType(Guid.NewGuid()));
        }
    }
}
