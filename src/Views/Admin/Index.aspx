<%@ Page Title="Review queue" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<IEnumerable<MVCLD.Models.Article>>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Review queue</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Articles waiting for review</h2>
    <% using (Html.BeginForm()) { %><%: Html.AntiForgeryToken() %>
    <table>
        <tr><th>Title</th><th>Submitter</th><th>Submitted</th><th></th></tr>
    <% foreach (var item in Model) { %>
        <tr>
            <td><%: item.ArticleTitle %></td>
            <td><%: item.SubmitterName %></td>
            <td><%: item.SubmissionDate %></td>
            <td>
                <%: Html.ActionLink("Details", "Details", new { id = item.ArticleID }) %> |
                <%: Html.ActionLink("Edit", "Edit", new { id = item.ArticleID }) %> |
                <input type="submit" value="Delete" formaction="<%: Url.Action("Delete", new { id = item.ArticleID }) %>" />
            </td>
        </tr>
    <% } %>
    </table>
    <% } %>
</asp:Content>
