<%@ Page Language="C#" Inherits="Exam_OnLineHomeWork" ViewStateEncryptionMode="Always" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>在线作业</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Label ID="lblMessage" runat="server" /></div>
        <div><asp:Label ID="lblMark" runat="server" /></div>
        <asp:Panel ID="PanelMessage" runat="server" Visible="false">
            <div><asp:Label ID="lblType" runat="server" /></div>
            <div><asp:Label ID="lblNumber" runat="server" /><asp:Label ID="lblTitle" runat="server" /></div>
            <div><asp:Label ID="lblA" runat="server" Text="A." /><asp:RadioButton ID="rbtnA" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerA" runat="server" /><asp:Label ID="lblAnswerA" runat="server" /><asp:Image ID="imgA" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerA" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblB" runat="server" Text="B." /><asp:RadioButton ID="rbtnB" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerB" runat="server" /><asp:Label ID="lblAnswerB" runat="server" /><asp:Image ID="imgB" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerB" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblC" runat="server" Text="C." Visible="false" /><asp:RadioButton ID="rbtnC" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerC" runat="server" Visible="false" /><asp:Label ID="lblAnswerC" runat="server" Visible="false" /><asp:Image ID="imgC" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerC" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblD" runat="server" Text="D." Visible="false" /><asp:RadioButton ID="rbtnD" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerD" runat="server" Visible="false" /><asp:Label ID="lblAnswerD" runat="server" Visible="false" /><asp:Image ID="imgD" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerD" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblE" runat="server" Text="E." Visible="false" /><asp:RadioButton ID="rbtnE" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerE" runat="server" Visible="false" /><asp:Label ID="lblAnswerE" runat="server" Visible="false" /><asp:Image ID="imgE" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerE" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblF" runat="server" Text="F." Visible="false" /><asp:RadioButton ID="rbtnF" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerF" runat="server" Visible="false" /><asp:Label ID="lblAnswerF" runat="server" Visible="false" /><asp:Image ID="imgF" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerF" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblG" runat="server" Text="G." Visible="false" /><asp:RadioButton ID="rbtnG" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerG" runat="server" Visible="false" /><asp:Label ID="lblAnswerG" runat="server" Visible="false" /><asp:Image ID="imgG" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerG" runat="server" Visible="false" /></div>
            <div><asp:Label ID="lblH" runat="server" Text="H." Visible="false" /><asp:RadioButton ID="rbtnH" runat="server" GroupName="opt" Visible="false" /><asp:CheckBox ID="chkAnswerH" runat="server" Visible="false" /><asp:Label ID="lblAnswerH" runat="server" Visible="false" /><asp:Image ID="imgH" runat="server" Visible="false" /><uc:WinMediaPlayer ID="WinMediaPlayerH" runat="server" Visible="false" /></div>
            <div><asp:RadioButton ID="rbtnRight" runat="server" GroupName="tf" Visible="false" /><asp:Label ID="lblRight" runat="server" Text="正确" Visible="false" />
                <asp:RadioButton ID="rbtnWrong" runat="server" GroupName="tf" Visible="false" /><asp:Label ID="lblWrong" runat="server" Text="错误" Visible="false" /></div>
            <div><asp:Label ID="lblRequest" runat="server" Text="请在下面输入答案：" Visible="false" /><br /><asp:TextBox ID="txtAnswer" runat="server" TextMode="MultiLine" Rows="6" Columns="60" Visible="false" /></div>
        </asp:Panel>
        <asp:Panel ID="PanelContent" runat="server" Visible="false">
        </asp:Panel>
        <div>
            <asp:Button ID="btnStart" runat="server" Text="开始作业" OnClick="btnStart_Click" />
            <asp:Button ID="btnUp" runat="server" Text="上一题" Enabled="false" OnClick="btnUp_Click" />
            <asp:Button ID="btnNext" runat="server" Text="下一题" Enabled="false" OnClick="btnNext_Click" />
            <asp:Button ID="btnEnd" runat="server" Text="交作业" Enabled="false" OnClick="btnEnd_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
            <asp:Button ID="btnLock" runat="server" Text="查看错题" OnClick="btnLock_Click" />
        </div>
    </form>
</body>
</html>
