<%@ Control Language="C#" Inherits="UserControls_PersonalPlan" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<script type="text/javascript">
    function showtip(html) {
        var tip = document.getElementById("planTip");
        tip.innerHTML = html;
        tip.style.display = "block";
    }
    function hidetip() {
        document.getElementById("planTip").style.display = "none";
    }
</script>
<asp:GridView ID="gvTrainingPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" AllowPaging="true" PageSize="5" EmptyDataText="没有培训计划"
    OnRowDataBound="gvTrainingPlan_RowDataBound">
    <PagerSettings Visible="false" />
    <Columns>
        <asp:HyperLinkField DataTextField="PlanName" DataNavigateUrlFields="PlanID" DataNavigateUrlFormatString="~/Plan/PersonalActivity.aspx?Id={0}" HeaderText="计划名称" />
        <asp:TemplateField HeaderText="计划类别">
            <ItemTemplate>
                <%# Eval("TypeName") %>
                <asp:Label ID="lblDescrip" runat="server" Visible="false" Text='<%# Eval("Descrip") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="BeginTime" HeaderText="开始时间" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
<div id="planTip" style="display:none"></div>
<webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="5" OnPageChanging="AspNetPager1_PageChanging" />
