<%@ Page Language="C#" Inherits="ASP.Learn_LearnSCORM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SCORM课件</title>
</head>
<body>
    <form id="form1" runat="server">
    <table id="tableerr" runat="server"><tr><td>该课件没有可学习的内容！</td></tr></table>
    <asp:DataList ID="dlSCO" runat="server" DataKeyField="ID" OnItemCommand="dlSCO_ItemCommand" OnItemDataBound="dlSCO_ItemDataBound">
        <ItemTemplate>
            <asp:LinkButton ID="lbtnStudy" runat="server" CommandName="study" CommandArgument='<%# Eval("SCOEntryPoint") %>' Text='<%# Eval("Title") %>' />
        </ItemTemplate>
    </asp:DataList>
    </form>
</body>
</html>
