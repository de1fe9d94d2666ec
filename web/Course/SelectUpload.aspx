<%@ Page Language="C#" Inherits="Course_SelectUpload" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择上传方式</title>
    <script type="text/javascript">
        function showSingle(url) {
            window.open(url, "jqueryUpload", "width=600,height=400");
        }
        function showServer(url) {
            window.open(url, "selectServerFile", "width=800,height=600");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hideCourseId" runat="server" />
    <asp:Button ID="btnOneAdjunct" runat="server" Text="上传课件" OnClick="btnOneAdjunct_Click" />
    <asp:Button ID="btnMultiAdjunct" runat="server" Text="批量上传课件" OnClick="btnMultiAdjunct_Click" />
    <asp:Button ID="btnServer" runat="server" Text="从服务器选择" OnClick="btnServer_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
