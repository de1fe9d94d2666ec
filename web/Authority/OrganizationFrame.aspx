<%@ Page Language="C#" Inherits="Authority_OrganizationFrame" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD HTML 4.01 Frameset//EN" "http://www.w3.org/TR/html4/frameset.dtd">
<html>
<head>
    <meta charset="utf-8" />
    <title>单位列表</title>
</head>
<frameset cols="240,*">
    <frame name="newContents" src="<%= sUrl %>" />
    <frame name="newMain" src="Organization.aspx" />
</frameset>
</html>
