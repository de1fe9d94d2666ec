<%@ Control Language="C#" Inherits="UserControls_StudyNotesAdd" %>
<div>学习笔记：</div>
<asp:TextBox ID="tbxMess" runat="server" TextMode="MultiLine" Rows="6" Columns="50" />
<div>
    <asp:Button ID="btnOk" runat="server" Text="保存" OnClick="btnOk_Click" />
    <asp:Button ID="btnReset" runat="server" Text="取消" OnClick="btnReset_Click" />
</div>
