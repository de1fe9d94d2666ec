<%@ Page Language="C#" Inherits="Learn_LearnCourse" %>
<%@ Register Src="~/UserControls/SatisfactionDegree.ascx" TagName="SatisfactionDegree" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程学习</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 学习计时：每隔 IntervalTime 分钟向 Default3.aspx 报一次，加到本课程的学习时间上
        var learnTimer = null;
        function LearningTimeStatistics() {
            if (learnTimer) clearInterval(learnTimer);
            var query = document.getElementById("hideMessage").value;
            var interval = parseInt(document.getElementById("hideIntervalTime").value, 10) || 300000;
            learnTimer = setInterval(function () {
                var xhr = new XMLHttpRequest();
                xhr.open("GET", "Default3.aspx?" + encodeURI(query) + "&t=" + new Date().getTime(), true);
                xhr.send(null);
            }, interval);
        }
        function fullScreeen() {
            var f = document.getElementById("LearnPanel");
            f.style.position = "absolute"; f.style.left = "0"; f.style.top = "0";
            f.style.width = "100%"; f.style.height = "100%";
        }
        function restoreScreen() {
            var f = document.getElementById("LearnPanel");
            f.style.position = ""; f.style.width = "100%"; f.style.height = "500px";
        }
        function showNote() {
            window.open("QuestionAdd.aspx?userid=" + encodeURIComponent(document.getElementById("txtUserID").value)
                + "&courseid=" + encodeURIComponent(document.getElementById("txtCourseID").value), "note", "width=500,height=320");
        }
        function showQuestion() {
            window.open("../Knowledge/QuestionsManage.aspx", "question", "width=800,height=600");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div style="display:none">
        <asp:TextBox ID="txtUserID" runat="server" />
        <asp:TextBox ID="txtUserName" runat="server" />
        <asp:TextBox ID="txtCourseID" runat="server" />
        <asp:HiddenField ID="hideIntervalTime" runat="server" />
        <asp:HiddenField ID="hideMessage" runat="server" />
        <asp:Label ID="lblMessage" runat="server" />
    </div>
    <table>
        <tr><td rowspan="3"><img src="../Upload/CourseImage/<%= HttpUtility.HtmlAttributeEncode(photopath) %>" alt="课程图片" width="95" height="121" /></td>
            <td>课程名称：<asp:Label ID="lblName" runat="server" /></td></tr>
        <tr><td>课程类别：<asp:Label ID="lblTypeID" runat="server" /></td></tr>
        <tr><td>标准课时：<asp:Label ID="lblLearnTime" runat="server" /></td></tr>
    </table>
    <input type="button" id="btnNote" runat="server" value="记笔记" onclick="showNote()" />
    <input type="button" id="btnQ" runat="server" value="提问" onclick="showQuestion()" />
    <asp:ImageButton ID="fullScreen_toggle" runat="server" AlternateText="全屏/还原" OnClick="fullScreen_toggle_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <div><uc:SatisfactionDegree ID="SatisfactionDegree" runat="server" /></div>
    <table style="width:100%">
        <tr>
            <td style="width:260px; vertical-align:top">
                <asp:GridView ID="gvCourseAdjunct" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
                    OnRowCommand="gvCourseAdjunct_RowCommand" OnRowDataBound="gvCourseAdjunct_RowDataBound" EmptyDataText="没有课件">
                    <Columns>
                        <asp:TemplateField HeaderText="课件">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtnFileName" runat="server" CommandName="read" Text='<%# Eval("FileName") %>' />
                                <asp:Label ID="lblFileType" runat="server" Text='<%# Eval("FileType") %>' />
                                <asp:Label ID="lblFolder" runat="server" Text='<%# Eval("FilePath") %>' Visible="false" />
                                <asp:Panel ID="PanelSCOIndex" runat="server">
                                    <asp:Repeater ID="rptSCO" runat="server" OnItemCommand="rptSCO_ItemCommand" OnItemDataBound="rptSCO_ItemDataBound">
                                        <ItemTemplate>
                                            <div>
                                                <img id="imgPic" runat="server" src="" alt="" />
                                                <asp:Label ID="lblId" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
                                                <asp:Label ID="lblSCOEntryPoint" runat="server" Text='<%# Eval("Adlcp") %>' Visible="false" />
                                                <asp:LinkButton ID="lbtnStudy" runat="server" CommandName="study" CommandArgument='<%# Eval("Url") %>' Text='<%# Eval("Title") %>' />
                                            </div>
                                        </ItemTemplate>
                                    </asp:Repeater>
                                </asp:Panel>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="操作">
                            <ItemTemplate><asp:Button ID="btnRead" runat="server" CommandName="read" Text="学习" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </td>
            <td style="vertical-align:top">
                <iframe id="LearnPanel" runat="server" frameborder="0" style="width:100%; height:500px"></iframe>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
