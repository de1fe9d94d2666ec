<%@ Page Language="C#" Inherits="Exam_LockOldExamLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>答卷查询</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 查询前须选定考试类型、考试和考生
        function CheckSelect() {
            if (document.getElementById("ddlExamType").value == "0" || document.getElementById("ddlSubject").value == "0") {
                alert("请选择考试！");
                return false;
            }
            if (document.getElementById("ddlName").value == "") {
                alert("请选择姓名！");
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <table id="tableSearch" runat="server">
            <tr>
                <td>考试类型：<asp:DropDownList ID="ddlExamType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExamType_SelectedIndexChanged">
                    <asp:ListItem Value="0">请选择</asp:ListItem>
                    <asp:ListItem Value="1">能力考试</asp:ListItem>
                    <asp:ListItem Value="2">计划考试</asp:ListItem>
                    <asp:ListItem Value="3">单独考试</asp:ListItem>
                    <asp:ListItem Value="4">课程考试</asp:ListItem>
                </asp:DropDownList></td>
                <td>考试：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true">
                    <asp:ListItem Value="0">请选择</asp:ListItem>
                </asp:DropDownList></td>
                <td>部门：<asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" /></td>
                <td>姓名：<asp:DropDownList ID="ddlName" runat="server" /></td>
                <td>时间：<input type="text" id="txtStartTime" runat="server" /></td>
                <td><asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" /></td>
            </tr>
        </table>
        考生：<asp:Label ID="lblUserId" runat="server" /> 考试：<asp:Label ID="lblExamId" runat="server" />
        <div><asp:Label ID="lblMessage" runat="server" /><asp:Label ID="lblMessage2" runat="server" ForeColor="Red" /></div>
        <div>修改成绩：<asp:TextBox ID="txtScore" runat="server" Columns="5" /><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" /></div>
        <uc:WinMediaPlayer ID="WinMediaPlayer" runat="server" Visible="false" />
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ThemaID,ID" ShowHeader="false" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvShowWrongQuestion_RowDataBound" OnRowCommand="gvShowWrongQuestion_RowCommand">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <div><asp:Label ID="lblCount" runat="server" />.（<asp:Label ID="lblNumber" runat="server" />，<asp:Label ID="lblMark2" runat="server" />分）<asp:Label ID="lblTitle" runat="server" /></div>
                        <asp:Panel ID="panelNotCloze" runat="server">
                        <div><asp:Label ID="lblA" runat="server" Text="A." /><asp:Label ID="lblAnswerA" runat="server" /><asp:Image ID="imgA" runat="server" Visible="false" /><asp:Button ID="btnA" runat="server" Text="播放" CommandName="a" Visible="false" /></div>
                        <div><asp:Label ID="lblB" runat="server" Text="B." /><asp:Label ID="lblAnswerB" runat="server" /><asp:Image ID="imgB" runat="server" Visible="false" /><asp:Button ID="btnB" runat="server" Text="播放" CommandName="b" Visible="false" /></div>
                        <div><asp:Label ID="lblC" runat="server" Text="C." Visible="false" /><asp:Label ID="lblAnswerC" runat="server" Visible="false" /><asp:Image ID="imgC" runat="server" Visible="false" /><asp:Button ID="btnC" runat="server" Text="播放" CommandName="c" Visible="false" /></div>
                        <div><asp:Label ID="lblD" runat="server" Text="D." Visible="false" /><asp:Label ID="lblAnswerD" runat="server" Visible="false" /><asp:Image ID="imgD" runat="server" Visible="false" /><asp:Button ID="btnD" runat="server" Text="播放" CommandName="d" Visible="false" /></div>
                        <div><asp:Label ID="lblE" runat="server" Text="E." Visible="false" /><asp:Label ID="lblAnswerE" runat="server" Visible="false" /><asp:Image ID="imgE" runat="server" Visible="false" /><asp:Button ID="btnE" runat="server" Text="播放" CommandName="e" Visible="false" /></div>
                        <div><asp:Label ID="lblF" runat="server" Text="F." Visible="false" /><asp:Label ID="lblAnswerF" runat="server" Visible="false" /><asp:Image ID="imgF" runat="server" Visible="false" /><asp:Button ID="btnF" runat="server" Text="播放" CommandName="f" Visible="false" /></div>
                        <div><asp:Label ID="lblG" runat="server" Text="G." Visible="false" /><asp:Label ID="lblAnswerG" runat="server" Visible="false" /><asp:Image ID="imgG" runat="server" Visible="false" /><asp:Button ID="btnG" runat="server" Text="播放" CommandName="g" Visible="false" /></div>
                        <div><asp:Label ID="lblH" runat="server" Text="H." Visible="false" /><asp:Label ID="lblAnswerH" runat="server" Visible="false" /><asp:Image ID="imgH" runat="server" Visible="false" /><asp:Button ID="btnH" runat="server" Text="播放" CommandName="h" Visible="false" /></div>
                        </asp:Panel>
                        <div><asp:Label ID="lblUserAnswer" runat="server" Text="考生答案：" /><asp:Label ID="lblUAnswer" runat="server" /><asp:Label ID="lblQuestionAnswer" runat="server" /></div>
                        <div>正确答案：<asp:Label ID="lblRAnswer" runat="server" /></div>
                        <div><asp:Label ID="lblGetMark" runat="server" Text="得分：" Visible="false" /><asp:Label ID="lblGetMark2" runat="server" Visible="false" /></div>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Question" />
                <asp:BoundField DataField="Type" />
                <asp:BoundField DataField="UserAnswer" />
                <asp:BoundField DataField="RightAnswer" />
                <asp:BoundField DataField="Mark" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
