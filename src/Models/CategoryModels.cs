/*
 * Defines the Category entity, which LINQ to SQL maps to dbo.Categories, and CategoryModels, which
 * flattens the category tree for display. Categories form a tree through the nullable
 * ParentCategoryID column, not through a mapped association. GetSubCategories follows that key by
 * querying MVCLDServiceModels for the children of each category. Like the other entities, Category
 * raises change events from its setters. It also owns an EntitySet of its Articles whose attach
 * and detach callbacks set each article's Category and CategoryID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace MVCLD.Models
{
    public class CategoryModels
    {

        private MVCLDServiceModels db = new MVCLDServiceModels();

        /// <summary>
        /// Walks each given category and its descendants depth first, so every child comes right
        /// after its parent. The names are changed on the Category objects themselves, not on
        /// copies. A main category is wrapped in brackets. Each item returned from a recursive call
        /// gets one more dash, so there is one dash for each level of depth. For example,
        /// children A and B of a parent come out as "-A" and "-B". An empty input list gives an
        /// empty result.
        /// </summary>
        public List<Category> GetSubCategories(List<Category> Cats)
        {
            string hyphen = "-";
            List<Category> returnList = new List<Category>();
            IQueryable<Category> subcats;
            foreach (Category cat in Cats)
            {
                // A main category that is itself a child gets its dashes outside the brackets, as
                // in "-[X]".
                if (cat.MainCategory)
                {
                    cat.CategoryName = "[" + cat.CategoryName + "]";
                }

                returnList.Add(cat);
                // Every visited category issues its own query over the full category list. Count()
                // and ToList() below each enumerate that query.
                subcats = db.GetAllCategories().Where(c => c.ParentCategoryID == cat.CategoryID);
                if (subcats.Count() > 0)
                {
                    // The recursive call returns the child and all its descendants, each already
                    // dashed for the levels below, and one more dash is added here. Trace: a main
                    // category P with child C and grandchild G gives "[P]", "-C", "--G". A parent
                    // chain that loops back to an earlier category would recurse without end.
                    foreach (Category scat in GetSubCategories(subcats.ToList()))
                    {
                        scat.CategoryName = hyphen + scat.CategoryName;
                        returnList.Add(scat);
                    }
                }
            }
            return returnList;
        }
    }

    [MetadataType(typeof(Category.Category_Validation))]
    [Table(Name = "dbo.Categories")]
    public class Category : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _CategoryID;
        private string _CategoryName;
        private int _CategorySort;
        private bool _MainCategory;
        /// <summary>
        /// Null for a category with no parent. GetSubCategories finds children by comparing this
        /// value with the parent's CategoryID.
        /// </summary>
        private Guid? _ParentCategoryID;
        private int _UrlID;
        /// <summary>
        /// The articles in this category. The constructor wires its callbacks before any article is
        /// added.
        /// </summary>
        private EntitySet<Article> _Articles;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public Category()
        {
            _Articles = new EntitySet<Article>(new Action<Article>(attach_Articles), new Action<Article>(detach_Articles));
        }

        /// <summary>
        /// Primary key that the database fills in on insert.
        /// </summary>
        [Column(Storage = "_CategoryID", DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true, IsDbGenerated = true)]
        public Guid CategoryID
        {
            get { return _CategoryID; }
            set
            {
                if (_CategoryID != value)
                {
                    SendPropertyChanging();
                    _CategoryID = value;
                    SendPropertyChanged("CategoryID");
                }
            }
        }

        [Column(Storage = "_CategoryName", DbType = "NVarChar(300) NOT NULL", CanBeNull = false)]
        public string CategoryName
        {
            get { return _CategoryName; }
            set
            {
                if (_CategoryName != value)
                {
                    SendPropertyChanging();
                    _CategoryName = value;
                    SendPropertyChanged("CategoryName");
                }
            }
        }

        [Column(Storage = "_CategorySort", DbType = "Int NOT NULL")]
        public int CategorySort
        {
            get { return _CategorySort; }
            set
            {
                if (_CategorySort != value)
                {
                    SendPropertyChanging();
                    _CategorySort = value;
                    SendPropertyChanged("CategorySort");
                }
            }
        }

        [Column(Storage = "_MainCategory", DbType = "Bit NOT NULL")]
        public bool MainCategory
        {
            get { return _MainCategory; }
            set
            {
                if (_MainCategory != value)
                {
                    SendPropertyChanging();
                    _MainCategory = value;
                    SendPropertyChanged("MainCategory");
                }
            }
        }

        [Column(Storage = "_ParentCategoryID", DbType = "UniqueIdentifier")]
        public Guid? ParentCategoryID
        {
            get { return _ParentCategoryID; }
            set
            {
                if (_ParentCategoryID != value)
                {
                    SendPropertyChanging();
                    _ParentCategoryID = value;
                    SendPropertyChanged("ParentCategoryID");
                }
            }
        }

        /// <summary>
        /// Identity column. AutoSync.Always makes LINQ to SQL read the value back after each insert
        /// and update.
        /// </summary>
        [Column(Storage = "_UrlID", AutoSync = AutoSync.Always, DbType = "Int NOT NULL IDENTITY", IsDbGenerated = true)]
        public int UrlID
        {
            get { return _UrlID; }
            set
            {
                if (_UrlID != value)
                {
                    SendPropertyChanging();
                    _UrlID = value;
                    SendPropertyChanged("UrlID");
                }
            }
        }

        [System.Data.Linq.Mapping.Association(Name = "Category_Article", Storage = "_Articles", ThisKey = "CategoryID", OtherKey = "CategoryID")]
        public EntitySet<Article> Articles
        {
            get { return _Articles; }
            // Assign loads the given articles into the existing set, which keeps the callbacks
            // wired in the constructor.
            set { _Articles.Assign(value); }
        }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when an article joins Articles. Setting the article's Category also copies this
        /// CategoryID into the article.
        /// </summary>
        private void attach_Articles(Article entity)
        {
            SendPropertyChanging();
            entity.Category = this;
        }

        /// <summary>
        /// Runs when an article leaves Articles. The article's category becomes null and its
        /// CategoryID becomes Guid.Empty.
        /// </summary>
        private void detach_Articles(Article entity)
        {
            SendPropertyChanging();
            entity.Category = null;
        }

        private class Category_Validation
        {
            [ScaffoldColumn(false)]
            public Guid CategoryID { get; set; }

            [Required(ErrorMessage = "Category name is required")]
            [DisplayName("Cateogry Name")]
            [StringLength(300)]
            public string CategoryName { get; set; }

            [DisplayName("Sort Order")]
            public int CategorySort { get; set; }

            [DisplayName("Is A Main Category")]
            public bool MainCategory { get; set; }

            /// <summary>
            /// Uses the CategoryDropDown editor template, the same one Article uses to pick its
            /// category.
            /// </summary>
            [UIHint("CategoryDropDown")]
            [DisplayName("Parent Category")]
            public Guid ParentCategoryID { get; set; }

            [ScaffoldColumn(false)]
            public int UrlID { get; set; }
        }

    }
}
