<%@ Page Language="C#" %>
<%-- Stand-in for the player of the outside SCORM module (?url=scormfiles/<folder>/<entry>&SCOInstanceID=&username=&userid=),
     which LearnSCORM and LearnCourse open: it shows the SCO's entry page, unpacked by js/JQueryUpload/UploadSCORM.aspx
     under its scormfiles folder, in a frame, and gives it the SCORM run-time API that SCOs look for in their parent
     (API for SCORM 1.2, API_1484_11 for 2004), answering every call without error. What a SCO sets is given back to it
     while the page is open, and the learner's id and name are those of the URL; nothing reaches the server, as no page
     of this program reads what a SCO reports. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SCORM课件</title>
    <script type="text/javascript">
        var ok = function () { return "true"; }, none = function () { return ""; }, noError = function () { return "0"; };
        var userId = <%= HttpUtility.JavaScriptStringEncode(Request.QueryString["userid"] ?? "", true) %>, userName = <%= HttpUtility.JavaScriptStringEncode(Request.QueryString["username"] ?? "", true) %>;
        var values = { "cmi.core.student_id": userId, "cmi.core.student_name": userName, "cmi.learner_id": userId, "cmi.learner_name": userName };
        var getValue = function (name) { return values.hasOwnProperty(name) ? values[name] : ""; };
        var setValue = function (name, value) { values[name] = String(value); return "true"; };
        window.API = { LMSInitialize: ok, LMSFinish: ok, LMSGetValue: getValue, LMSSetValue: setValue, LMSCommit: ok,
            LMSGetLastError: noError, LMSGetErrorString: none, LMSGetDiagnostic: none };
        window.API_1484_11 = { Initialize: ok, Terminate: ok, GetValue: getValue, SetValue: setValue, Commit: ok,
            GetLastError: noError, GetErrorString: none, GetDiagnostic: none };
    </script>
</head>
<body style="margin:0">
    <iframe src="<%= HttpUtility.HtmlAttributeEncode("../js/JQueryUpload/" + Request.QueryString["url"]) %>" style="width:100%;height:100%;border:0;position:absolute"></iframe>
</body>
</html>
