<%@ Page Language="C#" Inherits="Knowledge_KnowledgeInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识详情</title>
    <script type="text/javascript">
        function RefreshImage() {
            document.getElementById("imgCode").src = "../VerifyCode.aspx?t=" + new Date().getTime();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblTitle" runat="server" /></h3>
    类别：<asp:Label ID="lblSortName" runat="server" />
    作者：<asp:HyperLink ID="hlkUserName" runat="server" />
    发布时间：<asp:Label ID="lblPublishTime" runat="server" />
    点击数：<asp:Label ID="lblClickRate" runat="server" />
    <div><asp:Label ID="lblContent" runat="server" /></div>
    <asp:Panel ID="panelAttachmentList" runat="server">
        附件：
        <asp:Repeater ID="rptAttachmentList" runat="server">
            <ItemTemplate><a href='<%# "/Upload/KnowledgeAdjunct/" + HttpUtility.UrlPathEncode(System.IO.Path.GetFileName(Eval("Address").ToString().Replace("\\", "/"))) %>' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a>（<%# Eval("Size") %>KB）<br /></ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <asp:Button ID="btnTransfer" runat="server" Text="申请转为企业知识" OnClick="btnTransfer_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <h4>评论</h4>
    <asp:DataList ID="dlCommentList" runat="server" DataKeyField="ID" OnItemCommand="dlCommentList_ItemCommand" OnItemDataBound="dlCommentList_ItemDataBound">
        <ItemTemplate>
            <asp:Label ID="lblUser" runat="server" /><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" />
            （<%# Eval("CreateTime") %>）：<%# HttpUtility.HtmlEncode(Eval("Content")) %>
            <asp:LinkButton ID="lkbtnReply" runat="server" CommandName="select" Text="回复" />
            <br />作者回复：<asp:TextBox ID="txtReply" runat="server" ReadOnly="true" BorderStyle="None" Width="500px" Text='<%# Eval("Reply") %>' />
        </ItemTemplate>
    </asp:DataList>
    <a name="txtContent"></a>
    <textarea id="txtContent" runat="server" rows="5" cols="60"></textarea><br />
    验证码：<asp:TextBox ID="tbxCode" runat="server" MaxLength="4" Width="60px" />
    <img id="imgCode" src="../VerifyCode.aspx" alt="验证码" onclick="RefreshImage();" title="看不清？换一张" />
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
    </form>
</body>
</html>
