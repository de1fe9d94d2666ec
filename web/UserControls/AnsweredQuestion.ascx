<%@ Control Language="C#" Inherits="UserControls_AnsweredQuestion" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<div>回答过的问题</div>
<asp:GridView ID="gvAnsweredQuestions" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvCapital_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="标题">
            <ItemTemplate><a href='/Knowledge/QuestionInfo.aspx?id=<%# Eval("ID") %>' target="_blank"><%# Eval("Title") %></a></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField HeaderText="类别" DataField="ClassName" />
        <asp:BoundField HeaderText="提问时间" DataField="CreateTime" />
    </Columns>
</asp:GridView>
<webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="5" OnPageChanging="AspNetPager1_PageChanging" />
