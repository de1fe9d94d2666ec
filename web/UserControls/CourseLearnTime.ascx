<%@ Control Language="C#" Inherits="UserControls_CourseLearnTime" %>
<table id="tab" runat="server">
    <tr><td>待学课程</td></tr>
    <tr><td>
        <asp:GridView ID="gvCourseTime" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID,ModuleID,Type"
            OnRowDataBound="gvCourseTime_RowDataBound" OnRowCommand="gvCourseTime_RowCommand">
            <Columns>
                <asp:BoundField DataField="Type" HeaderText="类型" />
                <asp:BoundField DataField="Name" HeaderText="课程名称" />
                <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
                <asp:BoundField DataField="TotalTime" HeaderText="已学(分钟)" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="lbtnLearn" runat="server" CommandName="edit" Text="学习" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </td></tr>
</table>
