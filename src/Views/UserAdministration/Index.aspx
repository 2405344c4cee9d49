<%@ Page Title="Change password" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Change password</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Change password</h2>
    <% using (Html.BeginForm("ChangePassword", "Admin")) { %>
        <p><label for="OldPassword">Current password</label> <%: Html.Password("OldPassword") %></p>
        <p><label for="NewPassword">New password</label> <%: Html.Password("NewPassword") %></p>
        <p><input type="submit" value="Change password" /></p>
    <% } %>
</asp:Content>
