<%@ Page Language="C#" Inherits="left_new" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学员菜单</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Image ID="imgPhoto" runat="server" AlternateText="照片" Width="80" /><br />
    <a href="/Course/LearnMyCourse.aspx" target="main">我的课程</a>：<asp:Label ID="lblCourse" runat="server"></asp:Label> 门<br />
    <a href="/Plan/PersonalPlans.aspx" target="main">我的计划</a>：<asp:Label ID="lblPlan" runat="server"></asp:Label> 个<br />
    <asp:Repeater ID="repKnowledge" runat="server">
        <ItemTemplate>
            积分：<%# Get0(Eval("Points").ToString()) %><br />
            个人知识：<%# Get0(Eval("Knowledge_PNum").ToString()) %><br />
            转为企业知识：<%# Get0(Eval("TransferNum").ToString()) %><br />
            提问：<%# Get0(Eval("QuestionsNum").ToString()) %><br />
            回答被采纳：<%# Get0(Eval("AnswerNum").ToString()) %><br />
        </ItemTemplate>
    </asp:Repeater>
    </form>
</body>
</html>
