<%@ Page Language="C#" Inherits="Remind_RemindInfo" %>
<%@ Register Assembly="LMS.Web" Namespace="ExtendedControls" TagPrefix="ec" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的日程</title>
    <style type="text/css">#LayerAll, #LayerAllone, #right, #divt, #divTime { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <ec:EventCalendar ID="CalendarRemind" runat="server" SelectionMode="Day" OnDayRender="CalendarRemind_DayRender" OnSelectionChanged="CalendarRemind_SelectionChanged" />
    <div id="LayerAllone" runat="server"></div>
    <div id="divt" runat="server">
        <asp:Button ID="btnTian" runat="server" Text="添加提醒" OnClick="btnTian_Click" />
        <asp:Button ID="btng" runat="server" Text="关闭" OnClick="btng_Click" />
        <asp:GridView ID="dlist" runat="server" AutoGenerateColumns="false" DataKeyNames="id" OnRowCommand="dlist_RowCommand" OnRowDataBound="dlist_RowDataBound" EmptyDataText="当天没有提醒">
            <Columns>
                <asp:BoundField DataField="type" HeaderText="类型" />
                <asp:BoundField DataField="time" HeaderText="时间" />
                <asp:BoundField DataField="tm" HeaderText="标题" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="ed" Text="修改" />
                        <asp:LinkButton ID="ibtnDelte" runat="server" CommandName="de" Text="删除" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="LayerAll" runat="server"></div>
    <div id="right" runat="server">
        <asp:RadioButton ID="rbtnTimePoint1" runat="server" GroupName="tm" Text="时间点" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnTimePoint1_CheckedChanged" />
        <asp:RadioButton ID="rbtnTimeSpan1" runat="server" GroupName="tm" Text="时间段" AutoPostBack="true" OnCheckedChanged="rbtnTimeSpan1_CheckedChanged" /><br />
        <input type="text" id="txtTP1" runat="server" />
        <div id="divTime" runat="server">
            从 <input type="text" id="txtTSS1" runat="server" /> 至 <input type="text" id="txtTSE1" runat="server" />，每天
            <asp:DropDownList ID="ddlh" runat="server" /> 时 <asp:DropDownList ID="ddlm" runat="server" /> 分
        </div>
        <asp:RadioButtonList ID="rbtlist" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0" Text="不重复" Selected="True" />
            <asp:ListItem Value="1" Text="重复" />
        </asp:RadioButtonList><br />
        标题：<asp:TextBox ID="txtTitle1" runat="server" MaxLength="100" /><br />
        内容：<asp:TextBox ID="txtContent1" runat="server" TextMode="MultiLine" Rows="4" Columns="40" /><br />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnCloseDiv" runat="server" Text="取消" OnClick="btnCloseDiv_Click" />
    </div>
    </form>
</body>
</html>
