<%@ Page Language="C#" Inherits="Knowledge_PersonalInfo" %>
<%@ Register Src="~/UserControls/AnsweredQuestion.ascx" TagName="AnsweredQuestion" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>个人主页</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr>
            <td valign="top">
                <asp:Image ID="imgGrade" runat="server" ImageUrl="~/Upload/CourseImage/noimage.gif" Width="80px" /><br />
                <asp:Label ID="lblUserCName" runat="server" /><br />
                等级：<asp:Label ID="lblRank" runat="server" /> <asp:Label ID="lblGradeName" runat="server" /><br />
                积分：<asp:Label ID="lblPoint" runat="server" /><br />
                <asp:Repeater ID="rptPersonalStatistic" runat="server">
                    <ItemTemplate>
                        个人知识：<%# Eval("Knowledge_PNum") %><br />
                        转为企业知识：<%# Eval("TransferNum") %><br />
                        提问：<%# Eval("QuestionsNum") %><br />
                        回答被采纳：<%# Eval("AnswerNum") %><br />
                    </ItemTemplate>
                </asp:Repeater>
                <asp:Button ID="btnQuestionCenter" runat="server" Text="问答中心" OnClick="btnQuestionCenter_Click" />
            </td>
            <td valign="top">
                <div><asp:Label ID="lblUserName" runat="server" /> 的知识 <asp:HyperLink ID="hlkMore_KP" runat="server" Text="更多" /></div>
                <asp:GridView ID="gvKnowledge" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvKnowledge_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="标题">
                            <ItemTemplate><a href='KnowledgeInfo.aspx?id=<%# Eval("ID") %>&type=2&source=kp&userid=<%# Eval("UserID") %>&username=<%# HttpUtility.UrlEncode(Eval("UserName").ToString()) %>' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="ClassName" HeaderText="类别" />
                        <asp:BoundField DataField="CreateTime" HeaderText="发布时间" />
                        <asp:TemplateField HeaderText="转为企业知识">
                            <ItemTemplate><%# TransferStatus(Convert.ToInt32(Eval("Status"))) %></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                    <EmptyDataTemplate>没有知识。</EmptyDataTemplate>
                </asp:GridView>
                <div>提出的问题 <asp:HyperLink ID="hlkMore_PQ" runat="server" Text="更多" /></div>
                <asp:GridView ID="gvPersonalQuestions" runat="server" AutoGenerateColumns="false" DataKeyNames="ID">
                    <Columns>
                        <asp:TemplateField HeaderText="标题">
                            <ItemTemplate><a href='QuestionInfo.aspx?id=<%# Eval("ID") %>&source=qp&userid=<%# Eval("UserID") %>&username=<%# HttpUtility.UrlEncode(Eval("UserName").ToString()) %>' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="CreateTime" HeaderText="提问时间" />
                    </Columns>
                    <EmptyDataTemplate>没有问题。</EmptyDataTemplate>
                </asp:GridView>
                <uc:AnsweredQuestion ID="AnsweredQuestion" runat="server" />
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
