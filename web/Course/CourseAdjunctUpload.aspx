<%@ Page Language="C#" Inherits="Course_CourseAdjunctUpload" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传课件</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function LoadProgressInfo() {
            document.getElementById("progress").innerHTML = "正在上传……";
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
    文件：<asp:FileUpload ID="uploadFile" runat="server" /><br />
    课件说明：<asp:TextBox ID="txtAdjunctDescription" runat="server" /><br />
    支持的文件类型：mp3、wma、wmv、swf、flv、txt、pdf、mht<br />
    <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <span id="progress"></span>
    </form>
</body>
</html>
