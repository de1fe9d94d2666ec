<%@ Page Language="C#" Inherits="Knowledge_QuestionIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>问答中心</title>
</head>
<body>
    <h3>问答中心</h3>
    <p>在问答中心，您可以就工作和学习中遇到的问题向同事提问，也可以回答别人的问题。</p>
    <p>提问时请选择问题所属的知识类别；提问人可以补充问题，从回答中选出最佳答案，并可再采纳两个回答。</p>
    <p>回答被选为最佳答案得 2 分，被采纳得 1 分；积分决定您的等级。已解决的问题可以转为个人知识。</p>
    <p><a href="QuestionsManage.aspx">我的问题</a></p>
</body>
</html>
