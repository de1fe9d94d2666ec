<%@ Page Language="C#" %>
<%-- Stand-in for the package page of the outside SCORM module (?courseid=[&id=]), which CourseAdjunctLFRM opens:
     a form that posts a SCORM package (zip) for the course to js/JQueryUpload/UploadSCORM.aspx, which unpacks it
     under its scormfiles folder and records its SCOs, then goes back to the course's attachment list. --%>
<script runat="server">
    protected string UploadUrl, ReturnUrl;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        int courseId = int.Parse(Request.QueryString["courseid"]);
        UploadUrl = "../js/JQueryUpload/UploadSCORM.aspx?courseid=" + courseId + "%24FolderName=" + Common.SpanDataStr();
        ReturnUrl = "../Course/CourseAdjunctLFRM.aspx?Id=" + courseId;
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SCORM课件</title>
    <script type="text/javascript">
        function uploaded(frame) {
            var text = frame.contentWindow.document.body ? frame.contentWindow.document.body.innerHTML : "";
            if (text == "") return;
            alert(text == "1" ? "上传成功！" : "上传失败！");
            if (text == "1") window.location.href = "<%= ReturnUrl %>";
        }
    </script>
</head>
<body>
    <form id="upload" method="post" enctype="multipart/form-data" action="<%= UploadUrl %>" target="result">
        <input type="hidden" name="folder" value="/js/JQueryUpload/TempSCORMFile" />
        SCORM课件包（zip）：<input type="file" name="FileData" />
        <input type="submit" value="上传" />
        <a href="<%= ReturnUrl %>">返回</a>
    </form>
    <iframe name="result" style="display:none" onload="uploaded(this)"></iframe>
</body>
</html>
