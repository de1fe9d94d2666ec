<%@ Page Language="C#" Inherits="Plan_PlanEFRM" %>
<%@ Register Src="~/UserControls/SetPlanExam.ascx" TagName="SetPlanExam" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/SetHomeWork.ascx" TagName="SetHomeWork" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训计划</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 由条件下拉框重算条件组合串：条件ID以 $（和）、|（或）相连，有条件组二时为 (组一)关系(组二)
        function values(id) {
            var list = document.getElementById(id).getElementsByTagName("select"), s = "";
            for (var i = 0; i < list.length; i++) {
                s += list[i].value;
            }
            return s;
        }
        function change() {
            var s = values("<%= tblConditions1.ClientID %>");
            var relation = document.getElementById("<%= trRelation.ClientID %>");
            if (relation) {
                var checked = relation.querySelector("input:checked");
                s = "(" + s + ")" + (checked ? checked.value : "$") + "(" + values("<%= tblConditions2.ClientID %>") + ")";
            }
            document.getElementById("<%= hideConditionSetString.ClientID %>").value = s;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hidePlanID" runat="server" Value="0" />
    <asp:HiddenField ID="hideActivityID" runat="server" Value="0" />
    <asp:HiddenField ID="hideConditionID" runat="server" Value="0" />
    <asp:HiddenField ID="hideConditionSetID" runat="server" Value="0" />
    <asp:HiddenField ID="hideConditionSetString" runat="server" />
    <asp:HiddenField ID="hideConditionCount1" runat="server" Value="1" />
    <asp:HiddenField ID="hideConditionCount2" runat="server" Value="0" />
    <asp:Wizard ID="Wizard1" runat="server" DisplaySideBar="true" OnActiveStepChanged="Wizard1_ActiveStepChanged">
        <StartNavigationTemplate>
            <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        </StartNavigationTemplate>
        <StepNavigationTemplate>
            <asp:Button ID="btnOn" runat="server" Text="上一步" OnClick="btnOn_Click" />
            <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        </StepNavigationTemplate>
        <FinishNavigationTemplate>
            <asp:Button ID="btnOn" runat="server" Text="上一步" OnClick="btnOn_Click" />
            <asp:Button ID="btnContinue" runat="server" Text="回到第一步" OnClick="btnContinue_Click" />
            <asp:Button ID="btnAchieve" runat="server" Text="完成" OnClick="btnAchieve_Click" />
        </FinishNavigationTemplate>
        <WizardSteps>
            <asp:WizardStep ID="WizardStep1" runat="server" Title="计划基本信息">
                <table>
                    <tr><td>计划类型：</td><td><asp:DropDownList ID="ddlPlanType" runat="server" /></td></tr>
                    <tr><td>计划名称：</td><td><asp:TextBox ID="txtPlanName" runat="server" MaxLength="100" /></td></tr>
                    <tr><td>计划说明：</td><td><asp:TextBox ID="txtDescrip" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
                    <tr><td>开始时间：</td><td><input type="text" id="txtBeginTime" runat="server" /> （yyyy-MM-dd，不填为无时效性）</td></tr>
                    <tr><td>结束时间：</td><td><input type="text" id="txtEndTime" runat="server" /></td></tr>
                    <tr><td>可否报名：</td><td><asp:RadioButtonList ID="rblIsCanApply" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
                    <tr><td>报名人数：</td><td><asp:TextBox ID="txtApplyNum" runat="server" Text="0" />（0 为不限）</td></tr>
                    <tr><td>状态：</td><td><asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblState_SelectedIndexChanged" /></td></tr>
                </table>
                <asp:Button ID="btnStart" runat="server" Text="保存" OnClick="btnStart_Click" />
            </asp:WizardStep>
            <asp:WizardStep ID="WizardStep2" runat="server" Title="计划活动">
                <asp:Button ID="btnAddActivity" runat="server" Text="添加活动" OnClick="btnAddActivity_Click" />
                <asp:LinkButton ID="lbtnReturn" runat="server" Text="返回活动列表" Visible="false" OnClick="lbtnReturn_Click" />
                <asp:GridView ID="gvSelectedActivity" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" EmptyDataText="没有活动"
                    OnRowCommand="gvSelectedActivity_RowCommand" OnRowDataBound="gvSelectedActivity_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="Name" HeaderText="活动名称" />
                        <asp:BoundField DataField="Type" HeaderText="活动类型" />
                        <asp:BoundField DataField="ActivityID" HeaderText="对应内容" />
                        <asp:TemplateField HeaderText="编辑">
                            <ItemTemplate>
                                <asp:Label ID="lblAID" runat="server" Visible="false" Text='<%# Eval("ActivityID") %>' />
                                <asp:LinkButton ID="lbtnEditActivity" runat="server" CommandName="EditActivity" Text="编辑" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="设置">
                            <ItemTemplate><asp:LinkButton ID="lbtnSetActivity" runat="server" CommandName="SetActivity" CommandArgument='<%# Eval("Type") %>' Text="设置" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="删除">
                            <ItemTemplate><asp:LinkButton ID="lbtnRemoveActivity" runat="server" CommandName="RemovActivity" Text="删除" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <div id="divActivity" runat="server" visible="false">
                    活动名称：<asp:TextBox ID="txtActivityName" runat="server" MaxLength="100" />
                    活动类型：<asp:DropDownList ID="dllActivityType" runat="server" />
                    <asp:Button ID="btnSaveActivity" runat="server" Text="保存活动" OnClick="btnSaveActivity_Click" />
                </div>
                <asp:DropDownList ID="ddlCourseType" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlCourseType_SelectedIndexChanged" />
                <asp:GridView ID="gvCourse" runat="server" Visible="false" AutoGenerateColumns="false" DataKeyNames="CourseID" EmptyDataText="没有可选的课程"
                    OnRowCommand="gvCourse_RowCommand">
                    <Columns>
                        <asp:BoundField DataField="Name" HeaderText="课程名称" />
                        <asp:BoundField DataField="Minutes" HeaderText="学时（分钟）" />
                        <asp:TemplateField HeaderText="操作">
                            <ItemTemplate><asp:LinkButton ID="lbtnSelect" runat="server" CommandName="addasaactivity" Text="选择" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <uc:SetPlanExam ID="SetPlanExam1" runat="server" Visible="false" />
                <uc:SetHomeWork ID="SetHomeWork1" runat="server" Visible="false" />
            </asp:WizardStep>
            <asp:WizardStep ID="WizardStep3" runat="server" Title="计划条件">
                <asp:Button ID="btnAddConditon" runat="server" Text="添加条件" OnClick="btnAddConditon_Click" />
                <asp:Button ID="btnReturnCList" runat="server" Text="返回条件列表" Visible="false" OnClick="btnReturnCList_Click" />
                <asp:GridView ID="gvConditions" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" EmptyDataText="没有条件"
                    OnRowCommand="gvConditions_RowCommand" OnRowDataBound="gvConditions_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="ConditionType" HeaderText="条件类型" />
                        <asp:BoundField DataField="ActivityName" HeaderText="活动" />
                        <asp:BoundField DataField="ActivityType" HeaderText="活动类型" />
                        <asp:BoundField DataField="GreaterEqual" HeaderText="大于等于" />
                        <asp:BoundField DataField="LessThan" HeaderText="小于" />
                        <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
                        <asp:TemplateField HeaderText="编辑">
                            <ItemTemplate><asp:LinkButton ID="lbtnEditCondition" runat="server" CommandName="EditCondition" Text="编辑" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="删除">
                            <ItemTemplate><asp:LinkButton ID="lbtnRemoveCondition" runat="server" CommandName="RemovCondition" Text="删除" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <div id="divEditCondition" runat="server" visible="false">
                    条件类型：<asp:DropDownList ID="ddlConditionType" runat="server" />
                    活动：<asp:DropDownList ID="ddlActivitys" runat="server" /><br />
                    大于等于：<asp:TextBox ID="txtGreaterEqual" runat="server" />
                    小于：<asp:TextBox ID="txtLessThan" runat="server" />（不填为不限；学习为分钟，考试、作业为分数）
                    <asp:Button ID="btnSaveCondition" runat="server" Text="保存条件" OnClick="btnSaveCondition_Click" />
                </div>
            </asp:WizardStep>
            <asp:WizardStep ID="WizardStep4" runat="server" Title="条件配置">
                <asp:Button ID="btnAddSet" runat="server" Text="添加配置" OnClick="btnAddSet_Click" />
                <asp:Button ID="btnReturnSList" runat="server" Text="返回配置列表" Visible="false" OnClick="btnReturnSList_Click" />
                <asp:GridView ID="gvConditionSets" runat="server" AutoGenerateColumns="false" DataKeyNames="ID,ActivityID" EmptyDataText="没有条件配置"
                    OnRowCommand="gvConditionSets_RowCommand" OnRowDataBound="gvConditionSets_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="ActivityName" HeaderText="活动" />
                        <asp:BoundField DataField="ActivityType" HeaderText="活动类型" />
                        <asp:BoundField DataField="Condition" HeaderText="进入条件" />
                        <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
                        <asp:TemplateField HeaderText="编辑">
                            <ItemTemplate><asp:LinkButton ID="lbtnEditSet" runat="server" CommandName="EditSet" Text="编辑" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="删除">
                            <ItemTemplate><asp:LinkButton ID="lbtnRemoveSet" runat="server" CommandName="RemovSet" Text="删除" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <div id="divSet" runat="server" visible="false">
                    活动：<asp:DropDownList ID="ddlActivity" runat="server" />
                    <table runat="server">
                        <tr runat="server">
                            <td runat="server">
                                <asp:Table ID="tblConditions1" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblGroup1" runat="server" Text="条件组一：" /></asp:TableCell><asp:TableCell><select id="ddlSelectConditions11" runat="server"></select></asp:TableCell></asp:TableRow></asp:Table>
                                <asp:Button ID="btnAddCondition1" runat="server" Text="添加条件" OnClick="btnAddCondition1_Click" />
                                <asp:Button ID="btnAddRelation" runat="server" Text="添加条件组" OnClick="btnAddRelation_Click" />
                            </td>
                        </tr>
                        <tr id="trRelation" runat="server" visible="false">
                            <td runat="server">
                                两组的关系：<asp:RadioButtonList ID="rblRelation" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                                    <asp:ListItem Text="和" Value="$" Selected="True" />
                                    <asp:ListItem Text="或" Value="|" />
                                </asp:RadioButtonList>
                            </td>
                        </tr>
                        <tr id="trConditionGroup" runat="server" visible="false">
                            <td runat="server">
                                <asp:Table ID="tblConditions2" runat="server"><asp:TableRow><asp:TableCell><asp:Label ID="lblGroup2" runat="server" Text="条件组二：" /></asp:TableCell><asp:TableCell></asp:TableCell></asp:TableRow></asp:Table>
                                <asp:Button ID="btnAddCondition2" runat="server" Text="添加条件" OnClick="btnAddCondition2_Click" />
                            </td>
                        </tr>
                    </table>
                    <asp:Button ID="btnReset" runat="server" Text="重置" OnClick="btnReset_Click" />
                    <asp:Button ID="btnSaveConditions" runat="server" Text="保存配置" OnClick="btnSaveConditions_Click" />
                </div>
            </asp:WizardStep>
        </WizardSteps>
    </asp:Wizard>
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
