<%@ Page Language="C#" Inherits="Exam_AloneExamSetLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>单独考试</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function CheckSelect() {
            var inputs = document.getElementsByTagName("input");
            for (var i = 0; i < inputs.length; i++) {
                if (inputs[i].type == "checkbox" && inputs[i].id.indexOf("chkSel") >= 0 && inputs[i].checked) {
                    return confirm("确定删除选中的考试吗？");
                }
            }
            alert("请选择要删除的考试！");
            return false;
        }
        function showWindow(url) {
            window.open(url, "", "width=800,height=600,scrollbars=yes,resizable=yes");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        考试：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
            <asp:ListItem Value="0">全部考试</asp:ListItem>
        </asp:DropDownList>
        考试名称：<asp:TextBox ID="txtExamName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="新增" OnClick="btnAdd_Click" />
        <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
        <asp:GridView ID="gvExamName" runat="server" AutoGenerateColumns="false" DataKeyNames="ExamID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
            OnRowCommand="gvExamName_RowCommand" OnRowDataBound="gvExamName_RowDataBound">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="StartTime" HeaderText="开始时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundField DataField="ExamTime" HeaderText="时长(分钟)" />
                <asp:BoundField DataField="PassMark" HeaderText="及格分数" />
                <asp:BoundField DataField="ReExam" HeaderText="重考次数" />
                <asp:TemplateField HeaderText="状态">
                    <ItemTemplate><%# GetState(Eval("state").ToString()) %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="SetType" HeaderText="试题生成方式" />
                <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundField DataField="SetMarkType" HeaderText="分数设置方式" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" Text="编辑" />
                        <asp:LinkButton ID="lbtnScore" runat="server" CommandName="score" Text="成绩分布" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
