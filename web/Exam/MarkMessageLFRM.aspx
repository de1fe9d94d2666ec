<%@ Page Language="C#" Inherits="Exam_MarkMessageLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>阅卷</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblMessage" runat="server" /><asp:Label ID="lblMessage2" runat="server" ForeColor="Red" />
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID,ID" ShowHeader="false"
            OnRowDataBound="gvShowWrongQuestion_RowDataBound">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <div><asp:Label ID="lblCount" runat="server" />.（<asp:Label ID="lblNumber" runat="server" />，<asp:Label ID="lblMark2" runat="server" />分）<asp:Label ID="lblTitle" runat="server" /></div>
                        <div>考生答案：<asp:Label ID="lblQuestionAnswer" runat="server" /></div>
                        <div>参考答案：<asp:Label ID="lblRAnswer" runat="server" /></div>
                        <div>得分：<asp:TextBox ID="txtMark" runat="server" Columns="4" /></div>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" />
                <asp:BoundField DataField="Type" />
                <asp:BoundField DataField="UserAnswer" />
                <asp:BoundField DataField="RightAnswer" />
                <asp:BoundField DataField="Mark" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
