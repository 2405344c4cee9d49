namespace MVCLD.Models
{
    /// <summary>
    /// Has only a data context for now, and no members use it.
    /// </summary>
    public class ArticleTypeModels
    { 
        private MVCLDServiceModels db = new MVCLDServiceModels();
    }
}
