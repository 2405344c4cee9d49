<%@ Page Title="Edit article type" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<MVCLD.Models.ArticleType>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Edit article type</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Edit article type</h2>
    <% using (Html.BeginForm()) { %>
        <%: Html.ValidationSummary() %>
        <%: Html.EditorForModel() %>
        <p><input type="submit" value="Save" /></p>
    <% } %>
</asp:Content>
