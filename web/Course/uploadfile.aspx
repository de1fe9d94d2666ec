<%@ Page Language="C#" Inherits="Course_UploadFile" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传文件</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:FileUpload ID="fileUpload" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" />
    </form>
</body>
</html>
