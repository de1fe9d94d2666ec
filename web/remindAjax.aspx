<%@ Page Language="C#" Inherits="remindAjax" %>
