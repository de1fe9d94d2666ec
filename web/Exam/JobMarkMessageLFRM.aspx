<%@ Page Language="C#" Inherits="Exam_JobMarkMessageLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>面试阅卷</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Label ID="lblMessage" runat="server" /><asp:Label ID="lblMessage2" runat="server" ForeColor="Red" /></div>
        <uc:WinMediaPlayer ID="WinMediaPlayer" runat="server" Visible="false" />
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvShowWrongQuestion_RowCommand" OnRowDataBound="gvShowWrongQuestion_RowDataBound">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="试题">
                    <ItemTemplate>
                        <div><asp:Label ID="lblTitle" runat="server" />（<asp:Label ID="lblNumber" runat="server" />）</div>
                        <div><asp:Label ID="lblA" runat="server" Text="A." /><asp:Label ID="lblAnswerA" runat="server" /><asp:Image ID="imgA" runat="server" Visible="false" /><asp:Button ID="btnA" runat="server" Text="播放" CommandName="a" Visible="false" /></div>
                        <div><asp:Label ID="lblB" runat="server" Text="B." /><asp:Label ID="lblAnswerB" runat="server" /><asp:Image ID="imgB" runat="server" Visible="false" /><asp:Button ID="btnB" runat="server" Text="播放" CommandName="b" Visible="false" /></div>
                        <div><asp:Label ID="lblC" runat="server" Text="C." Visible="false" /><asp:Label ID="lblAnswerC" runat="server" Visible="false" /><asp:Image ID="imgC" runat="server" Visible="false" /><asp:Button ID="btnC" runat="server" Text="播放" CommandName="c" Visible="false" /></div>
                        <div><asp:Label ID="lblD" runat="server" Text="D." Visible="false" /><asp:Label ID="lblAnswerD" runat="server" Visible="false" /><asp:Image ID="imgD" runat="server" Visible="false" /><asp:Button ID="btnD" runat="server" Text="播放" CommandName="d" Visible="false" /></div>
                        <div><asp:Label ID="lblE" runat="server" Text="E." Visible="false" /><asp:Label ID="lblAnswerE" runat="server" Visible="false" /><asp:Image ID="imgE" runat="server" Visible="false" /><asp:Button ID="btnE" runat="server" Text="播放" CommandName="e" Visible="false" /></div>
                        <div><asp:Label ID="lblF" runat="server" Text="F." Visible="false" /><asp:Label ID="lblAnswerF" runat="server" Visible="false" /><asp:Image ID="imgF" runat="server" Visible="false" /><asp:Button ID="btnF" runat="server" Text="播放" CommandName="f" Visible="false" /></div>
                        <div><asp:Label ID="lblG" runat="server" Text="G." Visible="false" /><asp:Label ID="lblAnswerG" runat="server" Visible="false" /><asp:Image ID="imgG" runat="server" Visible="false" /><asp:Button ID="btnG" runat="server" Text="播放" CommandName="g" Visible="false" /></div>
                        <div><asp:Label ID="lblH" runat="server" Text="H." Visible="false" /><asp:Label ID="lblAnswerH" runat="server" Visible="false" /><asp:Image ID="imgH" runat="server" Visible="false" /><asp:Button ID="btnH" runat="server" Text="播放" CommandName="h" Visible="false" /></div>
                        <div><asp:Label ID="lblQuestionAnswer" runat="server" /></div>
                        <div><asp:Label ID="lblUserAnswer" runat="server" Text="考生答案：" /><asp:Label ID="lblUAnswer" runat="server" ForeColor="Red" />
                            正确答案：<asp:Label ID="lblRAnswer" runat="server" /></div>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" HeaderText="题目" />
                <asp:BoundField DataField="Type" HeaderText="题型" />
                <asp:BoundField DataField="UserAnswer" HeaderText="考生答案" />
                <asp:BoundField DataField="Answer" HeaderText="正确答案" />
                <asp:BoundField DataField="ThemaID" HeaderText="编号" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
        <div>
            <asp:RadioButton ID="rbtnPass" runat="server" Text="面试通过" AutoPostBack="true" OnCheckedChanged="rbtnPass_CheckedChanged" />
            <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        </div>
    </form>
</body>
</html>
