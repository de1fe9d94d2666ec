<%@ Page Language="C#" Inherits="Exam_HomeWorkMessageLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>作业批阅</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div>客观题得分：<asp:Label ID="lblMark" runat="server" ForeColor="Red" /></div>
        <asp:GridView ID="gvAnswer" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAnswer_RowDataBound" EmptyDataText="没有作业答案">
            <Columns>
                <asp:BoundField DataField="Question" HeaderText="题目" />
                <asp:BoundField DataField="Type" HeaderText="题型" />
                <asp:BoundField DataField="UserAnswer" HeaderText="学员答案" />
                <asp:BoundField DataField="Answer" HeaderText="正确答案" />
                <asp:TemplateField HeaderText="问答题得分">
                    <ItemTemplate><asp:TextBox ID="txtMark" runat="server" Width="50" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
