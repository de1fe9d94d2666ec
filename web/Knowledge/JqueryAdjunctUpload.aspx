<%@ Page Language="C#" Inherits="Knowledge_JqueryAdjunctUpload" %>
<%@ Register Src="~/Knowledge/MultipleUpload.ascx" TagName="MultipleUpload" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>上传附件</title>
    <script type="text/javascript">
        // 与上传插件一样：每个文件单独一次 POST（FileData、folder），页面答 "1" 为成功
        function uploadAll() {
            var files = document.querySelector("input[type=file]").files;
            var id = document.getElementById("<%= hideId.ClientID %>").value;
            var type = document.getElementById("<%= hideTypeId.ClientID %>").value;
            var result = document.getElementById("result");
            var i = 0;
            function next() {
                if (i >= files.length) {
                    result.innerHTML += "上传完成。<br />";
                    if (window.opener && window.opener.__doPostBack) window.opener.__doPostBack("btnUpload", "");
                    return;
                }
                var file = files[i++];
                var data = new FormData();
                data.append("Filename", file.name);
                data.append("folder", "/Upload/KnowledgeAdjunct");
                data.append("FileData", file, file.name);
                var xhr = new XMLHttpRequest();
                xhr.open("POST", "../js/JQueryUpload/UploadKnowledge.aspx?id=" + encodeURIComponent(id + "$type=" + type));
                xhr.onload = function () {
                    result.innerHTML += file.name + "：" + (xhr.responseText == "1" ? "上传成功" : "上传失败") + "<br />";
                    next();
                };
                xhr.onerror = function () {
                    result.innerHTML += file.name + "：上传失败<br />";
                    next();
                };
                xhr.send(data);
            }
            next();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hideId" runat="server" />
    <asp:HiddenField ID="hideTypeId" runat="server" />
    选择文件（可多选）：<uc:MultipleUpload ID="MultipleUpload1" runat="server" /><br />
    <input type="button" value="上传" onclick="uploadAll();" />
    <input type="button" value="关闭" onclick="window.close();" />
    <div id="result"></div>
    </form>
</body>
</html>
