<%@ Page Title="Log On" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Log On</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Log On</h2>
    <%: Html.ValidationSummary() %>
    <% using (Html.BeginForm("LogOn", "Account", new { returnUrl = Request.QueryString["ReturnUrl"] })) { %>
        <p><label for="userName">User name</label> <%: Html.TextBox("userName") %></p>
        <p><label for="password">Password</label> <%: Html.Password("password") %></p>
        <p><input type="submit" value="Log On" /></p>
    <% } %>
</asp:Content>
