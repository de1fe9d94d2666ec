<%@ Page Language="C#" Inherits="Exam_JobExamInToLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>面试须知</title>
</head>
<body>
    <h3>面试须知</h3>
    <p>请在规定时间内答完全部试题，答完后点“交卷”。每个岗位只能参加一次面试。</p>
    <p><a href="OnLineJobExam.aspx">进入面试</a></p>
</body>
</html>
