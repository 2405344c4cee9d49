<%@ Application Codebehind="Global.asax.cs" Inherits="MVCLD.MvcApplication" Language="C#" %>
