/*
 * Defines the ArticleType entity, which LINQ to SQL maps to dbo.ArticleTypes, and an
 * ArticleTypeModels class holding a service-model field. Each type has a name and a Cost, and it
 * owns an EntitySet of the Articles that point to it. Adding an article to that set, or removing
 * one, runs a callback that sets the article's ArticleType. Article's setter then updates its
 * ArticleTypeID, so both sides of the link agree.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MVCLD.Models
{
    public class ArticleTypeModels
    { 
        private MVCLDServiceModels db = new MVCLDServiceModels();
    }

    /// <summary>
    /// A submission type with its price. Validation and display attributes come from the nested
    /// ArticleType_Validation class through MetadataType.
    /// </summary>
    [MetadataType(typeof(ArticleType.ArticleType_Validation))]
    [Table(Name = "dbo.ArticleTypes")]
    public class ArticleType : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared empty-name args object serves every PropertyChanging event.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _ArticleTypeID;
        private string _ArticleTypeName;
        private decimal _Cost;
        /// <summary>
        /// The articles of this type. The set is built in the constructor, so its callbacks are in
        /// place before any article is added.
        /// </summary>
        private EntitySet<Article> _Articles;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public ArticleType()
        {
            // The two callbacks keep each article's own ArticleType reference in line with its
            // membership in this set.
            _Articles = new EntitySet<Article>(new Action<Article>(attach_Articles), new Action<Article>(detach_Articles));
        }

        /// <summary>
        /// Primary key that the database fills in on insert.
        /// </summary>
        [Column(Storage = "_ArticleTypeID", DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true, IsDbGenerated = true)]
        public Guid ArticleTypeID
        {
            get { return _ArticleTypeID; }
            set
            {
                if (_ArticleTypeID != value)
                {
                    SendPropertyChanging();
                    _ArticleTypeID = value;
                    SendPropertyChanged("ArticleTypeID");
                }
            }
        }

        [Column(Storage = "_ArticleTypeName", DbType = "NVarChar(300) NOT NULL", CanBeNull = false)]
        public string ArticleTypeName
        {
            get { return _ArticleTypeName; }
            set
            {
                if (_ArticleTypeName != value)
                {
                    SendPropertyChanging();
                    _ArticleTypeName = value;
                    SendPropertyChanged("ArticleTypeName");
                }
            }
        }

        /// <summary>
        /// Money column held as a decimal. PayPalFormCode prints it with the F format as the price
        /// of a submission.
        /// </summary>
        [Column(Storage = "_Cost", DbType = "Money NOT NULL")]
        public decimal Cost
        {
            get { return _Cost; }
            set
            {
                if (_Cost != value)
                {
                    SendPropertyChanging();
                    _Cost = value;
                    SendPropertyChanged("Cost");
                }
            }
        }

        [System.Data.Linq.Mapping.Association(Name = "ArticleType_Article", Storage = "_Articles", ThisKey = "ArticleTypeID", OtherKey = "ArticleTypeID")]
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
        /// Runs when an article joins Articles. Setting the article's ArticleType also copies this
        /// type's key into its ArticleTypeID.
        /// </summary>
        private void attach_Articles(Article entity)
        {
            SendPropertyChanging();
            entity.ArticleType = this;
        }

        /// <summary>
        /// Runs when an article leaves Articles. The article's type becomes null and its key
        /// becomes Guid.Empty.
        /// </summary>
        private void detach_Articles(Article entity)
        {
            SendPropertyChanging();
            entity.ArticleType = null;
        }

        /// <summary>
        /// MetadataType applies these attributes by name to ArticleType's properties.
        /// StringLength(300) matches the NVarChar(300) column.
        /// </summary>
        private class ArticleType_Validation
        {
            [ScaffoldColumn(false)]
            public Guid ArticleTypeID { get; set; }

            [Required(ErrorMessage = "Article type name is required")]
            [DisplayName("Article Type Name")]
            [StringLength(300)]
            public string ArticleTypeName { get; set; }

            [Required(ErrorMessage = "Cost is required")]
            [DisplayName("Cost")]
            public decimal Cost { get; set; }
        }
    }
}
