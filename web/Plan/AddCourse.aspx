<%@ Page Language="C#" Inherits="Plan_AddCourse" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学习活动</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 关闭窗口，并刷新打开本窗口的活动列表。
        function myClose() {
            if (window.opener && window.opener.document.getElementById("btnBindData")) {
                window.opener.document.getElementById("btnBindData").click();
            }
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hidePlanID" runat="server" />
    <asp:HiddenField ID="hideActivityID" runat="server" />
    <asp:HiddenField ID="hideCourseId" runat="server" Value="0" />
    活动名称：<asp:TextBox ID="txtActivityName" runat="server" MaxLength="100" />
    所选课程：<asp:Label ID="lblSelectCourse" runat="server" />
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <input type="button" value="关闭" onclick="myClose();" />
    <br />
    课程类别：<asp:DropDownList ID="ddlCourseType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCourseType_SelectedIndexChanged" />
    课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" AllowPaging="true" PageSize="5" PagerSettings-Visible="false" OnRowCommand="gvCourse_RowCommand">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="课程名称" />
            <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
            <asp:BoundField DataField="Credit" HeaderText="学分" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnSelect" runat="server" CommandName="addasaactivity" Text="选择课程" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="5" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
