<%@ Page Title="Article" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<MVCLD.Models.Article>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Article</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Article</h2>
    <%: Html.DisplayForModel() %>
    <p><%: Html.ActionLink("Edit", "Edit", new { id = Model.ArticleID }) %> | <%: Html.ActionLink("Back to the queue", "Index") %></p>
</asp:Content>
