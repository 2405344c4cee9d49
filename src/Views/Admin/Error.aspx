<%@ Page Title="Error" Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Error</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Error</h2>
    <p>The request could not be carried out.</p>
</asp:Content>
