<%@ Page Language="C#" Inherits="Exam_UserExamResume" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>考试复查</title>
    <script type="text/javascript">
        // 查询前须选定考生
        function CheckSelect() {
            if (document.getElementById("ddlName").value == "") {
                alert("请选择姓名！");
                return false;
            }
            return true;
        }
        // 回到该课程的学习页
        function LockCourse(courseId) {
            window.open("../Learn/LearnCourse.aspx?Id=" + courseId);
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblHead" runat="server" Text="考试复查" />
        <asp:Panel ID="PanelShow" runat="server">
            课程：<asp:DropDownList ID="ddlSubject" runat="server" />
            部门：<asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" />
            姓名：<asp:DropDownList ID="ddlName" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        </asp:Panel>
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <div><asp:Label ID="lblMessage" runat="server" /></div>
        <uc:WinMediaPlayer ID="WinMediaPlayer" runat="server" Visible="false" />
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID" ShowHeader="false" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvShowWrongQuestion_RowDataBound" OnRowCommand="gvShowWrongQuestion_RowCommand">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                    <div>（<asp:Label ID="lblNumber" runat="server" />）<asp:Label ID="lblTitle" runat="server" /></div>
                    <div><asp:Label ID="lblA" runat="server" Text="A." /><asp:Label ID="lblAnswerA" runat="server" /><asp:Image ID="imgA" runat="server" Visible="false" /><asp:Button ID="btnA" runat="server" Text="播放" CommandName="a" Visible="false" /></div>
                    <div><asp:Label ID="lblB" runat="server" Text="B." /><asp:Label ID="lblAnswerB" runat="server" /><asp:Image ID="imgB" runat="server" Visible="false" /><asp:Button ID="btnB" runat="server" Text="播放" CommandName="b" Visible="false" /></div>
                    <div><asp:Label ID="lblC" runat="server" Text="C." Visible="false" /><asp:Label ID="lblAnswerC" runat="server" Visible="false" /><asp:Image ID="imgC" runat="server" Visible="false" /><asp:Button ID="btnC" runat="server" Text="播放" CommandName="c" Visible="false" /></div>
                    <div><asp:Label ID="lblD" runat="server" Text="D." Visible="false" /><asp:Label ID="lblAnswerD" runat="server" Visible="false" /><asp:Image ID="imgD" runat="server" Visible="false" /><asp:Button ID="btnD" runat="server" Text="播放" CommandName="d" Visible="false" /></div>
                    <div><asp:Label ID="lblE" runat="server" Text="E." Visible="false" /><asp:Label ID="lblAnswerE" runat="server" Visible="false" /><asp:Image ID="imgE" runat="server" Visible="false" /><asp:Button ID="btnE" runat="server" Text="播放" CommandName="e" Visible="false" /></div>
                    <div><asp:Label ID="lblF" runat="server" Text="F." Visible="false" /><asp:Label ID="lblAnswerF" runat="server" Visible="false" /><asp:Image ID="imgF" runat="server" Visible="false" /><asp:Button ID="btnF" runat="server" Text="播放" CommandName="f" Visible="false" /></div>
                    <div><asp:Label ID="lblG" runat="server" Text="G." Visible="false" /><asp:Label ID="lblAnswerG" runat="server" Visible="false" /><asp:Image ID="imgG" runat="server" Visible="false" /><asp:Button ID="btnG" runat="server" Text="播放" CommandName="g" Visible="false" /></div>
                    <div><asp:Label ID="lblH" runat="server" Text="H." Visible="false" /><asp:Label ID="lblAnswerH" runat="server" Visible="false" /><asp:Image ID="imgH" runat="server" Visible="false" /><asp:Button ID="btnH" runat="server" Text="播放" CommandName="h" Visible="false" /></div>
                    <div>考生答案：<asp:Label ID="lblUAnswer" runat="server" /></div>
                    <div>正确答案：<asp:Label ID="lblRAnswer" runat="server" /></div>
                    <asp:Button ID="btnStudy" runat="server" Text="学习该课程" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" />
                <asp:BoundField DataField="Type" />
                <asp:BoundField DataField="UserAnswer" />
                <asp:BoundField DataField="RightAnswer" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
