/*
 * Reads and writes articles, categories and article types through one LINQ to SQL DataContext
 * built in the constructor. Queries return IQueryable, so callers can filter or page them further
 * before the database runs them. Inserts go through Save at once. Each delete looks the row up by
 * ID and hands it to Delete, which turns a missing row or a database refusal into false.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;

namespace MVCLD.Models
{
    /// <summary>
    /// The repository over Articles, Categories and ArticleTypes. Its LINQ to SQL data context
    /// connects through the provider that the "MVCLDConnectionString" entry of Web.config names.
    /// </summary>
    public class MVCLDServiceModels
    {
        private DataContext db;

        public MVCLDServiceModels()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["MVCLDConnectionString"];
            // The ADO.NET factory is whichever one is registered under the entry's providerName,
            // so the data context runs on that provider's connection.
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            db = new DataContext(connection);
        }

        /// <summary>
        /// Articles not yet live, newest first.
        /// </summary>
        public IQueryable<Article> GetLatestSubmittedUnconfirmedArticles()
        {
            return GetArticles(false);
        }

        public IQueryable<Article> GetArticles(bool isLive)
        {
            // Newest submissions come first, so with PaginatedList page 0 holds the latest
            // articles.
            return db.GetTable<Article>().Where(a => a.IsLive == isLive).OrderByDescending(a => a.SubmissionDate);
        }

        public Article GetSingleArticle(Guid id)
        {
            return db.GetTable<Article>().FirstOrDefault(a => a.ArticleID == id);
        }

        public Article GetSingleArticle(string title)
        {
            return db.GetTable<Article>().FirstOrDefault(a => a.ArticleTitle == title);
        }

        public bool DeleteSingleArticle(Guid id)
        {
            return Delete(GetSingleArticle(id));
        }

        public IQueryable<Category> GetAllCategories()
        {
            return db.GetTable<Category>().OrderBy(c => c.CategorySort);
        }

        public IQueryable<Category> GetAllMainCategories()
        {
            // Filtering after OrderBy keeps the CategorySort order.
            return GetAllCategories().Where(c => c.MainCategory);
        }

        public Category GetSingleCategory(Guid id)
        {
            return db.GetTable<Category>().FirstOrDefault(c => c.CategoryID == id);
        }

        public void InsertCategory(Category category)
        {
            db.GetTable<Category>().InsertOnSubmit(category);
            // Saving right away means the caller's category carries the database-generated keys as
            // soon as this returns.
            Save();
        }

        public bool DeleteSingleCategory(Guid id)
        {
            return Delete(GetSingleCategory(id));
        }

        public IQueryable<ArticleType> GetAllArticleTypes()
        {
            return db.GetTable<ArticleType>();
        }

        public ArticleType GetSingleArticleType(Guid id)
        {
            return db.GetTable<ArticleType>().FirstOrDefault(t => t.ArticleTypeID == id);
        }

        public void InsertArticleType(ArticleType articleType)
        {
            db.GetTable<ArticleType>().InsertOnSubmit(articleType);
            Save();
        }

        public bool DeleteSingleArticleType(Guid id)
        {
            return Delete(GetSingleArticleType(id));
        }

        public void Save()
        {
            // SubmitChanges sends every pending insert and delete tracked by this context,
            // together with changes made to entities it loaded earlier.
            db.SubmitChanges();
        }

        /// <summary>
        /// False when there is nothing to delete, or the database refuses (rows still refer to it).
        /// </summary>
        private bool Delete<T>(T entity) where T : class
        {
            // A lookup that found nothing arrives here as null, for example from
            // DeleteSingleArticle with an unknown ID.
            if (entity == null) return false;
            db.GetTable<T>().DeleteOnSubmit(entity);
            try
            {
                Save();
                return true;
            }
            catch (DbException)
            {
                // A DbException, such as a refused delete of a row that others still refer to,
                // becomes false. Other exceptions reach the caller.
                return false;
            }
        }
    }
}
