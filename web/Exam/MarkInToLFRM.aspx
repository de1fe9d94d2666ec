<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>成绩管理</title>
</head>
<body>
    <h3>成绩管理</h3>
    <ul>
        <li><a href="AllSelectCourseLFRM.aspx?id=3">课程考试成绩</a></li>
        <li><a href="AllAloneExamMarkLFRM.aspx?numfos=1">综合考试成绩</a></li>
        <li><a href="AllUserPlanExamMarkLFRM.aspx">计划考试成绩</a></li>
        <li><a href="UserSelectAbleMark.aspx">能力考试成绩</a></li>
    </ul>
</body>
</html>
