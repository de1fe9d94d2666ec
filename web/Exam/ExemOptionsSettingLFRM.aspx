<%@ Page Language="C#" Inherits="ExemOptionsSettingLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    课程：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
        <asp:ListItem Value="0">全部课程</asp:ListItem>
    </asp:DropDownList>
    课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <br />
    <asp:Button ID="btnAdd" runat="server" Text="新增设置" OnClick="btnAdd_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:GridView ID="gvExemOptionsSetting" runat="server" AutoGenerateColumns="false" DataKeyNames="ExamID,CourseID,SetType"
        OnRowCommand="gvExemOptionsSetting_RowCommand" OnRowDataBound="gvExemOptionsSetting_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="课程">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><%# Eval("Name") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="IsCanRetry" HeaderText="允许重考" />
            <asp:BoundField DataField="ReExam" HeaderText="重考次数" />
            <asp:BoundField DataField="ShowAnswer" HeaderText="显示答案" />
            <asp:BoundField DataField="Exercise" HeaderText="允许练习" />
            <asp:BoundField DataField="PassMark" HeaderText="及格分" />
            <asp:TemplateField HeaderText="考试状态"></asp:TemplateField>
            <asp:BoundField DataField="ExamTime" HeaderText="考试时间(分钟)" />
            <asp:BoundField DataField="SetMarkType" HeaderText="分数设置" />
            <asp:BoundField DataField="SetType" HeaderText="出题方式" />
            <asp:TemplateField HeaderText="启用">
                <ItemTemplate>
                    <asp:Label ID="lblState" runat="server" />
                    <asp:HiddenField ID="hideState" runat="server" />
                    <asp:LinkButton ID="lbtnChangeState" runat="server" CommandName="change" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnModify" runat="server" CommandName="modify" Text="修改" />
                    <asp:LinkButton ID="lbtnGet" runat="server" CommandName="get" Text="统一考题" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
