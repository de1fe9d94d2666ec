<%@ Page Language="C#" Inherits="KnowledgeAdjunctUpload" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传附件</title>
    <script type="text/javascript">
        function LoadProgressInfo() {
            document.getElementById("progress").innerHTML = "正在上传……";
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
    文件：<asp:FileUpload ID="uploadFile" runat="server" /><br />
    <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" />
    <input type="button" value="关闭" onclick="if (window.opener && window.opener.__doPostBack) window.opener.__doPostBack('btnUpload', ''); window.close();" />
    <span id="progress"></span>
    </form>
</body>
</html>
