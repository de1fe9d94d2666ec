<%@ Page Language="C#" Inherits="Repoort_PersonalAbility" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>个人能力</title>
    <style type="text/css">#tip { display: none; position: absolute; border: 1px solid #999; background: #ffc; padding: 4px; }</style>
    <script type="text/javascript">
        function showtip(text) { var t = document.getElementById('tip'); t.innerHTML = text; t.style.display = 'block'; }
        function hidetip() { document.getElementById('tip').style.display = 'none'; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="tip"></div>
        <asp:GridView ID="gvLicense" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvTrainingPlan_RowDataBound" EmptyDataText="没有达到的能力">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="序号">
                    <ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="能力">
                    <ItemTemplate>
                        <%# Eval("Name") %>
                        <asp:Label ID="lblDescrip" runat="server" Visible="false" Text='<%# Eval("Descrip") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="LastWriteTime" HeaderText="达到时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
