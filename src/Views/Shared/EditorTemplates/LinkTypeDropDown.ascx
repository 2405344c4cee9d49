<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%: Html.DropDownList("", new SelectList((IEnumerable<MVCLD.Models.ArticleType>)ViewData["ArticleTypes"], "ArticleTypeID", "ArticleTypeName", Model)) %>
