<%@ Page Language="C#" Inherits="Repoort_GeneralStatistics" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>综合统计</title>
    <script type="text/javascript">
        function showPlan(url) { window.open(url, '', 'width=800,height=500,scrollbars=yes,resizable=yes'); }
        function showCourseExam(url) { window.open(url, '', 'width=800,height=500,scrollbars=yes,resizable=yes'); }
        function showAloneExam(url) { window.open(url, '', 'width=800,height=500,scrollbars=yes,resizable=yes'); }
        function showKnowlege(url) { window.open(url, '', 'width=800,height=500,scrollbars=yes,resizable=yes'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        部门：<asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" />
        姓名：<asp:TextBox ID="txtUserName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvUserList" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvUserList_RowDataBound" OnRowCommand="gvUserList_RowCommand" EmptyDataText="没有员工">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="LoginName" HeaderText="登录名" />
                <asp:BoundField DataField="UserCName" HeaderText="姓名" />
                <asp:TemplateField HeaderText="个人报表">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnTrainPlan" runat="server" CommandName="TrainPlan" Text="培训计划" />
                        <asp:LinkButton ID="lbtnCourseExam" runat="server" CommandName="CourseExam" Text="课程考试" />
                        <asp:LinkButton ID="lbtnAloneExam" runat="server" CommandName="AloneExam" Text="单独考试" />
                        <asp:LinkButton ID="lbtnKnowledge" runat="server" CommandName="PersonalKnowledge" Text="个人知识" />
                        <asp:LinkButton ID="lbtnCareerPlan" runat="server" CommandName="CareerPlan" Text="职业规划" />
                        <asp:LinkButton ID="lbtnAbilityGet" runat="server" CommandName="AbilityGet" Text="能力趋势" />
                        <asp:LinkButton ID="lbtnAbilityTrend" runat="server" CommandName="AbilityTrend" Text="能力获得" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
