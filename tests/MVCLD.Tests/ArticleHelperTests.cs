/*
 * Checks the article text helpers. formatArticle turns content split by blank lines into
 * paragraphs and line breaks and encodes any typed markup. CovertBBCode maps the common tags.
 * PayPalFormCode fills the payment form fields. SmtpClientProxy passes a message on to its
 * SmtpClient.
 */
using System.IO;
using System.Net.Mail;
using MVCLD.Models;
using Xunit;

namespace MVCLD.Tests
{
    public class ArticleHelperTests
    {
        readonly ArticleModels models = new ArticleModels();

        public ArticleHelperTests()
        {
            // Site decides where settings are read from, before the first System.Web call.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Site).TypeHandle);
        }

        [Fact]
        public void FormatArticleMakesParagraphsAndShowsTypedMarkupAsText()
        {
            // The content "a <b>\r\n\r\nb\r\nc" splits at the blank line into two paragraphs, the
            // single break in the second becomes <br />, and the typed <b> is encoded. The
            // resource gets BBCode, so [b] turns bold while <i> stays as text.
            var article = models.formatArticle(new Article { ArticleContent = "a <b>\r\n\r\nb\r\nc", Resource = "[b]bold[/b] <i>" });
            Assert.Equal("<p>a &lt;b&gt;</p><p>b<br />c</p>", article.ArticleContent);
            Assert.Equal("<b>bold</b> &lt;i&gt;", article.Resource);
            Assert.Null(models.ArticleResourceBox(null));
        }

        [Fact]
        public void CovertBBCodeTurnsTheCommonTagsIntoHtml()
        {
            Assert.Equal("<b>b</b> <i>i</i> <u>u</u>", Helpers.Helpers.CovertBBCode("[b]b[/b] [I]i[/I] [u]u[/u]"));
            Assert.Equal("<a href=\"http://x.org\">http://x.org</a>", Helpers.Helpers.CovertBBCode("[url]http://x.org[/url]"));
            Assert.Equal("<a href=\"http://x.org\">site</a>", Helpers.Helpers.CovertBBCode("[url=http://x.org]site[/url]"));
            // An unclosed tag matches no pattern and is left as typed.
            Assert.Equal("[b]open", Helpers.Helpers.CovertBBCode("[b]open"));
        }

        [Fact]
        public void PayPalFormCarriesTheAddressTitleAndCost()
        {
            string form = models.PayPalFormCode(new Article { ArticleTitle = "A \"quoted\" title" }, new ArticleType { Cost = 5 }, "GBP");
            Assert.Contains("name=\"business\" value=\"payments@example.com\"", form);
            Assert.Contains("value=\"Article Submission - A &quot;quoted&quot; title\"", form);
            // The expected amount uses the current culture's F format, so it follows the test
            // machine's decimal separator.
            Assert.Contains("name=\"amount\" value=\"" + 5m.ToString("F") + "\"", form);
            Assert.Contains("name=\"currency_code\" value=\"GBP\"", form);
        }

        [Fact]
        public void SmtpClientProxyHandsTheMessageToTheClient()
        {
            string dir = Path.Combine(Path.GetTempPath(), Site.Unique("mail").Replace(" ", ""));
            Directory.CreateDirectory(dir);
            // Pickup-directory delivery writes the message as a file in dir instead of contacting
            // a server, and the test reads that file back.
            var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = dir };
            new SmtpClientProxy(client).Send(new MailMessage("a@example.com", "b@example.com", "Feedback", "Hello"));
            Assert.Contains("Subject: Feedback", File.ReadAllText(Directory.GetFiles(dir)[0]));
        }
    }
}
