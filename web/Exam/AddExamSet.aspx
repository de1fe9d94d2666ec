<%@ Page Language="C#" Inherits="Exam_AddExamSet" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程考试设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 填写某题型某难度的题数时，向 QuestionNumCheck.aspx 查询所选课程（hidden）的题库够不够（不够时答 -1），
        // 再把该题型三个难度之和写入只读的总数框。
        function CheckNum(box, type, difficult, totalId) {
            var courseId = document.getElementById("hidden").value;
            if (box.value == "") box.value = "0";
            if (courseId != "") {
                var x = new XMLHttpRequest();
                x.open("GET", "QuestionNumCheck.aspx?Num=" + encodeURIComponent(box.value) + "&CourseID=" + courseId + "&Type=" + type + "&Difficult=" + difficult, false);
                x.send(null);
                if (x.responseText == "-1") {
                    alert("题库中该类试题数量不足，请重新设置！");
                    box.value = "0";
                }
            }
            var total = document.getElementById(totalId);
            var sum = 0;
            var boxes = box.parentNode.parentNode.getElementsByTagName("input");
            for (var i = 0; i < boxes.length; i++) {
                if (boxes[i] != total) sum += parseInt(boxes[i].value, 10) || 0;
            }
            total.value = sum;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table id="tableTitle" runat="server" visible="false">
        <tr><td>课程考试设置 <asp:Button ID="btnReturn" runat="server" Text="返回" Visible="false" OnClick="btnReturn_Click" /></td></tr>
    </table>
    <asp:HiddenField ID="hidden" runat="server" />
    <asp:Panel ID="PanelStepOne" runat="server">
        <h3>第一步：基本设置</h3>
        <div>课程：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
                <asp:ListItem Value="0">请选择课程</asp:ListItem>
            </asp:DropDownList></div>
        <div>重考：<asp:DropDownList ID="ddlType" runat="server">
                <asp:ListItem Value="1">允许重考</asp:ListItem>
                <asp:ListItem Value="2">不许重考</asp:ListItem>
            </asp:DropDownList>
            重考次数：<asp:TextBox ID="txtReExam" runat="server" Width="40px" /></div>
        <div>及格分数：<asp:TextBox ID="txtPassMark" runat="server" Width="40px" />（满分 100）</div>
        <div>考试时间：<asp:TextBox ID="txtTime" runat="server" Width="40px" /> 分钟</div>
        <div>考试期限：<asp:TextBox ID="txtDate" runat="server" Width="40px" /> 天</div>
        <div>分数设置：<asp:DropDownList ID="ddlSetMarkType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSetMarkType_SelectedIndexChanged">
                <asp:ListItem Value="1">统一设置（每题 100/题数 分）</asp:ListItem>
                <asp:ListItem Value="2">按题型设置每题分数</asp:ListItem>
            </asp:DropDownList></div>
        <div>出题方式：<asp:DropDownList ID="ddlGetType" runat="server">
                <asp:ListItem Value="1">随机试题</asp:ListItem>
                <asp:ListItem Value="2">统一试题</asp:ListItem>
            </asp:DropDownList></div>
        <div>交卷后显示答案：<asp:RadioButton ID="rbtnYes" runat="server" GroupName="ShowAnswer" Text="是" />
            <asp:RadioButton ID="rbtnNo" runat="server" GroupName="ShowAnswer" Text="否" Checked="true" /></div>
        <div>允许练习：<asp:RadioButton ID="rbtnY" runat="server" GroupName="Exercise" Text="是" />
            <asp:RadioButton ID="rbtnN" runat="server" GroupName="Exercise" Text="否" Checked="true" /></div>
        <asp:ImageButton ID="ibtnStepTwo" runat="server" AlternateText="下一步" OnClick="ibtnStepTwo_Click" />
    </asp:Panel>
    <asp:Panel ID="PanelStepTwo" runat="server" Visible="false">
        <h3>第二步：各题型题数（题库共 <asp:Label ID="lbl13" runat="server" Text="0" /> 道可用试题）</h3>
        <table border="1">
            <tr><th>题型</th><th>容易</th><th>普通</th><th>困难</th><th>合计</th></tr>
            <tr><td>单选题</td><td><asp:TextBox ID="txtRadioEasy" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 1, 1, 'txtRadioButtons')" />（题库 <asp:Label ID="lbl1" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtRadioCommonly" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 1, 2, 'txtRadioButtons')" />（题库 <asp:Label ID="lbl2" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtRadioHard" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 1, 3, 'txtRadioButtons')" />（题库 <asp:Label ID="lbl3" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtRadioButtons" runat="server" Text="0" Width="40px" />（题库 <asp:Label ID="lbl4" runat="server" Text="0" />）</td></tr>
            <tr><td>多选题</td><td><asp:TextBox ID="txtCheckEasy" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 2, 1, 'txtCheckBoxs')" />（题库 <asp:Label ID="lbl5" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtCheckCommonly" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 2, 2, 'txtCheckBoxs')" />（题库 <asp:Label ID="lbl6" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtCheckHard" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 2, 3, 'txtCheckBoxs')" />（题库 <asp:Label ID="lbl7" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtCheckBoxs" runat="server" Text="0" Width="40px" />（题库 <asp:Label ID="lbl8" runat="server" Text="0" />）</td></tr>
            <tr><td>判断题</td><td><asp:TextBox ID="txtOpinionsEasy" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 3, 1, 'txtOpinions')" />（题库 <asp:Label ID="lbl9" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtOpinionsCommonly" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 3, 2, 'txtOpinions')" />（题库 <asp:Label ID="lbl10" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtOpinionsHard" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 3, 3, 'txtOpinions')" />（题库 <asp:Label ID="lbl11" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtOpinions" runat="server" Text="0" Width="40px" />（题库 <asp:Label ID="lbl12" runat="server" Text="0" />）</td></tr>
            <tr><td>问答题</td><td><asp:TextBox ID="txtAnswerEasy" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 4, 1, 'txtAnswer')" />（题库 <asp:Label ID="lbl14" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtAnswerCommonly" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 4, 2, 'txtAnswer')" />（题库 <asp:Label ID="lbl15" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtAnswerHard" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 4, 3, 'txtAnswer')" />（题库 <asp:Label ID="lbl16" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtAnswer" runat="server" Text="0" Width="40px" />（题库 <asp:Label ID="lbl17" runat="server" Text="0" />）</td></tr>
            <tr><td>填空题</td><td><asp:TextBox ID="txtClozeEasy" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 5, 1, 'txtCloze')" />（题库 <asp:Label ID="lblClozeEasy" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtClozeCommon" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 5, 2, 'txtCloze')" />（题库 <asp:Label ID="lblClozeCommon" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtClozeHard" runat="server" Text="0" Width="40px" onchange="CheckNum(this, 5, 3, 'txtCloze')" />（题库 <asp:Label ID="lblClozeHard" runat="server" Text="0" />）</td><td><asp:TextBox ID="txtCloze" runat="server" Text="0" Width="40px" />（题库 <asp:Label ID="lblClozeSum" runat="server" Text="0" />）</td></tr>
        </table>
        <asp:ImageButton ID="ibrnStepOne" runat="server" AlternateText="上一步" OnClick="ibrnStepOne_Click" />
        <asp:ImageButton ID="ibrnStepThree" runat="server" AlternateText="下一步：题目分数" Visible="false" OnClick="ibrnStepOne0_Click" />
        <asp:ImageButton ID="ibtnStepFour" runat="server" AlternateText="下一步：保存" OnClick="ibrnStepOne1_Click" />
    </asp:Panel>
    <asp:Panel ID="PanelStepThree" runat="server" Visible="false">
        <h3>第三步：各题型每题分数（总分须为 100）</h3>
        <table border="1">
            <tr><td>单选题</td><td>每题 <asp:TextBox ID="txtRadio" runat="server" Text="0" Width="40px" /> 分</td><td>共 <asp:TextBox ID="txtNum1" runat="server" Text="0" Width="40px" ReadOnly="true" /> 题</td></tr>
            <tr><td>多选题</td><td>每题 <asp:TextBox ID="txtCheck" runat="server" Text="0" Width="40px" /> 分</td><td>共 <asp:TextBox ID="txtNum2" runat="server" Text="0" Width="40px" ReadOnly="true" /> 题</td></tr>
            <tr><td>判断题</td><td>每题 <asp:TextBox ID="txtOptions" runat="server" Text="0" Width="40px" /> 分</td><td>共 <asp:TextBox ID="txtNum3" runat="server" Text="0" Width="40px" ReadOnly="true" /> 题</td></tr>
            <tr><td>问答题</td><td>每题 <asp:TextBox ID="txtAnswers" runat="server" Text="0" Width="40px" /> 分</td><td>共 <asp:TextBox ID="txtNum4" runat="server" Text="0" Width="40px" ReadOnly="true" /> 题</td></tr>
            <tr><td>填空题</td><td>每题 <asp:TextBox ID="txtClozes" runat="server" Text="0" Width="40px" /> 分</td><td>共 <asp:TextBox ID="txtNum5" runat="server" Text="0" Width="40px" ReadOnly="true" /> 题</td></tr>
        </table>
        <asp:ImageButton ID="ibtnBackTwo" runat="server" AlternateText="上一步" OnClick="ibtnStepTwo_Click" />
        <asp:ImageButton ID="ibtnStepFour2" runat="server" AlternateText="下一步" OnClick="ibrnStepOne1_Click" />
    </asp:Panel>
    <asp:Panel ID="PanelStepFour" runat="server" Visible="false">
        <h3>第四步：保存设置</h3>
        <asp:ImageButton ID="ibtnTwo" runat="server" AlternateText="上一步：题目分数" Visible="false" OnClick="ibrnStepOne0_Click" />
        <asp:ImageButton ID="ibtnBackCounts" runat="server" AlternateText="上一步：题数" OnClick="ibtnStepTwo_Click" />
        <asp:ImageButton ID="btnAdd" runat="server" AlternateText="保存" OnClick="btnAdd_Click" />
    </asp:Panel>
    </form>
</body>
</html>
