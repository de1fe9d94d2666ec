<%@ Page Language="C#" Inherits="Exam_SameQuestionLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>统一考题</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div>课程：<asp:Label ID="lblCourseName" runat="server" /></div>
        <div>考试设置的题数：<asp:Label ID="lblNumber" runat="server" /></div>
        <asp:GridView ID="gvQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID,Type" OnRowDataBound="gvQuestion_RowDataBound" EmptyDataText="该课程题库中没有启用的试题">
            <Columns>
                <asp:TemplateField HeaderText="选择">
                    <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" HeaderText="题目" />
                <asp:BoundField HeaderText="题型" />
                <asp:BoundField HeaderText="难度" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
