<%@ Page Language="C#" Inherits="ASP.remind" %>
<%@ Register Src="~/UserControls/SurveyMsInfo.ascx" TagName="SurveyMsInfo" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/ScheduleInformation.ascx" TagName="ScheduleInformation" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/IssuesReminder.ascx" TagName="IssuesReminder" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/ExaminationReminder.ascx" TagName="ExaminationReminder" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/CourseLearnTime.ascx" TagName="CourseLearnTime" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/LicenseUrges.ascx" TagName="LicenseUrges" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/Approval.ascx" TagName="Approval" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>待办提醒</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Image ID="img" runat="server" Visible="false" />
    <h3>待办提醒</h3>
    <fieldset><legend>调查问卷</legend><uc:SurveyMsInfo ID="SurveyMsInfo1" runat="server" /></fieldset>
    <fieldset><legend>日程安排</legend><uc:ScheduleInformation ID="ScheduleInformation1" runat="server" /></fieldset>
    <fieldset><legend>问题回复</legend><uc:IssuesReminder ID="IssuesReminder1" runat="server" /></fieldset>
    <fieldset><legend>考试提醒</legend><uc:ExaminationReminder ID="ExaminationReminder1" runat="server" /></fieldset>
    <fieldset><legend>资格证书催办</legend><uc:LicenseUrges ID="LicenseUrges1" runat="server" /></fieldset>
    <fieldset><legend>待学课程</legend><uc:CourseLearnTime ID="CourseLearnTime1" runat="server" /></fieldset>
    <fieldset><legend>待审核</legend><uc:Approval ID="Approval1" runat="server" /></fieldset>
    </form>
</body>
</html>
