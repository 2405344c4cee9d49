<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%: Html.DropDownList("", new SelectList((IEnumerable<MVCLD.Models.Category>)ViewData["CategoryDropDown"], "CategoryID", "CategoryName", Model), "(none)") %>
