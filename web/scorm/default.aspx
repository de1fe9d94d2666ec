<%@ Page Language="C#" %>
<%-- Stand-in for the player of the outside SCORM module (?url=scormfiles/<folder>/<entry>&SCOInstanceID=&username=&userid=),
     which LearnSCORM and LearnCourse open: it shows the SCO's entry page, unpacked by js/JQueryUpload/UploadSCORM.aspx
     under its scormfiles folder, in a frame, and gives it the SCORM run-time API that SCOs look for in their parent
     (API for SCORM 1.2, API_1484_11 for 2004), answering every call without error. What a SCO reports is not kept:
     no page of this program reads it. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SCORM课件</title>
    <script type="text/javascript">
        var ok = function () { return "true"; }, none = function () { return ""; }, noError = function () { return "0"; };
        window.API = { LMSInitialize: ok, LMSFinish: ok, LMSGetValue: none, LMSSetValue: ok, LMSCommit: ok,
            LMSGetLastError: noError, LMSGetErrorString: none, LMSGetDiagnostic: none };
        window.API_1484_11 = { Initialize: ok, Terminate: ok, GetValue: none, SetValue: ok, Commit: ok,
            GetLastError: noError, GetErrorString: none, GetDiagnostic: none };
    </script>
</head>
<body style="margin:0">
    <iframe src="<%= HttpUtility.HtmlAttributeEncode("../js/JQueryUpload/" + Request.QueryString["url"]) %>" style="width:100%;height:100%;border:0;position:absolute"></iframe>
</body>
</html>
