<%@ Page Language="C#" Inherits="ExamQuestionAddEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>试题维护</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
    <div>课程：<asp:DropDownList ID="ddlSubject" runat="server" /></div>
    <div>题型：<asp:DropDownList ID="ddlExerciseType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExerciseType_SelectedIndexChanged">
            <asp:ListItem Value="1">单选题</asp:ListItem>
            <asp:ListItem Value="2">多选题</asp:ListItem>
            <asp:ListItem Value="3">判断题</asp:ListItem>
            <asp:ListItem Value="4">问答题</asp:ListItem>
            <asp:ListItem Value="5">填空题</asp:ListItem>
        </asp:DropDownList>
        <asp:Label ID="lblClozeNote" runat="server" Visible="false" Text="题目中每个空用（）标出，下面按顺序填写各空的答案，空的个数即答案个数。" /></div>
    <div>难度：<asp:DropDownList ID="ddlDifficulty" runat="server">
            <asp:ListItem Value="0">请选择</asp:ListItem>
            <asp:ListItem Value="1">容易</asp:ListItem>
            <asp:ListItem Value="2">普通</asp:ListItem>
            <asp:ListItem Value="3">困难</asp:ListItem>
        </asp:DropDownList>
        状态：<asp:DropDownList ID="ddlState" runat="server">
            <asp:ListItem Value="1">可用</asp:ListItem>
            <asp:ListItem Value="0">停用</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtMark" runat="server" /></div>
    <div>题目：<asp:TextBox ID="txtQuestion" runat="server" TextMode="MultiLine" Rows="4" Width="500px" /></div>
    <asp:Panel ID="PanelType" runat="server">
        答案个数：<asp:DropDownList ID="ddlOption" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOption_SelectedIndexChanged">
            <asp:ListItem Value="1">1</asp:ListItem>
            <asp:ListItem Value="2">2</asp:ListItem>
            <asp:ListItem Value="3">3</asp:ListItem>
            <asp:ListItem Value="4" Selected="True">4</asp:ListItem>
            <asp:ListItem Value="5">5</asp:ListItem>
            <asp:ListItem Value="6">6</asp:ListItem>
            <asp:ListItem Value="7">7</asp:ListItem>
            <asp:ListItem Value="8">8</asp:ListItem>
        </asp:DropDownList>
        <asp:Label ID="lblMesg" runat="server" Text="选项类型：" />
        <asp:DropDownList ID="ddlOptionType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOptionType_SelectedIndexChanged">
            <asp:ListItem Value="1">文字</asp:ListItem>
            <asp:ListItem Value="2">图片</asp:ListItem>
            <asp:ListItem Value="3">语音</asp:ListItem>
        </asp:DropDownList>
        <asp:Label ID="Label2" runat="server" Visible="false" Text="图片选项：选择 GIF 图片后点“上传”。" />
        <asp:Label ID="lblSound" runat="server" Visible="false" Text="语音选项：选择 MP3 或 WAV 文件后点“上传”。" />
    </asp:Panel>
    <asp:Panel ID="PanelQuestion" runat="server">
        <div>A. <asp:TextBox ID="txtAnswer1" runat="server" Width="400px" />
            <asp:FileUpload ID="FileUploadA" runat="server" Visible="false" /> <asp:Button ID="btnAddA" runat="server" Text="上传" Visible="false" OnClick="btnAddA_Click" />
            <asp:Image ID="ImgA" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerB" runat="server" Text="B." /> <asp:TextBox ID="txtAnswer2" runat="server" Width="400px" />
            <asp:FileUpload ID="FileUploadB" runat="server" Visible="false" /> <asp:Button ID="btnAddB" runat="server" Text="上传" Visible="false" OnClick="btnAddB_Click" />
            <asp:Image ID="ImgB" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerC" runat="server" Text="C." /> <asp:TextBox ID="txtAnswer3" runat="server" Width="400px" />
            <asp:FileUpload ID="FileUploadC" runat="server" Visible="false" /> <asp:Button ID="btnAddC" runat="server" Text="上传" Visible="false" OnClick="btnAddC_Click" />
            <asp:Image ID="ImgC" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerD" runat="server" Text="D." /> <asp:TextBox ID="txtAnswer4" runat="server" Width="400px" />
            <asp:FileUpload ID="FileUploadD" runat="server" Visible="false" /> <asp:Button ID="btnAddD" runat="server" Text="上传" Visible="false" OnClick="btnAddD_Click" />
            <asp:Image ID="ImgD" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerE" runat="server" Text="E." Visible="false" /> <asp:TextBox ID="txtAnswer5" runat="server" Width="400px" Visible="false" />
            <asp:FileUpload ID="FileUploadE" runat="server" Visible="false" /> <asp:Button ID="btnAddE" runat="server" Text="上传" Visible="false" OnClick="btnAddE_Click" />
            <asp:Image ID="ImgE" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerF" runat="server" Text="F." Visible="false" /> <asp:TextBox ID="txtAnswer6" runat="server" Width="400px" Visible="false" />
            <asp:FileUpload ID="FileUploadF" runat="server" Visible="false" /> <asp:Button ID="btnAddF" runat="server" Text="上传" Visible="false" OnClick="btnAddF_Click" />
            <asp:Image ID="ImgF" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerG" runat="server" Text="G." Visible="false" /> <asp:TextBox ID="txtAnswer7" runat="server" Width="400px" Visible="false" />
            <asp:FileUpload ID="FileUploadG" runat="server" Visible="false" /> <asp:Button ID="btnAddG" runat="server" Text="上传" Visible="false" OnClick="btnAddG_Click" />
            <asp:Image ID="ImgG" runat="server" Visible="false" Width="160px" /></div>
        <div><asp:Label ID="lblAnswerH" runat="server" Text="H." Visible="false" /> <asp:TextBox ID="txtAnswer8" runat="server" Width="400px" Visible="false" />
            <asp:FileUpload ID="FileUploadH" runat="server" Visible="false" /> <asp:Button ID="btnAddH" runat="server" Text="上传" Visible="false" OnClick="btnAddH_Click" />
            <asp:Image ID="ImgH" runat="server" Visible="false" Width="160px" /></div>
    </asp:Panel>
    <asp:Panel ID="PanelRbtn" runat="server">
        正确答案：<asp:RadioButton ID="rbtnA" runat="server" GroupName="Answer" />A
        <asp:RadioButton ID="rbtnB" runat="server" GroupName="Answer" />B
        <asp:RadioButton ID="rbtnC" runat="server" GroupName="Answer" /><asp:Label ID="lblRbC" runat="server" Text="C" />
        <asp:RadioButton ID="rbtnD" runat="server" GroupName="Answer" /><asp:Label ID="lblRbD" runat="server" Text="D" />
        <asp:RadioButton ID="rbtnE" runat="server" GroupName="Answer" Visible="false" /><asp:Label ID="lblRbE" runat="server" Text="E" Visible="false" />
        <asp:RadioButton ID="rbtnF" runat="server" GroupName="Answer" Visible="false" /><asp:Label ID="lblRbF" runat="server" Text="F" Visible="false" />
        <asp:RadioButton ID="rbtnG" runat="server" GroupName="Answer" Visible="false" /><asp:Label ID="lblRbG" runat="server" Text="G" Visible="false" />
        <asp:RadioButton ID="rbtnH" runat="server" GroupName="Answer" Visible="false" /><asp:Label ID="lblRbH" runat="server" Text="H" Visible="false" />
    </asp:Panel>
    <asp:Panel ID="PanelCheck" runat="server" Visible="false">
        正确答案：<asp:CheckBox ID="chkA" runat="server" />A
        <asp:CheckBox ID="chkB" runat="server" />B
        <asp:CheckBox ID="chkC" runat="server" /><asp:Label ID="lblC" runat="server" Text="C" />
        <asp:CheckBox ID="chkD" runat="server" /><asp:Label ID="lblD" runat="server" Text="D" />
        <asp:CheckBox ID="chkE" runat="server" Visible="false" /><asp:Label ID="lblE" runat="server" Text="E" Visible="false" />
        <asp:CheckBox ID="chkF" runat="server" Visible="false" /><asp:Label ID="lblF" runat="server" Text="F" Visible="false" />
        <asp:CheckBox ID="chkG" runat="server" Visible="false" /><asp:Label ID="lblG" runat="server" Text="G" Visible="false" />
        <asp:CheckBox ID="chkH" runat="server" Visible="false" /><asp:Label ID="lblH" runat="server" Text="H" Visible="false" />
    </asp:Panel>
    <asp:Panel ID="PanelAnswer" runat="server" Visible="false">
        正确答案：<asp:RadioButton ID="rbtnRight" runat="server" GroupName="RightWrong" Text="对" />
        <asp:RadioButton ID="rbtnWrong" runat="server" GroupName="RightWrong" Text="错" />
    </asp:Panel>
    <asp:Panel ID="PanelText" runat="server" Visible="false">
        参考答案：<asp:TextBox ID="txtText" runat="server" TextMode="MultiLine" Rows="4" Width="500px" />
    </asp:Panel>
    <div>试题解析：<asp:TextBox ID="txtParse" runat="server" TextMode="MultiLine" Rows="2" Width="500px" /></div>
    <div>备注：<asp:TextBox ID="txtRemark" runat="server" Width="500px" /></div>
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <asp:GridView ID="gvExamQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID" OnRowCommand="gvExamQuestion_RowCommand" OnRowDataBound="gvExamQuestion_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnModify" runat="server" CommandName="modify" Text="修改" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ThemaID" HeaderText="编号" />
            <asp:BoundField DataField="Question" HeaderText="题目" />
            <asp:BoundField DataField="Type" HeaderText="题型" />
            <asp:BoundField DataField="Answer" HeaderText="答案" />
            <asp:BoundField DataField="Difficulty" HeaderText="难度" />
            <asp:BoundField DataField="State" HeaderText="状态" />
            <asp:BoundField DataField="CreateTime" HeaderText="创建时间" />
            <asp:BoundField DataField="Parse" HeaderText="试题解析" />
            <asp:BoundField DataField="Remark" HeaderText="备注" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
