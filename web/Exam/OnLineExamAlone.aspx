<%@ Page Language="C#" Inherits="Exam_OnLineExamAlone" ViewStateEncryptionMode="Always" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>在线考试</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        var examTimer = null;
        function showTime(s) {
            document.getElementById("spanTime").innerHTML = "剩余时间：" + Math.floor(s / 60) + "分" + (s % 60) + "秒";
        }
        // 开考：显示考试剩余时间（txtExamTime 为剩余秒数）
        function getExamTime() {
            var t = document.getElementById("txtExamTime");
            // 单独考试：剩余时间不超过考试结束时间（以服务器时间 GetTime.aspx 为准）
            var x = new XMLHttpRequest();
            x.open("GET", "GetTime.aspx", false);
            x.send(null);
            var left = Math.floor((new Date(document.getElementById("hideExamETime").value) - new Date(x.responseText.replace(/^\s+|\s+$/g, ""))) / 1000);
            if (left < parseInt(t.value, 10)) {
                t.value = left;
            }
            showTime(parseInt(t.value, 10));
        }
        // 每秒减少剩余时间（随回发保存在 txtExamTime 中），时间到自动交卷
        function setTimeEnd() {
            if (examTimer != null) {
                return;
            }
            examTimer = setInterval(function () {
                var t = document.getElementById("txtExamTime");
                var s = parseInt(t.value, 10) - 1;
                t.value = s;
                showTime(s);
                if (s <= 0) {
                    clearInterval(examTimer);
                    alert("考试时间到，系统自动交卷！");
                    var b = document.getElementById("btnEnd");
                    b.onclick = null;
                    b.click();
                }
            }, 1000);
        }
        // 已是最后一题：询问是否交卷
        function CheckEnd() {
            document.getElementById("btnEnd").click();
        }
        function showWrong(url) {
            window.open(url, "", "width=800,height=600,scrollbars=yes,resizable=yes");
        }
        // 每 10 秒把用去的时间记到成绩行（SaveUseTime.aspx 加上 passtime 秒）
        function SaveUseTime(examId) {
            setInterval(function () {
                var x = new XMLHttpRequest();
                x.open("GET", "SaveUseTime.aspx?userid=" + encodeURIComponent(document.getElementById("hideUserId").value) + "&examid=" + examId + "&passtime=10", true);
                x.send(null);
            }, 10000);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hideExamId" runat="server" />
        <asp:HiddenField ID="hideUserId" runat="server" />
        <asp:HiddenField ID="hideExamSTime" runat="server" />
        <asp:HiddenField ID="hideExamETime" runat="server" />
        <asp:HiddenField ID="hideTimeLeave" runat="server" />
        <asp:HiddenField ID="hideFullTime" runat="server" />
        <h3><asp:Label ID="lblExamName" runat="server" /></h3>
        <div><asp:Label ID="lblExamInfo" runat="server" /></div>
        <div>及格分数：<asp:Label ID="lblPassMark" runat="server" /> 允许重考次数：<asp:Label ID="lblExamCount" runat="server" /> 考试时长（分钟）：<asp:Label ID="lblExamTime" runat="server" /></div>
        <div><span id="spanTime"></span><asp:TextBox ID="txtExamTime" runat="server" /></div>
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
            <asp:Panel ID="PanelCloze" runat="server" Visible="false">
            <asp:Label ID="lblClozeNote" runat="server" Text="请按空格顺序填写答案：" />
            <asp:Label ID="lblCloze1" runat="server" Text="(1)" Visible="false" /><asp:TextBox ID="txtCloze1" runat="server" Visible="false" />
            <asp:Label ID="lblCloze2" runat="server" Text="(2)" Visible="false" /><asp:TextBox ID="txtCloze2" runat="server" Visible="false" />
            <asp:Label ID="lblCloze3" runat="server" Text="(3)" Visible="false" /><asp:TextBox ID="txtCloze3" runat="server" Visible="false" />
            <asp:Label ID="lblCloze4" runat="server" Text="(4)" Visible="false" /><asp:TextBox ID="txtCloze4" runat="server" Visible="false" />
            <asp:Label ID="lblCloze5" runat="server" Text="(5)" Visible="false" /><asp:TextBox ID="txtCloze5" runat="server" Visible="false" />
            <asp:Label ID="lblCloze6" runat="server" Text="(6)" Visible="false" /><asp:TextBox ID="txtCloze6" runat="server" Visible="false" />
            <asp:Label ID="lblCloze7" runat="server" Text="(7)" Visible="false" /><asp:TextBox ID="txtCloze7" runat="server" Visible="false" />
            <asp:Label ID="lblCloze8" runat="server" Text="(8)" Visible="false" /><asp:TextBox ID="txtCloze8" runat="server" Visible="false" />
            </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="PanelContent" runat="server" Visible="false">
            <div><asp:Label ID="lblProgress" runat="server" /></div>
        </asp:Panel>
        <div>
            <asp:Button ID="btnStart" runat="server" Text="开始考试" CssClass="conn_btn" OnClick="btnStart_Click" />
            <asp:Button ID="btnUp" runat="server" Text="上一题" Enabled="false" CssClass="invisible_btn" OnClick="btnUp_Click" />
            <asp:Button ID="btnNext" runat="server" Text="下一题" Enabled="false" CssClass="invisible_btn" OnClick="btnNext_Click" />
            <asp:Button ID="btnEnd" runat="server" Text="交卷" Enabled="false" CssClass="invisible_btn" OnClick="btnEnd_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="返回" CssClass="conn_btn" OnClick="btnReturn_Click" />
            <% if (ViewState["WrongId"] != null) { %><asp:Button ID="btnLock" runat="server" Text="查看错题" OnClick="btnLock_Click" /><% } %>
        </div>
    </form>
</body>
</html>
