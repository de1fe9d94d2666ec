<%@ Page Language="C#" Inherits="Course_CourseEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程基本信息</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
    <table>
        <tr>
            <td>课程名称：</td>
            <td><asp:TextBox ID="txtName" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="请填写课程名称！" Display="None" /></td>
        </tr>
        <tr>
            <td>课程类别：</td>
            <td><asp:DropDownList ID="ddlTypeID" runat="server" />
                <asp:CompareValidator ID="cvType" runat="server" ControlToValidate="ddlTypeID" ValueToCompare="0" Operator="NotEqual" ErrorMessage="请选择课程类别！" Display="None" /></td>
        </tr>
        <tr>
            <td>标准课时(分钟)：</td>
            <td><asp:TextBox ID="txtMinutes" runat="server" />
                <asp:RequiredFieldValidator ID="rfvMinutes" runat="server" ControlToValidate="txtMinutes" ErrorMessage="请填写标准课时！" Display="None" />
                <asp:CompareValidator ID="cvMinutes" runat="server" ControlToValidate="txtMinutes" Type="Integer" Operator="DataTypeCheck" ErrorMessage="标准课时须为整数！" Display="None" /></td>
        </tr>
        <tr>
            <td>费用：</td>
            <td><asp:TextBox ID="txtCost" runat="server" Text="0" />
                <asp:RequiredFieldValidator ID="rfvCost" runat="server" ControlToValidate="txtCost" ErrorMessage="请填写费用！" Display="None" />
                <asp:CompareValidator ID="cvCost" runat="server" ControlToValidate="txtCost" Type="Double" Operator="DataTypeCheck" ErrorMessage="费用须为数字！" Display="None" /></td>
        </tr>
        <tr>
            <td>积分：</td>
            <td><asp:TextBox ID="txtPoint" runat="server" Text="0" />
                <asp:RequiredFieldValidator ID="rfvPoint" runat="server" ControlToValidate="txtPoint" ErrorMessage="请填写积分！" Display="None" />
                <asp:CompareValidator ID="cvPoint" runat="server" ControlToValidate="txtPoint" Type="Integer" Operator="DataTypeCheck" ErrorMessage="积分须为整数！" Display="None" /></td>
        </tr>
        <tr>
            <td>学分：</td>
            <td><asp:TextBox ID="txtCredit" runat="server" Text="0" />
                <asp:RequiredFieldValidator ID="rfvCredit" runat="server" ControlToValidate="txtCredit" ErrorMessage="请填写学分！" Display="None" />
                <asp:CompareValidator ID="cvCredit" runat="server" ControlToValidate="txtCredit" Type="Integer" Operator="DataTypeCheck" ErrorMessage="学分须为整数！" Display="None" /></td>
        </tr>
        <tr>
            <td>可以申请：</td>
            <td><asp:RadioButtonList ID="rbtIsCanApply" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Text="是" Value="1" Selected="True" />
                    <asp:ListItem Text="否" Value="0" />
                </asp:RadioButtonList></td>
        </tr>
        <tr>
            <td>要求考试：</td>
            <td><asp:RadioButtonList ID="rbtIsMustExam" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbtIsMustExam_SelectedIndexChanged">
                    <asp:ListItem Text="是" Value="1" />
                    <asp:ListItem Text="否" Value="0" Selected="True" />
                </asp:RadioButtonList></td>
        </tr>
        <tr>
            <td>状态：</td>
            <td><asp:RadioButtonList ID="rbtState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbtState_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>课程图片：</td>
            <td><img id="imgView" runat="server" src="../Upload/CourseImage/noimage.gif" alt="课程图片" width="95" height="121" />
                <input type="file" id="fileImg" runat="server" /></td>
        </tr>
        <tr>
            <td>课程描述：</td>
            <td><asp:TextBox ID="txtDescrip" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td>
        </tr>
        <tr>
            <td>备注：</td>
            <td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="2" Columns="50" /></td>
        </tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" CausesValidation="false" />
    </form>
</body>
</html>
