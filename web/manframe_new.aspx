<%@ Page Language="C#" Inherits="manframe_new" %>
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
    <title>首页</title>
    <script type="text/javascript">
        function show(id) { document.getElementById(id).click(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnAffiche" runat="server" Text="公告" OnClick="btnAffiche_Click" />
    <asp:Button ID="btnKnowledge" runat="server" Text="最新知识" OnClick="btnKnowledge_Click" />
    <asp:Button ID="btnLearningCourse" runat="server" Text="推荐课程" OnClick="btnLearningCourse_Click" />
    <asp:Button ID="btnLearnTime" runat="server" Text="学习时间排名" OnClick="btnLearnTime_Click" />
    <asp:Button ID="btnPlan" runat="server" Text="我的计划" OnClick="btnPlan_Click" />
    <asp:Button ID="btnTopCourse" runat="server" Text="课程排行" OnClick="btnTopCourse_Click" />
    <asp:Button ID="btnTopRank" runat="server" Text="积分排行" OnClick="btnTopRank_Click" />
    <asp:Button ID="btnExam" runat="server" Text="我的考试" OnClick="btnExam_Click" />

    <h3>待办提醒</h3>
    <table>
        <tr><td id="tdone" runat="server">暂无提醒</td></tr>
    </table>
    <fieldset><legend>调查问卷</legend><uc:SurveyMsInfo ID="SurveyMsInfo1" runat="server" /></fieldset>
    <fieldset><legend>日程安排</legend><uc:ScheduleInformation ID="ScheduleInformation1" runat="server" /></fieldset>
    <fieldset><legend>问题回复</legend><uc:IssuesReminder ID="IssuesReminder1" runat="server" /></fieldset>
    <fieldset><legend>考试提醒</legend><uc:ExaminationReminder ID="ExaminationReminder1" runat="server" /></fieldset>
    <fieldset><legend>资格证书催办</legend><uc:LicenseUrges ID="LicenseUrges1" runat="server" /></fieldset>
    <fieldset><legend>待学课程</legend><uc:CourseLearnTime ID="CourseLearnTime1" runat="server" /></fieldset>
    <fieldset><legend>待审核</legend><uc:Approval ID="Approval1" runat="server" /></fieldset>

    <h3><a href="javascript:show('btnLearningCourse')">推荐课程</a> | <a href="javascript:show('btnPlan')">我的计划</a> | <a href="javascript:show('btnExam')">我的考试</a></h3>
    <asp:GridView ID="gvLearningCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="courseid" EmptyDataText="暂无课程"
        OnRowCommand="gvCourse_RowCommand" OnRowDataBound="gvCourse_RowDataBound">
        <Columns>
            <asp:BoundField DataField="name" HeaderText="课程" />
            <asp:BoundField DataField="pushtype" HeaderText="类别" />
            <asp:BoundField DataField="minutes" HeaderText="学时(分钟)" />
            <asp:TemplateField HeaderText="必须考试"><ItemTemplate><%# GetExamCheck(Eval("IsMustExam").ToString()) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbtnStudy" runat="server" CommandName="study" Text="学习" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvTrainingPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" EmptyDataText="暂无计划"
        OnRowCommand="gvTrainingPlan_RowCommand" OnRowDataBound="gvTrainingPlan_RowDataBound">
        <Columns>
            <asp:BoundField DataField="PlanName" HeaderText="计划" />
            <asp:BoundField DataField="Name" HeaderText="类型" />
            <asp:BoundField DataField="BeginTime" HeaderText="开始" DataFormatString="{0:D}" />
            <asp:BoundField DataField="EndTime" HeaderText="结束" DataFormatString="{0:D}" />
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Label ID="lblBeginTime" runat="server" Visible="false" Text='<%# Eval("BeginTime") %>' />
                    <asp:Label ID="lblEndTime" runat="server" Visible="false" Text='<%# Eval("EndTime") %>' />
                    <asp:LinkButton ID="ibtn" runat="server" CommandName="enter" Text="进入" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvExam" runat="server" AutoGenerateColumns="false" DataKeyNames="examid" EmptyDataText="暂无待考考试"
        OnRowCommand="gvExam_RowCommand">
        <Columns>
            <asp:BoundField DataField="examname" HeaderText="考试" />
            <asp:BoundField DataField="eaxmtype" HeaderText="类别" />
            <asp:TemplateField HeaderText="状态"><ItemTemplate><%# GetState(Eval("ispass")) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbtnExam" runat="server" CommandName="exam" CommandArgument='<%# Eval("examtype") %>' Text="参加考试" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>

    <h3>公告</h3>
    <asp:GridView ID="gvAffiche" runat="server" AutoGenerateColumns="false" ShowHeader="false" EmptyDataText="暂无公告">
        <Columns>
            <asp:HyperLinkField DataTextField="Title" DataNavigateUrlFields="AfficheID" DataNavigateUrlFormatString="~/SysManage/AfficheInfo.aspx?id={0}" />
            <asp:BoundField DataField="PublishTime" DataFormatString="{0:yyyy-MM-dd}" />
        </Columns>
    </asp:GridView>

    <h3>最新知识</h3>
    <asp:GridView ID="gvKnowledge_P" runat="server" AutoGenerateColumns="false" ShowHeader="false" EmptyDataText="暂无知识">
        <Columns>
            <asp:TemplateField><ItemTemplate><a href='Knowledge/KnowledgeInfo.aspx?id=<%# Eval("ID") %>&type=2'><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="CreateTime" DataFormatString="{0:yyyy-MM-dd}" />
        </Columns>
    </asp:GridView>

    <h3>学习时间排名 | <a href="javascript:show('btnTopRank')">积分排行</a> | <a href="javascript:show('btnTopCourse')">课程排行</a></h3>
    <asp:GridView ID="gvTotal" runat="server" AutoGenerateColumns="false" EmptyDataText="暂无学习记录">
        <Columns>
            <asp:TemplateField HeaderText="学员"><ItemTemplate><%# GetUserName(Eval("UserID").ToString()) %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="TotalTime" HeaderText="学习时间(分钟)" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" EmptyDataText="暂无积分">
        <Columns>
            <asp:TemplateField HeaderText="学员"><ItemTemplate><%# GetUserName(Eval("UserID").ToString()) %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Point" HeaderText="积分" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvTopCourse" runat="server" AutoGenerateColumns="false" EmptyDataText="暂无评价">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="课程" />
            <asp:BoundField DataField="count" HeaderText="满意度" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
