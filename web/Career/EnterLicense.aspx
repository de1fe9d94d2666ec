<%@ Page Language="C#" Inherits="Career_EnterLicense" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考取证书</title>
    <style type="text/css">.hide { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <input type="hidden" id="tye" runat="server" />
    <h4>可考取的证书</h4>
    <asp:DataList ID="dlLisence" runat="server" DataKeyField="ID" OnItemCommand="dlLisence_ItemCommand" OnItemDataBound="dlLisence_ItemDataBound">
        <ItemTemplate>
            <asp:LinkButton ID="lbtnLicense" runat="server" CommandName="license" Text='<%# Eval("Name") %>' />
            <asp:Image ID="ImageOK" runat="server" Visible="false" AlternateText="√" ToolTip="已获得" />
        </ItemTemplate>
    </asp:DataList>
    <h4><asp:Label ID="lblA" runat="server" ForeColor="Red" /></h4>
    <asp:GridView ID="gvCourseAndExam" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID,ExamID,AbilityID,PostID" EmptyDataText="没有所需课程"
        OnRowCommand="gvCourseAndExam_RowCommand" OnRowDataBound="gvCourseAndExam_RowDataBound">
        <Columns>
            <asp:BoundField DataField="AbilityName" HeaderText="能力（课程组）" />
            <asp:BoundField DataField="CourseName" HeaderText="课程" />
            <asp:TemplateField HeaderText="学习进度">
                <ItemTemplate>
                    <%# GetStudyProgress(Eval("Minutes").ToString(), Eval("TotalTime").ToString()) %>
                    <asp:Label ID="lblStandardTime" runat="server" CssClass="hide" Text='<%# Eval("Minutes") %>' />
                    <asp:Label ID="lblTotalTime" runat="server" CssClass="hide" Text='<%# Eval("TotalTime") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="考试成绩">
                <ItemTemplate>
                    <asp:Label ID="lblExamMark" runat="server" Text='<%# GetMark(Eval("ExamMark").ToString()) %>' />
                    <asp:Label ID="lblExamSetId" runat="server" CssClass="hide" Text='<%# Eval("ExamID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="是否达到">
                <ItemTemplate><asp:Label ID="lblIsYN" runat="server" Text='<%# GetIsYes(Eval("Minutes").ToString(), Eval("TotalTime").ToString(), Eval("ExamMark").ToString()) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnStudy" runat="server" CommandName="study" Text="开始学习" />
                    <asp:LinkButton ID="lbtnExam" runat="server" CommandName="exam" Text="参加考试" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
