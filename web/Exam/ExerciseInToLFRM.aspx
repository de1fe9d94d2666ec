<%@ Page Language="C#" Inherits="Exam_ExerciseInToLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>在线练习</title>
</head>
<body>
    <h3>在线练习</h3>
    <ul>
        <li><a href="OnLineExerciseAbleLFRM.aspx">能力练习</a></li>
    </ul>
</body>
</html>
