<%@ Page Language="C#" Inherits="Course_CourseAdjunctLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课件管理</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript" src="/js/CheckSelect.js"></script>
    <script type="text/javascript">
        function showEdit(url) {
            window.open(url, "myDialogNote", "width=500,height=300");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnAdd" runat="server" Text="添加课件" OnClick="btnAdd_Click" />
    <asp:Button ID="btnAddSCORM" runat="server" Text="添加SCORM课件" OnClick="btnAddSCORM_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <asp:GridView ID="gvCourseAdjunct" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10"
        OnRowCommand="gvCourseAdjunct_RowCommand" OnRowDataBound="gvCourseAdjunct_RowDataBound">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="FileType" HeaderText="文件类型" />
            <asp:BoundField DataField="FileName" HeaderText="课件名称" />
            <asp:BoundField DataField="FilePath" HeaderText="文件" />
            <asp:BoundField DataField="FIleSize" HeaderText="大小(字节)" />
            <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="edit1" Text="修改" />
                    <asp:LinkButton ID="lbtnRead" runat="server" CommandName="read" Text="查看" />
                    <asp:Image ID="imgSCORMErr" runat="server" AlternateText="SCORM课件未能读出SCO" Visible="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
