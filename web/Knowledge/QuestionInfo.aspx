<%@ Page Language="C#" Inherits="Questions_QuestionsInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>问题详情</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblTitle" runat="server" /></h3>
    <div>
        类别：<asp:Label ID="lblSortName" runat="server" />
        提问人：<asp:HyperLink ID="hlkUserName" runat="server" />
        提问时间：<asp:Label ID="lblPublishTime" runat="server" />
        状态：<asp:Label ID="lblIsEnd" runat="server" />
        <asp:TextBox ID="txtUserID" runat="server" />
    </div>
    <div><asp:Label ID="lblContent" runat="server" /></div>
    <asp:Repeater ID="rptQuestionAddition" runat="server">
        <ItemTemplate><div>问题补充：<%# Eval("Content") %></div></ItemTemplate>
    </asp:Repeater>
    <span id="questionsAttatch" runat="server"><asp:LinkButton ID="lkbQuestionsAttatch" runat="server" Text="补充问题" OnClick="lkbQuestionsAttatch_Click" /></span>
    <asp:Panel ID="panelQuestionsAttatch" runat="server">
        <textarea id="txtContentQA" runat="server" rows="4" cols="60"></textarea>
        <asp:Button ID="btnOK" runat="server" Text="确定" OnClick="btnOK_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </asp:Panel>
    <div>
        <asp:Button ID="btnTransferQuestions" runat="server" Text="转为个人知识" OnClick="btnTransferQuestions_Click" />
        <asp:Button ID="btn_returnList" runat="server" Text="返回" OnClick="btn_returnList_Click" />
    </div>
    <asp:Panel ID="panelBestAnswer" runat="server">
        <h4>最佳答案</h4>
        <div><asp:Label ID="lblBestAnswer" runat="server" /></div>
        回答人：<asp:Label ID="lblUser_B" runat="server" /> 回答时间：<asp:Label ID="lblQuestionTime_B" runat="server" />
    </asp:Panel>
    <asp:Panel ID="panelTrueAnswer" runat="server">
        <h4>采纳的答案</h4>
        <asp:Repeater ID="rptTrueAnswer" runat="server" OnItemDataBound="rptTrueAnswer_ItemDataBound">
            <ItemTemplate>
                <div><%# Eval("Content") %> 回答人：<asp:Label ID="lblUserName" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /> <%# Eval("CommentTime") %></div>
            </ItemTemplate>
        </asp:Repeater>
    </asp:Panel>
    <h4>全部回答</h4>
    <asp:DataList ID="dlAnswerList" runat="server" DataKeyField="ID" OnItemDataBound="dlAnswerList_ItemDataBound" OnItemCommand="dlAnswerList_ItemCommand">
        <ItemTemplate>
            <asp:Label ID="lblUser" runat="server" /><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" />：
            <asp:Label ID="lblComment" runat="server" Text='<%# Eval("Content") %>' /> <%# Eval("CommentTime") %>
            <asp:LinkButton ID="lkbtnBestAnswer" runat="server" CommandName="bestAnswer" Text="设为最佳答案" />
            <asp:LinkButton ID="lkbTrueAnswer" runat="server" CommandName="trueanswe" Text="采纳" />
        </ItemTemplate>
    </asp:DataList>
    <asp:Panel ID="PanelAnswer" runat="server">
        <h4>我来回答</h4>
        <textarea id="txtContent" runat="server" rows="6" cols="60"></textarea><br />
        验证码：<asp:TextBox ID="tbxCode" runat="server" MaxLength="4" />
        <img id="imgCode" src="/VerifyCode.aspx" alt="验证码" title="看不清？换一张" onclick="this.src='/VerifyCode.aspx?t=' + new Date().getTime();" />
        <asp:Button ID="btnSubmit" runat="server" Text="提交回答" OnClick="btnSubmit_Click" />
    </asp:Panel>
    </form>
</body>
</html>
