<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的考试</title>
</head>
<body>
    <h3>我的考试</h3>
    <ul>
        <li><a href="AddExamLFRM.aspx">课程考试</a></li>
        <li><a href="JoinAloneExamLFRM.aspx">单独考试</a></li>
        <li><a href="JoinAbleExamLFRM.aspx">能力考试</a></li>
    </ul>
</body>
</html>
