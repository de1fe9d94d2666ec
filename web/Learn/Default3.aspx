<%@ Page Language="C#" Inherits="ASP.Default3" %>
