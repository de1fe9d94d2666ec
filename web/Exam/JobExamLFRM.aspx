<%@ Page Language="C#" Inherits="Exam_JobExamLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>招聘考试设置</title>
</head>
<body>
    <form id="form1" runat="server">
        岗位：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
            <asp:ListItem Value="0">全部岗位</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="新增" OnClick="btnAdd_Click" />
        <asp:GridView ID="gvExemOptionsSetting" runat="server" AutoGenerateColumns="false" DataKeyNames="JobID"
            OnRowCommand="gvExemOptionsSetting_RowCommand" OnRowDataBound="gvExemOptionsSetting_RowDataBound">
            <Columns>
                <asp:BoundField DataField="JobName" HeaderText="考试名称" />
                <asp:BoundField DataField="Post" HeaderText="岗位" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间(分钟)" />
                <asp:BoundField DataField="RadioButtons" HeaderText="单选题" />
                <asp:BoundField DataField="CheckBoxs" HeaderText="多选题" />
                <asp:BoundField DataField="Opinions" HeaderText="判断题" />
                <asp:BoundField DataField="Answer" HeaderText="问答题" />
                <asp:TemplateField HeaderText="状态">
                    <ItemTemplate><%# Eval("State").ToString() == "1" ? "已发布" : "未发布" %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="lbtnModify" runat="server" CommandName="modify" Text="编辑" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
