<%@ Page Title="Article types" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<IEnumerable<MVCLD.Models.ArticleType>>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Article types</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Article types</h2>
    <p><%: Html.ActionLink("Create article type", "CreateArticleType") %></p>
    <% using (Html.BeginForm()) { %><%: Html.AntiForgeryToken() %>
    <table>
    <% foreach (var item in Model) { %>
        <tr>
            <td><%: item.ArticleTypeName %></td>
            <td><%: item.Cost %></td>
            <td><%: Html.ActionLink("Edit", "EditArticleType", new { id = item.ArticleTypeID }) %> | <input type="submit" value="Delete" formaction="<%: Url.Action("DeleteArticleType", new { id = item.ArticleTypeID }) %>" /></td>
        </tr>
    <% } %>
    </table>
    <% } %>
</asp:Content>
