<%@ Page Language="C#" Inherits="Exam_QuestionNumCheck" %>
