<%@ Page Language="C#" Inherits="Course_JqueryUpload" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传课件</title>
    <script type="text/javascript">
        // 与上传插件一样：每个文件单独一次 POST（FileData、folder），页面答 "1" 为成功
        function uploadAll() {
            var files = document.getElementById("fileData").files;
            var courseId = document.getElementById("<%= hideCourseId.ClientID %>").value;
            var result = document.getElementById("result");
            var i = 0;
            function next() {
                if (i >= files.length) {
                    result.innerHTML += "上传完成。<br />";
                    if (window.opener) window.opener.location.reload();
                    return;
                }
                var file = files[i++];
                var data = new FormData();
                data.append("Filename", file.name);
                data.append("folder", "/Upload/CourseAdjunct");
                data.append("FileData", file, file.name);
                var xhr = new XMLHttpRequest();
                xhr.open("POST", "../js/JQueryUpload/UploadCourse.aspx?courseid=" + encodeURIComponent(courseId));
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
    <asp:HiddenField ID="hideCourseId" runat="server" />
    选择文件（可多选）：<input type="file" id="fileData" multiple="multiple" /><br />
    <input type="button" value="上传" onclick="uploadAll();" />
    <input type="button" value="关闭" onclick="window.close();" />
    <div id="result"></div>
    </form>
</body>
</html>
