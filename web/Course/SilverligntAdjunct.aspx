<%@ Page Language="C#" Inherits="Course_SilverligntAdjunct" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.SilverlightControls" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>批量上传课件</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:TextBox ID="txtCourseID" runat="server" style="display:none" />
    <asp:Silverlight ID="Xaml1" runat="server" Source="~/ClientBin/MultiFileUpload.xap" Width="600" Height="400" />
    <br />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
