<%@ Control Language="C#" Inherits="UserControls_QuestionAdd" %>
<div>我要提问</div>
类别：<asp:DropDownList ID="ddlClass" runat="server" /><br />
标题：<asp:TextBox ID="txtTitle" runat="server" MaxLength="200" /><br />
内容：<asp:TextBox ID="tbxMess1" runat="server" TextMode="MultiLine" Rows="6" Columns="50" />
<div>
    <asp:Button ID="btnOk" runat="server" Text="提交" OnClick="btnOk_Click" />
    <asp:Button ID="btnReset" runat="server" Text="取消" OnClick="btnReset_Click" />
</div>
