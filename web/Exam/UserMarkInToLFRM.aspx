<%@ Page Language="C#" Inherits="Exam_UserMarkInToLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的成绩</title>
</head>
<body>
    <h3>我的成绩</h3>
    <ul>
        <li><a href="UserSelectCourse.aspx">课程考试成绩</a></li>
        <li><a href="UserAloneExamMarkLFRM.aspx">单独考试成绩</a></li>
        <li><a href="UserPlanCourseExam.aspx">计划考试成绩</a></li>
        <li><a href="AllUserAbleMarkLFRM.aspx">能力考试成绩</a></li>
    </ul>
</body>
</html>
