<%@ Page Language="C#" Inherits="Course_MyCourse" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选修课成绩</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" EmptyDataText="没有选修课程">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="课程名称" />
            <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
            <asp:BoundField DataField="Credit" HeaderText="学分" />
            <asp:TemplateField HeaderText="成绩">
                <ItemTemplate><%# Eval("ExamMark").ToString() == "-2" ? "未考试" : Eval("ExamMark").ToString() == "-1" ? "0分" : Eval("ExamMark") + "分" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="考核">
                <ItemTemplate><%# Eval("IsPass").ToString() == "1" ? "通过考核" : Eval("ExamMark").ToString() == "-2" ? "" : "未通过考核" %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
