<%@ Control Language="C#" Inherits="UserControls_PersonalAbility" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<script type="text/javascript">
    function showtip(html) {
        var tip = document.getElementById("abilityTip");
        tip.innerHTML = html;
        tip.style.display = "block";
    }
    function hidetip() {
        document.getElementById("abilityTip").style.display = "none";
    }
</script>
<asp:GridView ID="gvLicense" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="尚未达到任何能力"
    OnRowDataBound="gvTrainingPlan_RowDataBound">
    <PagerSettings Visible="false" />
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="能力名称" />
        <asp:TemplateField HeaderText="能力说明">
            <ItemTemplate>
                <%# Common.CutString(Eval("Descrip").ToString(), 20) %>
                <asp:Label ID="lblDescrip" runat="server" Visible="false" Text='<%# Eval("Descrip") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LastWriteTime" HeaderText="达到时间" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
<div id="abilityTip" style="display:none"></div>
<webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
