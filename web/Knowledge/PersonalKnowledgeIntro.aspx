<%@ Page Language="C#" Inherits="Knowledge_PersonalKnowledgeIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>个人知识</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>个人知识</h3>
    <p>个人知识是每位员工自己整理的知识。先在“知识类别”中建立自己的类别，再到“我的知识”中添加、修改和删除知识，可以上传附件，并选择是否公开。</p>
    <p>公开的个人知识可在知识库中被其他员工浏览和评论；作者可以申请把自己的知识转为企业知识，管理员同意后作者获得积分。</p>
    <p><a href="KnowledgeManage_P.aspx">进入我的知识</a></p>
    </form>
</body>
</html>
