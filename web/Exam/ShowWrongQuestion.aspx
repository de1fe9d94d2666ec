<%@ Page Language="C#" Inherits="Exam_ShowWrongQuestion" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>错误试题</title>
    <script type="text/javascript">
        // 去学习这道题所属的课程
        function LockCourse(id) {
            window.open("../Learn/LearnCourse.aspx?Id=" + id + "&type=1&pid=" + id);
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvShowWrongQuestion_RowDataBound" OnRowCommand="gvShowWrongQuestion_RowCommand">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="本次考试错误试题">
                    <ItemTemplate>
                        <div><asp:Label ID="lblCount" runat="server" />. <asp:Label ID="lblNumber" runat="server" /> <asp:Label ID="lblTitle" runat="server" /></div>
                        <div><asp:Label ID="lblA" runat="server" Text="A." /><asp:Label ID="lblAnswerA" runat="server" /><asp:Image ID="imgA" runat="server" Visible="false" /><asp:Button ID="btnA" runat="server" Text="播放" CommandName="a" Visible="false" /></div>
                        <div><asp:Label ID="lblB" runat="server" Text="B." /><asp:Label ID="lblAnswerB" runat="server" /><asp:Image ID="imgB" runat="server" Visible="false" /><asp:Button ID="btnB" runat="server" Text="播放" CommandName="b" Visible="false" /></div>
                        <div><asp:Label ID="lblC" runat="server" Text="C." Visible="false" /><asp:Label ID="lblAnswerC" runat="server" Visible="false" /><asp:Image ID="imgC" runat="server" Visible="false" /><asp:Button ID="btnC" runat="server" Text="播放" CommandName="c" Visible="false" /></div>
                        <div><asp:Label ID="lblD" runat="server" Text="D." Visible="false" /><asp:Label ID="lblAnswerD" runat="server" Visible="false" /><asp:Image ID="imgD" runat="server" Visible="false" /><asp:Button ID="btnD" runat="server" Text="播放" CommandName="d" Visible="false" /></div>
                        <div><asp:Label ID="lblE" runat="server" Text="E." Visible="false" /><asp:Label ID="lblAnswerE" runat="server" Visible="false" /><asp:Image ID="imgE" runat="server" Visible="false" /><asp:Button ID="btnE" runat="server" Text="播放" CommandName="e" Visible="false" /></div>
                        <div><asp:Label ID="lblF" runat="server" Text="F." Visible="false" /><asp:Label ID="lblAnswerF" runat="server" Visible="false" /><asp:Image ID="imgF" runat="server" Visible="false" /><asp:Button ID="btnF" runat="server" Text="播放" CommandName="f" Visible="false" /></div>
                        <div><asp:Label ID="lblG" runat="server" Text="G." Visible="false" /><asp:Label ID="lblAnswerG" runat="server" Visible="false" /><asp:Image ID="imgG" runat="server" Visible="false" /><asp:Button ID="btnG" runat="server" Text="播放" CommandName="g" Visible="false" /></div>
                        <div><asp:Label ID="lblH" runat="server" Text="H." Visible="false" /><asp:Label ID="lblAnswerH" runat="server" Visible="false" /><asp:Image ID="imgH" runat="server" Visible="false" /><asp:Button ID="btnH" runat="server" Text="播放" CommandName="h" Visible="false" /></div>
                        <div><asp:Button ID="btnStudy" runat="server" Text="学习课程" /></div>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" HeaderText="试题" />
                <asp:BoundField DataField="Type" HeaderText="题型" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        <uc:WinMediaPlayer ID="WinMediaPlayer" runat="server" Visible="false" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
