<%@ Page Language="C#" Inherits="Course_LearnMyCourse" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>参与学习</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblNum" runat="server" /></div>
    <asp:RadioButton ID="rbtnAll" runat="server" GroupName="kind" Text="全部课程" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
    <asp:RadioButton ID="rbtnNotMust" runat="server" GroupName="kind" Text="自选课程" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
    <asp:RadioButton ID="rbtnMust" runat="server" GroupName="kind" Text="必修课程" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
    &nbsp;&nbsp;
    <asp:RadioButtonList ID="rbtlist" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbtlist_SelectedIndexChanged">
        <asp:ListItem Text="可用" Value="1" Selected="True" />
        <asp:ListItem Text="不可用" Value="0" />
    </asp:RadioButtonList>
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID,ExamID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false" OnRowDataBound="gvCourse_RowDataBound" OnRowCommand="gvCourse_RowCommand" EmptyDataText="没有课程">
        <Columns>
            <asp:BoundField DataField="Leixing" HeaderText="类型" />
            <asp:TemplateField HeaderText="课程名称">
                <ItemTemplate><asp:Label ID="lblCourseName" runat="server" Text='<%# Eval("Name") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="课程类别">
                <ItemTemplate><%# GetCourseTypeName(Eval("typeid").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="标准课时(分钟)">
                <ItemTemplate><asp:Label ID="lblMinutes" runat="server" Text='<%# Eval("Minutes") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="学习进度">
                <ItemTemplate><asp:Label ID="lblProgress" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="要求考试">
                <ItemTemplate><%# GetExamCheck(Eval("IsMustExam").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="成绩">
                <ItemTemplate><asp:Label ID="lblScore" runat="server" /> <asp:Label ID="lblIsPass" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><asp:Label ID="lblState" runat="server" Text='<%# GetCState(Eval("State").ToString()) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:ImageButton ID="ibtnStudy" runat="server" CommandName="study" AlternateText="学习" Visible="false" />
                    <asp:LinkButton ID="lbtnStudy" runat="server" CommandName="study" Text="学习" />
                    <asp:ImageButton ID="ibtnExam" runat="server" CommandName="exam" AlternateText="考试" Visible="false" />
                    <asp:LinkButton ID="lbtnExam" runat="server" CommandName="exam" Text="考试" />
                    <asp:ImageButton ID="ibtnExam0" runat="server" CommandName="practice" AlternateText="练习" Visible="false" />
                    <asp:LinkButton ID="lbtnPractice" runat="server" CommandName="practice" Text="练习" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
