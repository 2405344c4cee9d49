<%@ Page Title="Categories" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<MVCLD.Helpers.PaginatedList<MVCLD.Models.Category>>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Categories</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Categories</h2>
    <% using (Html.BeginForm()) { %>
        <p><%: Html.TextBox("searchstring") %> <input type="submit" value="Search" /></p>
    <% } %>
    <p><%: Html.ActionLink("Create category", "CreateCategory") %></p>
    <% using (Html.BeginForm()) { %><%: Html.AntiForgeryToken() %>
    <table>
    <% foreach (var item in Model) { %>
        <tr>
            <td><%: item.CategoryName %></td>
            <td><%: item.CategorySort %></td>
            <td><%: Html.ActionLink("Edit", "CategoryEdit", new { id = item.CategoryID }) %> | <input type="submit" value="Delete" formaction="<%: Url.Action("CategoryDelete", new { id = item.CategoryID }) %>" /></td>
        </tr>
    <% } %>
    </table>
    <% } %>
    <p>
        <% if (Model.HasPreviousPage) { %><%: Html.ActionLink("Previous", "Categories", new { p = Model.PageIndex - 1 }) %><% } %>
        <% if (Model.HasNextPage) { %><%: Html.ActionLink("Next", "Categories", new { p = Model.PageIndex + 1 }) %><% } %>
    </p>
</asp:Content>
