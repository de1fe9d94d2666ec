<%@ Control Language="C#" Inherits="UserControls_SetHomeWork" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<script type="text/javascript" src="/js/CheckSelect.js"></script>
<div>
    <asp:ImageButton ID="ibrnStepOne" runat="server" AlternateText="①作业基本信息" OnClick="ibrnStepOne_Click" />
    <asp:ImageButton ID="ibtnStepTwo" runat="server" AlternateText="②科目题量设置" OnClick="ibtnStepTwo_Click" />
    <asp:Image ID="ibtnTwo" runat="server" AlternateText="→" Visible="false" />
    <asp:ImageButton ID="ibrnStepThree" runat="server" AlternateText="③分数设置" OnClick="ibrnStepOne0_Click" Visible="false" />
    <asp:ImageButton ID="btnGetQuestion" runat="server" AlternateText="④生成作业试题" OnClick="btnGetQuestion_Click" />
    <asp:ImageButton ID="btnEnd" runat="server" AlternateText="⑤完成" OnClick="btnEnd_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回列表" OnClick="btnReturn_Click" />
</div>
<asp:HiddenField ID="hidden" runat="server" />
<asp:Panel ID="PanelStepOne" runat="server">
    <table>
        <tr><td>作业名称：</td><td><asp:TextBox ID="txtName" runat="server" /><span style="color:red">*</span></td></tr>
        <tr><td>作业总分：</td><td><asp:TextBox ID="txtPassMark" runat="server" /></td></tr>
        <tr><td>分数设置方式：</td><td><asp:DropDownList ID="ddlSetMarkType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSetMarkType_SelectedIndexChanged">
            <asp:ListItem Value="1">统一设置分数</asp:ListItem>
            <asp:ListItem Value="2">按题型设置分数</asp:ListItem>
        </asp:DropDownList></td></tr>
        <tr><td>单选题数：</td><td><asp:TextBox ID="txtRadioNumber" runat="server" Text="0" /> 已设题数：<asp:Label ID="lblRadio" runat="server" Text="0" /></td></tr>
        <tr><td>多选题数：</td><td><asp:TextBox ID="txtCheckNumber" runat="server" Text="0" /> 已设题数：<asp:Label ID="lblCheck" runat="server" Text="0" /></td></tr>
        <tr><td>判断题数：</td><td><asp:TextBox ID="txtOptionsNumber" runat="server" Text="0" /> 已设题数：<asp:Label ID="lblOptions" runat="server" Text="0" /></td></tr>
        <tr><td>问答题数：</td><td><asp:TextBox ID="txtAnswerNumber" runat="server" Text="0" /> 已设题数：<asp:Label ID="lblAnswer" runat="server" Text="0" /></td></tr>
    </table>
    <asp:Button ID="btnAddBase" runat="server" Text="保存作业信息" OnClick="btnAddBase_Click" />
</asp:Panel>
<asp:Panel ID="PanelStepTwo" runat="server" Visible="false">
    <asp:Button ID="btnAddCourse" runat="server" Text="添加科目设置" OnClick="btnAddCourse_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:GridView ID="gvExemOptionsSetting" runat="server" AutoGenerateColumns="false" DataKeyNames="HomeWorkID,CourseID,ID"
        OnRowCommand="gvExemOptionsSetting_RowCommand" OnRowDataBound="gvExemOptionsSetting_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="科目" />
            <asp:BoundField DataField="RadioButtons" HeaderText="单选题" />
            <asp:BoundField DataField="CheckBoxs" HeaderText="多选题" />
            <asp:BoundField DataField="Opinions" HeaderText="判断题" />
            <asp:BoundField DataField="Answer" HeaderText="问答题" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:CheckBox ID="chkSel" runat="server" />
                    <asp:LinkButton ID="lbtnModify" runat="server" CommandName="modify" Text="修改" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="PanelAddCourse" runat="server" Visible="false">
    科目：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
        <asp:ListItem Value="0">请选择科目</asp:ListItem>
    </asp:DropDownList>
    <table>
        <tr><td></td><td>小计</td><td>容易</td><td>普通</td><td>困难</td><td>题库：小计</td><td>容易</td><td>普通</td><td>困难</td></tr>
        <tr><td>单选题</td>
            <td><asp:TextBox ID="txtRadioButtons" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtRadioEasy" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtRadioCommonly" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtRadioHard" runat="server" Text="0" Width="40px" /></td>
            <td><asp:Label ID="lbl4" runat="server" /></td><td><asp:Label ID="lbl1" runat="server" /></td><td><asp:Label ID="lbl2" runat="server" /></td><td><asp:Label ID="lbl3" runat="server" /></td></tr>
        <tr><td>多选题</td>
            <td><asp:TextBox ID="txtCheckBoxs" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtCheckEasy" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtCheckCommonly" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtCheckHard" runat="server" Text="0" Width="40px" /></td>
            <td><asp:Label ID="lbl8" runat="server" /></td><td><asp:Label ID="lbl5" runat="server" /></td><td><asp:Label ID="lbl6" runat="server" /></td><td><asp:Label ID="lbl7" runat="server" /></td></tr>
        <tr><td>判断题</td>
            <td><asp:TextBox ID="txtOpinions" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtOpinionsEasy" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtOpinionsCommonly" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtOpinionsHard" runat="server" Text="0" Width="40px" /></td>
            <td><asp:Label ID="lbl12" runat="server" /></td><td><asp:Label ID="lbl9" runat="server" /></td><td><asp:Label ID="lbl10" runat="server" /></td><td><asp:Label ID="lbl11" runat="server" /></td></tr>
        <tr><td>问答题</td>
            <td><asp:TextBox ID="txtAnswer" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtAnswerEasy" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtAnswerCommonly" runat="server" Text="0" Width="40px" /></td><td><asp:TextBox ID="txtAnswerHard" runat="server" Text="0" Width="40px" /></td>
            <td><asp:Label ID="lbl17" runat="server" /></td><td><asp:Label ID="lbl14" runat="server" /></td><td><asp:Label ID="lbl15" runat="server" /></td><td><asp:Label ID="lbl16" runat="server" /></td></tr>
        <tr><td>题库合计</td><td colspan="4"></td><td><asp:Label ID="lbl13" runat="server" /></td></tr>
    </table>
    <table>
        <tr><td></td><td>作业题数</td><td>已设题数</td><td>剩余题数</td></tr>
        <tr><td>单选题</td><td><asp:Label ID="lblNum1" runat="server" /></td><td><asp:Label ID="lblNum5" runat="server" /></td><td><asp:Label ID="lblNum9" runat="server" /><asp:Image ID="imgA" runat="server" AlternateText="" /></td></tr>
        <tr><td>多选题</td><td><asp:Label ID="lblNum2" runat="server" /></td><td><asp:Label ID="lblNum6" runat="server" /></td><td><asp:Label ID="lblNum10" runat="server" /><asp:Image ID="imgB" runat="server" AlternateText="" /></td></tr>
        <tr><td>判断题</td><td><asp:Label ID="lblNum3" runat="server" /></td><td><asp:Label ID="lblNum7" runat="server" /></td><td><asp:Label ID="lblNum11" runat="server" /><asp:Image ID="imgC" runat="server" AlternateText="" /></td></tr>
        <tr><td>问答题</td><td><asp:Label ID="lblNum4" runat="server" /></td><td><asp:Label ID="lblNum8" runat="server" /></td><td><asp:Label ID="lblNum12" runat="server" /><asp:Image ID="imgD" runat="server" AlternateText="" /></td></tr>
    </table>
    <asp:Button ID="btnAdd" runat="server" Text="保存" OnClick="btnAdd_Click" />
</asp:Panel>
<asp:Panel ID="PanelStepThree" runat="server" Visible="false">
    <table>
        <tr><td></td><td>题数</td><td>每题分数</td></tr>
        <tr><td>单选题</td><td><asp:TextBox ID="txtNum1" runat="server" ReadOnly="true" /></td><td><asp:TextBox ID="txtRadio" runat="server" Text="0" /></td></tr>
        <tr><td>多选题</td><td><asp:TextBox ID="txtNum2" runat="server" ReadOnly="true" /></td><td><asp:TextBox ID="txtCheck" runat="server" Text="0" /></td></tr>
        <tr><td>判断题</td><td><asp:TextBox ID="txtNum3" runat="server" ReadOnly="true" /></td><td><asp:TextBox ID="txtOptions" runat="server" Text="0" /></td></tr>
        <tr><td>问答题</td><td><asp:TextBox ID="txtNum4" runat="server" ReadOnly="true" /></td><td><asp:TextBox ID="txtAnswers" runat="server" Text="0" /></td></tr>
    </table>
    <asp:Button ID="btnAddMarkSet" runat="server" Text="保存分数" OnClick="btnAddMarkSet_Click" />
</asp:Panel>
<asp:Panel ID="PanelStepFour" runat="server" Visible="false">
    <asp:Button ID="btnSecond" runat="server" Text="重新生成" OnClick="btnSecond_Click" />
    <asp:Button ID="btnSave" runat="server" Text="保存试题" OnClick="btnSave_Click" />
    <asp:GridView ID="gvSameQuestion" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
        OnRowCommand="gvSameQuestion_RowCommand" OnRowDataBound="gvSameQuestion_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="科目" />
            <asp:BoundField DataField="Type" HeaderText="题型" />
            <asp:BoundField DataField="Difficulty" HeaderText="难度" />
            <asp:BoundField DataField="Question" HeaderText="试题" HtmlEncode="false" />
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
</asp:Panel>
