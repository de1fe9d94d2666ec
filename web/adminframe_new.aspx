<%@ Page Language="C#" Inherits="adminframe_new" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理首页</title>
    <link id="artDialogSkin" runat="server" rel="stylesheet" href="" />
</head>
<body>
    <form id="form1" runat="server">
    <asp:Image ID="img" runat="server" Visible="false" />
    <h3>待处理事项</h3>
    <div>正在进行的考试：<asp:Label ID="lblExamNow" runat="server" /></div>
    <div>正在进行的计划：<asp:Label ID="lblPlanNow" runat="server" /></div>
    <div>正在进行的调查：<asp:Label ID="lblfo" runat="server" /></div>
    <div>需要阅卷的考试：<asp:Label ID="lblCheckExam" runat="server" /></div>
    <div>待审核课程申请：<asp:Label ID="lblApplyCouse" runat="server" /></div>
    <div>待审核计划申请：<asp:Label ID="lblApplyPlan" runat="server" /></div>
    <h3>用户</h3>
    <div>用户总数：<asp:Label ID="lblAllUser" runat="server" /></div>
    <div>激活用户数：<asp:Label ID="lblActiveUser" runat="server" /></div>
    <h3>资源</h3>
    <div>课程总数：<asp:Label ID="lblAllCourse" runat="server" />，本月新增：<asp:Label ID="lblAddCourse" runat="server" /></div>
    <div>试题总数：<asp:Label ID="lblAllQ" runat="server" />，本月新增：<asp:Label ID="lblAddQ" runat="server" /></div>
    <div>知识总数：<asp:Label ID="lblAllKnowledge" runat="server" />，本月新增：<asp:Label ID="lblAddKnowledge" runat="server" /></div>
    <h3>最近公告</h3>
    <asp:GridView ID="gvAffiche" runat="server" AutoGenerateColumns="false" ShowHeader="false" EmptyDataText="暂无公告">
        <Columns>
            <asp:HyperLinkField DataTextField="Title" DataNavigateUrlFields="AfficheID" DataNavigateUrlFormatString="~/SysManage/AfficheInfo.aspx?id={0}" />
            <asp:BoundField DataField="PublishTime" DataFormatString="{0:yyyy-MM-dd}" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
