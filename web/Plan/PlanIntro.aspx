<%@ Page Language="C#" Inherits="Plan_PlanIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的计划</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>我的计划</h3>
    <p><asp:LinkButton ID="lbtnEnterPlan" runat="server" Text="参与的计划" OnClick="lbtnEnterPlan_Click" />：进入分配给我或我申请通过的培训计划，学习其中的活动。</p>
    <p><asp:LinkButton ID="LinkButton2" runat="server" Text="申请计划" OnClick="LinkButton2_Click" />：浏览可申请的培训计划并提交申请。</p>
    <p><asp:LinkButton ID="LinkButton1" runat="server" Text="已完成的计划" OnClick="LinkButton1_Click" />：查看我已完成的培训计划。</p>
    </form>
</body>
</html>
