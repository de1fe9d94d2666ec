<%@ Page Language="C#" Inherits="Install_Setup" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>系统安装设置</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hfLogin" runat="server" />
    <asp:Wizard ID="Wizard1" runat="server" OnActiveStepChanged="Wizard1_ActiveStepChanged"
        StartNextButtonText="下一步" StepNextButtonText="下一步" StepPreviousButtonText="上一步"
        FinishPreviousButtonText="上一步" FinishCompleteButtonText="完成">
        <WizardSteps>
            <asp:WizardStep ID="stepStart" runat="server" Title="开始">
                管理密码：<asp:TextBox ID="txtPWD" runat="server" TextMode="Password" />
                <asp:Button ID="btnEnterPWD" runat="server" Text="确定" OnClick="btnEnterPWD_Click" />
                <asp:Button ID="btnEditPWD" runat="server" Text="修改密码" Visible="false" OnClick="btnEditPWD_Click" />
                <div id="divNewPWD" runat="server" visible="false">
                    新密码：<asp:TextBox ID="txtNewPWD" runat="server" TextMode="Password" /><br />
                    确认新密码：<asp:TextBox ID="txtNewPWD2" runat="server" TextMode="Password" /><br />
                    <asp:Button ID="btnSavePWD" runat="server" Text="保存密码" OnClick="btnSavePWD_Click" />
                </div>
            </asp:WizardStep>
            <asp:WizardStep ID="stepDB" runat="server" Title="数据库">
                服务器：<asp:TextBox ID="txtDBServer" runat="server" /><br />
                数据库：<asp:TextBox ID="txtDBName" runat="server" /><br />
                用户名：<asp:TextBox ID="txtDBUser" runat="server" /><br />
                密码：<asp:TextBox ID="txtDBPWD" runat="server" /><br />
                <asp:Button ID="btnTestConn" runat="server" Text="测试并保存" OnClick="btnTestConn_Click" />
                <asp:Label ID="lblTestConn" runat="server" />
            </asp:WizardStep>
            <asp:WizardStep ID="stepSA" runat="server" Title="权限服务器">
                服务器：<asp:TextBox ID="txtSAServer" runat="server" /><br />
                端口：<asp:TextBox ID="txtSAServerPort" runat="server" /><br />
                <asp:Button ID="btnTestSAConn" runat="server" Text="测试并保存" OnClick="btnTestSAConn_Click" />
                <asp:Label ID="lblTestSAConn" runat="server" />
            </asp:WizardStep>
            <asp:WizardStep ID="stepUpload" runat="server" Title="上传服务器">
                服务器：<asp:TextBox ID="txtUploadServer" runat="server" /><br />
                端口：<asp:TextBox ID="txtUploadServerPort" runat="server" /><br />
                <asp:Button ID="btnSaveUpload" runat="server" Text="保存" OnClick="btnSaveUpload_Click" />
            </asp:WizardStep>
            <asp:WizardStep ID="stepReg" runat="server" Title="注册">
                公司名称：<asp:TextBox ID="txtCompanyName" runat="server" /><br />
                序列号：<asp:TextBox ID="txtSNo" runat="server" /><br />
                <asp:Button ID="btnReg" runat="server" Text="保存" OnClick="btnReg_Click" />
            </asp:WizardStep>
            <asp:WizardStep ID="stepFolder" runat="server" Title="文件夹">
                错误日志文件夹：<asp:TextBox ID="txtErrFolder" runat="server" /><br />
                图表图片文件夹：<asp:TextBox ID="txtChartFolder" runat="server" /><br />
                <asp:Button ID="btnSaveFolder" runat="server" Text="保存" OnClick="btnSaveFolder_Click" />
            </asp:WizardStep>
            <asp:WizardStep ID="stepMedia" runat="server" Title="流媒体">
                使用流媒体服务器：<asp:RadioButton ID="rbtnMediaYes" runat="server" GroupName="media" Text="是" />
                <asp:RadioButton ID="rbtnMediaNo" runat="server" GroupName="media" Text="否" /><br />
                流媒体地址：<asp:TextBox ID="txtMediaURL" runat="server" /><br />
                <asp:Button ID="btnSaveMediaURL" runat="server" Text="测试并保存" OnClick="btnSaveMediaURL_Click" /><br />
                <iframe id="LearnPanel" runat="server" width="400" height="300" frameborder="0"></iframe>
            </asp:WizardStep>
        </WizardSteps>
    </asp:Wizard>
    </form>
</body>
</html>
