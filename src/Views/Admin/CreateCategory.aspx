<%@ Page Title="Create category" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<MVCLD.Models.Category>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Create category</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Create category</h2>
    <% using (Html.BeginForm()) { %>
        <%: Html.ValidationSummary() %>
        <%: Html.EditorForModel() %>
        <p><input type="submit" value="Save" /></p>
    <% } %>
</asp:Content>
