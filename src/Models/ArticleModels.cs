/*
 * Holds the Article entity that LINQ to SQL maps to dbo.Articles, and ArticleModels, which reads
 * articles through an MVCLDServiceModels instance and turns stored text into HTML. Article keeps
 * its foreign key columns and its ArticleType and Category references in step, and each setter
 * raises PropertyChanging before a real change and PropertyChanged after it. formatArticle
 * rewrites an article's content and resource text in place. PayPalFormCode builds a payment form
 * from the article's title and the price of its submission type. Validation and display rules live
 * on the nested Article_Validation class and reach Article through MetadataType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Text;

namespace MVCLD.Models
{
    public class ArticleModels
    {
        /// <summary>
        /// Each ArticleModels instance creates its own MVCLDServiceModels, and DoesArticleNameExist
        /// is the member here that reads from it.
        /// </summary>
        private MVCLDServiceModels db = new MVCLDServiceModels();

        /// <summary>
        /// Looks the title up and reports true only when a match comes back with a non-empty title.
        /// Any exception raised inside the try, such as reading ArticleTitle on a null result,
        /// yields false. An exception thrown by GetSingleArticle itself happens before the try, so
        /// it reaches the caller.
        /// </summary>
        public bool DoesArticleNameExist(string ArticleTitle)
        {
            Article existingArticle = db.GetSingleArticle(ArticleTitle);

            try
            {
                if (string.IsNullOrEmpty(existingArticle.ArticleTitle))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch(Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Rewrites ArticleContent and Resource on the object passed in and returns that same
        /// object, so both setters raise their change events. The content is HTML-encoded on every
        /// call, so a second call on the same article encodes it again: "&amp;" becomes "&amp;amp;"
        /// and then "&amp;amp;amp;".
        /// </summary>
        public Article formatArticle(Article article)
        {
            article.ArticleContent = ArticleBodyText(article.ArticleContent);
            article.Resource = ArticleResourceBox(article.Resource);
            return article;
        }

        /// <summary>
        /// Encodes the text for HTML first and adds the tags afterwards, so markup in the input
        /// shows as plain text while the added tags stay live. Blank lines (two CRLFs) become
        /// paragraph breaks, and single CRLFs become line breaks. For example, "a\r\n\r\nb\r\nc"
        /// gives "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;br /&gt;c&lt;/p&gt;", and an empty string gives
        /// "&lt;p&gt;&lt;/p&gt;".
        /// </summary>
        public string ArticleBodyText(string articletext)
        {
            articletext = "<p>" + System.Web.HttpUtility.HtmlEncode(articletext).Replace("\r\n\r\n", "</p><p>" ) + "</p>";
            // This step must come after the paragraph step. Run first, it would turn each blank
            // line into two <br /> tags and leave no paragraph breaks. Only CRLF pairs are
            // matched, so a lone \n is left as it is.
            articletext = articletext.Replace("\r\n", "<br />");

            return articletext;
        }

        /// <summary>
        /// Hands the resource text to the BBCode helper and returns its output unchanged. This
        /// method applies no HTML encoding of its own.
        /// </summary>
        public string ArticleResourceBox(string resource)
        {
            resource = MVCLD.Helpers.Helpers.CovertBBCode(resource);
            return resource;
        }

        /// <summary>
        /// Returns the HTML of a PayPal Buy Now form that uses the _xclick command, so the payment
        /// goes to the address in Settings.PayPalEmailAddress. Of the inserted values, only the
        /// title is attribute-encoded. The price comes from the submission type, and the currency
        /// code is written exactly as passed in, for example "USD".
        /// </summary>
        public string PayPalFormCode(Article art, ArticleType artType, string Currency)
        {
            StringBuilder formCode = new StringBuilder();

            formCode.Append("<form action=\"https://www.paypal.com/cgi-bin/webscr\" method=\"post\">");
            formCode.Append("<input type=\"hidden\" name=\"cmd\" value=\"_xclick\">");
            formCode.Append("<input type=\"hidden\" name=\"business\" value=\"" + MVCLD.Settings.Settings.PayPalEmailAddress + "\">");
            formCode.Append("<input type=\"hidden\" name=\"item_name\" value=\"Article Submission - " + System.Web.HttpUtility.HtmlAttributeEncode(art.ArticleTitle) + "\">");
            // The F format follows the current culture and its default number of decimals, so
            // under en-US a Cost of 5m gives "5.00" and 12.5m gives "12.50".
            formCode.Append("<input type=\"hidden\" name=\"amount\" value=\"" + string.Format("{0:F}", artType.Cost) + "\">");
            formCode.Append("<input type=\"hidden\" name=\"currency_code\" value=\"" + Currency + "\">");
            formCode.Append("<input type=\"hidden\" name=\"button_subtype\" value=\"services\">");
            formCode.Append("<input type=\"hidden\" name=\"bn\" value=\"PP-BuyNowBF:btn_buynowCC_LG.gif:NonHostedGuest\">");
            formCode.Append("<input type=\"image\" src=\"https://www.paypal.com/en_US/i/btn/btn_buynowCC_LG.gif\" border=\"0\" name=\"submit\" alt=\"PayPal - The safer, easier way to pay online!\">");
            formCode.Append("<img alt=\"\" border=\"0\" src=\"https://www.paypal.com/en_US/i/scr/pixel.gif\" width=\"1\" height=\"1\">");
            formCode.Append("</form>");
            
           
            return formCode.ToString();
        }

    }

    /// <summary>
    /// LINQ to SQL entity for one submitted article. Its key columns and its EntityRef references
    /// must agree. Setting a reference updates the matching key, but once a reference is loaded or
    /// assigned, that key can no longer be set directly.
    /// </summary>
    [MetadataType(typeof(Article.Article_Validation))]
    [Table(Name = "dbo.Articles")]
    public class Article : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// A single shared instance with an empty property name serves every PropertyChanging
        /// event, so no new args object is created for each change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _ArticleID;
        private int _UrlID;
        private string _ArticleTitle;
        private string _SubmitterName;
        private DateTime _SubmissionDate;
        private bool _IsLive;
        private bool _IsFeatured;
        private string _ArticleSnippet;
        private string _ArticleContent;
        private string _Resource;
        private Guid _CategoryID;
        private string _SubmitterIP;
        private string _Email;
        private Guid _ArticleTypeID;
        /// <summary>
        /// Lazy references to the parent rows. The ArticleType and Category setters keep them in
        /// step with _ArticleTypeID and _CategoryID.
        /// </summary>
        private EntityRef<ArticleType> _ArticleType;
        private EntityRef<Category> _Category;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts both references with no loaded or assigned value, so the key properties can be
        /// set freely until a reference is touched.
        /// </summary>
        public Article()
        {
            _ArticleType = default(EntityRef<ArticleType>);
            _Category = default(EntityRef<Category>);
        }

        /// <summary>
        /// Primary key that the database fills in on insert.
        /// </summary>
        [Column(Storage = "_ArticleID", DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true, IsDbGenerated = true)]
        public Guid ArticleID
        {
            get { return _ArticleID; }
            // Every setter follows one pattern: it does nothing when the value is unchanged, and
            // otherwise raises PropertyChanging, stores the value, then raises PropertyChanged
            // with the property name.
            set
            {
                if (_ArticleID != value)
                {
                    SendPropertyChanging();
                    _ArticleID = value;
                    SendPropertyChanged("ArticleID");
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

        [Column(Storage = "_ArticleTitle", DbType = "NVarChar(300) NOT NULL", CanBeNull = false)]
        public string ArticleTitle
        {
            get { return _ArticleTitle; }
            set
            {
                if (_ArticleTitle != value)
                {
                    SendPropertyChanging();
                    _ArticleTitle = value;
                    SendPropertyChanged("ArticleTitle");
                }
            }
        }

        [Column(Storage = "_SubmitterName", DbType = "NVarChar(300) NOT NULL", CanBeNull = false)]
        public string SubmitterName
        {
            get { return _SubmitterName; }
            set
            {
                if (_SubmitterName != value)
                {
                    SendPropertyChanging();
                    _SubmitterName = value;
                    SendPropertyChanged("SubmitterName");
                }
            }
        }

        /// <summary>
        /// Marked as generated by the database, so the stored value comes from the database rather
        /// than from what is assigned here.
        /// </summary>
        [Column(Storage = "_SubmissionDate", DbType = "DateTime NOT NULL", IsDbGenerated = true)]
        public DateTime SubmissionDate
        {
            get { return _SubmissionDate; }
            set
            {
                if (_SubmissionDate != value)
                {
                    SendPropertyChanging();
                    _SubmissionDate = value;
                    SendPropertyChanged("SubmissionDate");
                }
            }
        }

        [Column(Storage = "_IsLive", DbType = "Bit NOT NULL")]
        public bool IsLive
        {
            get { return _IsLive; }
            set
            {
                if (_IsLive != value)
                {
                    SendPropertyChanging();
                    _IsLive = value;
                    SendPropertyChanged("IsLive");
                }
            }
        }

        [Column(Storage = "_IsFeatured", DbType = "Bit NOT NULL")]
        public bool IsFeatured
        {
            get { return _IsFeatured; }
            set
            {
                if (_IsFeatured != value)
                {
                    SendPropertyChanging();
                    _IsFeatured = value;
                    SendPropertyChanged("IsFeatured");
                }
            }
        }

        [Column(Storage = "_ArticleSnippet", DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false)]
        public string ArticleSnippet
        {
            get { return _ArticleSnippet; }
            set
            {
                if (_ArticleSnippet != value)
                {
                    SendPropertyChanging();
                    _ArticleSnippet = value;
                    SendPropertyChanged("ArticleSnippet");
                }
            }
        }

        [Column(Storage = "_ArticleContent", DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false)]
        public string ArticleContent
        {
            get { return _ArticleContent; }
            set
            {
                if (_ArticleContent != value)
                {
                    SendPropertyChanging();
                    _ArticleContent = value;
                    SendPropertyChanged("ArticleContent");
                }
            }
        }

        /// <summary>
        /// The only text column on Article that accepts null, so an article may have no resource
        /// box.
        /// </summary>
        [Column(Storage = "_Resource", DbType = "NVarChar(MAX)")]
        public string Resource
        {
            get { return _Resource; }
            set
            {
                if (_Resource != value)
                {
                    SendPropertyChanging();
                    _Resource = value;
                    SendPropertyChanged("Resource");
                }
            }
        }

        [Column(Storage = "_CategoryID", DbType = "UniqueIdentifier NOT NULL")]
        public Guid CategoryID
        {
            get { return _CategoryID; }
            set
            {
                if (_CategoryID != value)
                {
                    // Once the Category reference is loaded or assigned, the key may change only
                    // through the Category property. This throw stops the key and the reference
                    // from disagreeing.
                    if (_Category.HasLoadedOrAssignedValue)
                    {
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    }
                    SendPropertyChanging();
                    _CategoryID = value;
                    SendPropertyChanged("CategoryID");
                }
            }
        }

        [Column(Storage = "_SubmitterIP", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string SubmitterIP
        {
            get { return _SubmitterIP; }
            set
            {
                if (_SubmitterIP != value)
                {
                    SendPropertyChanging();
                    _SubmitterIP = value;
                    SendPropertyChanged("SubmitterIP");
                }
            }
        }

        [Column(Storage = "_Email", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string Email
        {
            get { return _Email; }
            set
            {
                if (_Email != value)
                {
                    SendPropertyChanging();
                    _Email = value;
                    SendPropertyChanged("Email");
                }
            }
        }

        [Column(Storage = "_ArticleTypeID", DbType = "UniqueIdentifier NOT NULL")]
        public Guid ArticleTypeID
        {
            get { return _ArticleTypeID; }
            set
            {
                if (_ArticleTypeID != value)
                {
                    // Same guard as CategoryID: once the ArticleType reference holds a value,
                    // change the type through the ArticleType property.
                    if (_ArticleType.HasLoadedOrAssignedValue)
                    {
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    }
                    SendPropertyChanging();
                    _ArticleTypeID = value;
                    SendPropertyChanged("ArticleTypeID");
                }
            }
        }

        [System.Data.Linq.Mapping.Association(Name = "ArticleType_Article", Storage = "_ArticleType", ThisKey = "ArticleTypeID", OtherKey = "ArticleTypeID", IsForeignKey = true)]
        public ArticleType ArticleType
        {
            get { return _ArticleType.Entity; }
            set
            {
                // The check also passes when the reference was never loaded, so even assigning
                // null marks the reference as assigned.
                ArticleType previousValue = _ArticleType.Entity;
                if (previousValue != value || !_ArticleType.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // The reference is cleared before Remove for a reason. Remove runs the old
                        // type's detach callback, which sets this property to null again. Because
                        // the reference is already null, that nested call sees no change and
                        // returns instead of looping.
                        _ArticleType.Entity = null;
                        previousValue.Articles.Remove(this);
                    }
                    _ArticleType.Entity = value;
                    if (value != null)
                    {
                        // Add runs the new type's attach callback, which assigns this same type
                        // back. The reference already equals it, so that call does nothing.
                        value.Articles.Add(this);
                        // The key field is written directly rather than through ArticleTypeID,
                        // whose setter would throw now that the reference holds a value. Assigning
                        // null clears the key to Guid.Empty.
                        _ArticleTypeID = value.ArticleTypeID;
                    }
                    else
                    {
                        _ArticleTypeID = default(Guid);
                    }
                    SendPropertyChanged("ArticleType");
                }
            }
        }

        [System.Data.Linq.Mapping.Association(Name = "Category_Article", Storage = "_Category", ThisKey = "CategoryID", OtherKey = "CategoryID", IsForeignKey = true)]
        public Category Category
        {
            get { return _Category.Entity; }
            set
            {
                // Same steps as ArticleType: clear the reference, detach from the old category,
                // attach to the new one, then copy its CategoryID or Guid.Empty.
                Category previousValue = _Category.Entity;
                if (previousValue != value || !_Category.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        _Category.Entity = null;
                        previousValue.Articles.Remove(this);
                    }
                    _Category.Entity = value;
                    if (value != null)
                    {
                        value.Articles.Add(this);
                        _CategoryID = value.CategoryID;
                    }
                    else
                    {
                        _CategoryID = default(Guid);
                    }
                    SendPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// Listeners learn only that some property is about to change, because the shared args
        /// carry an empty name.
        /// </summary>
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
        /// MetadataType applies these attributes to the Article properties with the same names.
        /// StringLength(300) matches the NVarChar(300) columns, and ScaffoldColumn(false) hides the
        /// generated or server-set fields from scaffolded forms.
        /// </summary>
        private class Article_Validation
        {
            [ScaffoldColumn(false)]
            public Guid ArticleID { get; set; }

            [DisplayName("Article Title")]
            [Required(ErrorMessage = "Article title is required")]
            [StringLength(300)]
            public string ArticleTitle { get; set; }

            [Required(ErrorMessage = "Submitter name is required")]
            [DisplayName("Submitter Name")]
            [StringLength(300)]
            public string SubmitterName { get; set; }

            [ScaffoldColumn(false)]
            public DateTime SubmissionDate { get; set; }

            [DisplayName("Article Snippet")]
            [Required(ErrorMessage = "Article snippet required")]
            public string ArticleSnippet { get; set; }

            [Required(ErrorMessage = "Article content is required")]
            [DisplayName("Article")]
            public string ArticleContent { get; set; }

            [DisplayName("Article Resources")]
            public string Resource { get; set; }

            /// <summary>
            /// UIHint selects the editor template named CategoryDropDown for this field.
            /// </summary>
            [UIHint("CategoryDropDown")]
            [Required(ErrorMessage = "Please choose a category")]
            [DisplayName("Article Category")]
            public Guid CategoryID { get; set; }

            [ScaffoldColumn(false)]
            public String SubmitterIP { get; set; }


            [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "Valid Email Address is required.")]
            [Required(ErrorMessage = "Email is required")]
            [DisplayName("Email Address")]
            public string Email { get; set; }

            /// <summary>
            /// Renders with the LinkTypeDropDown editor template.
            /// </summary>
            [UIHint("LinkTypeDropDown")]
            [DisplayName("Article Submission Type")]
            [Required(ErrorMessage = "Please choose a article type")]
            public Guid ArticleTypeID{ get; set; }
        }
    }
}
