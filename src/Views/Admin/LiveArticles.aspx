<%@ Page Title="Live articles" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<MVCLD.Helpers.PaginatedList<MVCLD.Models.Article>>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Live articles</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Live articles</h2>
    <% using (Html.BeginForm()) { %>
        <p><%: Html.TextBox("searchstring") %> <input type="submit" value="Search" /></p>
    <% } %>
    <% using (Html.BeginForm()) { %><%: Html.AntiForgeryToken() %>
    <table>
    <% foreach (var item in Model) { %>
        <tr>
            <td><%: item.ArticleTitle %></td>
            <td><%: item.SubmitterName %></td>
            <td><%: item.SubmissionDate %></td>
            <td><%: Html.ActionLink("Edit", "Edit", new { id = item.ArticleID }) %> | <input type="submit" value="Delete" formaction="<%: Url.Action("Delete", new { id = item.ArticleID }) %>" /></td>
        </tr>
    <% } %>
    </table>
    <% } %>
    <p>
        <% if (Model.HasPreviousPage) { %><%: Html.ActionLink("Previous", "LiveArticles", new { p = Model.PageIndex - 1 }) %><% } %>
        <% if (Model.HasNextPage) { %><%: Html.ActionLink("Next", "LiveArticles", new { p = Model.PageIndex + 1 }) %><% } %>
    </p>
</asp:Content>
