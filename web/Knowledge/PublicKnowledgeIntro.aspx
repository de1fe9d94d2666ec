<%@ Page Language="C#" Inherits="Knowledge_PublicKnowledgeIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>企业知识</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>企业知识</h3>
    <p>企业知识是公司统一整理、按专业类别管理的知识，由管理员维护，也可由员工的个人知识转化而来。</p>
    <p>在知识库中按类别浏览企业知识和公开的个人知识，查看附件并发表评论。</p>
    <p><a href="KnowledgeList.aspx">进入知识库</a></p>
    </form>
</body>
</html>
