<%@ Page Language="C#" Inherits="Exam_ExamQuestionLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>题库维护</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    课程：<asp:DropDownList ID="ddlCourse" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_SelectedIndexChanged">
        <asp:ListItem Value="0">全部课程</asp:ListItem>
    </asp:DropDownList>
    <a href="ExamQuestionAddEFRM.aspx?<%= EditQuery() %>">新增试题</a>
    <asp:Button ID="btnReturn" runat="server" Text="返回课程列表" OnClick="btnReturn_Click" />
    <asp:GridView ID="gvExamQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID" AllowPaging="true" PageSize="10"
        OnPageIndexChanging="gvExamQuestion_PageIndexChanging" OnRowDeleting="gvExamQuestion_RowDeleting" EmptyDataText="没有试题">
        <Columns>
            <asp:BoundField DataField="ThemaID" HeaderText="编号" />
            <asp:BoundField DataField="Question" HeaderText="题目" />
            <asp:TemplateField HeaderText="题型">
                <ItemTemplate><%# TypeName(Eval("Type")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="难度">
                <ItemTemplate><%# DifficultyName(Eval("Difficulty")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# Convert.ToInt32(Eval("State")) == 1 ? "可用" : "停用" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="答案">
                <ItemTemplate><%# Convert.ToInt32(Eval("Type")) == 3 ? (Convert.ToString(Eval("Answer")) == "A" ? "对" : "错") : Server.HtmlEncode(Convert.ToString(Eval("Answer")).Replace("|TELNOTOR|", ",")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <a href="ExamQuestionAddEFRM.aspx?Id=<%# Eval("ThemaID") %>&<%# EditQuery() %>">修改</a>
                    <asp:LinkButton ID="lbtnDel" runat="server" CommandName="Delete" Text="删除" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
