<%@ Page Language="C#" Inherits="ASP.Learn_ExamineCourse" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程预览</title>
    <script type="text/javascript">
        function fullScreeen() {
            var f = document.getElementById("LearnPanel");
            f.style.position = "absolute"; f.style.left = "0"; f.style.top = "0";
            f.style.width = "100%"; f.style.height = "100%";
        }
        function restoreScreen() {
            var f = document.getElementById("LearnPanel");
            f.style.position = ""; f.style.width = "100%"; f.style.height = "500px";
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td rowspan="2"><asp:Image ID="imgPic" runat="server" AlternateText="课程图片" Width="95" Height="121" /></td>
            <td>课程名称：<asp:Label ID="lblName" runat="server" /></td></tr>
        <tr><td>课程类别：<asp:Label ID="lblTypeID" runat="server" /></td></tr>
    </table>
    <asp:Label ID="lblMessage" runat="server" />
    <asp:ImageButton ID="fullScreen_toggle" runat="server" AlternateText="全屏/还原" ImageUrl="~/Images/all_scn.gif" OnClick="fullScreen_toggle_Click" />
    <table style="width:100%">
        <tr>
            <td style="width:260px; vertical-align:top">
                <asp:GridView ID="gvCourseAdjunct" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowCommand="gvCourseAdjunct_RowCommand" EmptyDataText="没有课件">
                    <Columns>
                        <asp:BoundField DataField="FileName" HeaderText="课件" />
                        <asp:BoundField DataField="FileType" HeaderText="类型" />
                        <asp:TemplateField HeaderText="操作">
                            <ItemTemplate><asp:LinkButton ID="lbtnLearn" runat="server" CommandName="learn" Text="预览" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </td>
            <td style="vertical-align:top">
                <iframe id="LearnPanel" runat="server" frameborder="0" style="width:100%; height:500px"></iframe>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
