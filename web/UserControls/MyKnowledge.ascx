<%@ Control Language="C#" Inherits="UserControls_MyKnowledge" %>
<div>我的知识</div>
<asp:Repeater ID="rptUserStatistics" runat="server">
    <ItemTemplate>
        等级：<%# Eval("Rank") %> 级 <%# Eval("GradeName") %><br />
        积分：<%# Eval("Points") %><br />
        个人知识：<%# Eval("Knowledge_PNum") %><br />
        转为企业知识：<%# Eval("TransferNum") %><br />
        提问：<%# Eval("QuestionsNum") %><br />
        回答被采纳：<%# Eval("AnswerNum") %><br />
    </ItemTemplate>
</asp:Repeater>
