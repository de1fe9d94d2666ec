<%@ Page Language="C#" Inherits="Plan_PlanTypeEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑计划类型</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 保存后：刷新打开本窗口的类型树，再关闭窗口。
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
    类型名称：<asp:TextBox ID="txtPlanTypeName" runat="server" MaxLength="50" />
    <asp:Button ID="btnOK" runat="server" Text="保存" OnClick="btnOK_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </form>
</body>
</html>
