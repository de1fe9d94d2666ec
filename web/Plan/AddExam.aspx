<%@ Page Language="C#" Inherits="Plan_AddExam" %>
<%@ Register Src="~/UserControls/SetPlanExam.ascx" TagName="SetPlanExam" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试活动</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 关闭窗口，并刷新打开本窗口的活动列表。
        function myClose() {
            if (window.opener && window.opener.document.getElementById("btnBindData")) {
                window.opener.document.getElementById("btnBindData").click();
            }
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hideActivityID" runat="server" Value="0" />
    <asp:HiddenField ID="hidePlanID" runat="server" />
    <uc:SetPlanExam ID="SetPlanExam1" runat="server" />
    <input type="button" value="关闭" onclick="myClose();" />
    </form>
</body>
</html>
