<%@ Page Language="C#" Inherits="Repoort_MyKnowledge" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>个人知识</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="rptUserStatistics" runat="server">
            <ItemTemplate>
                等级：<%# Eval("Rank") == DBNull.Value ? "" : RankTransfer(Eval("Rank")) %> <%# Eval("GradeName") %><br />
                积分：<%# Eval("Points") %><br />
                个人知识：<%# Eval("Knowledge_PNum") %><br />
                转为企业知识：<%# Eval("TransferNum") %><br />
                提问：<%# Eval("QuestionsNum") %><br />
                回答被采纳：<%# Eval("AnswerNum") %><br />
            </ItemTemplate>
        </asp:Repeater>
        <div id="divEmpty" runat="server">该员工还没有知识积分</div>
    </form>
</body>
</html>
