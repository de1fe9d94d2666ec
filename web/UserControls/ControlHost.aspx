<%@ Page Language="C#" %>
<%@ Register Src="~/UserControls/PostsLicense.ascx" TagName="PostsLicense" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/PersonalAbility.ascx" TagName="PersonalAbility" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/PersonalPlan.ascx" TagName="PersonalPlan" TagPrefix="uc" %>
<%-- No page of the first commit hosts UserControls_PostsLicense, UserControls_PersonalAbility or UserControls_PersonalPlan;
     this plain host shows them for the user and post of the query string (?userID=&postID=), as /Repoort/PostsLicense.aspx,
     /Repoort/PersonalAbility.aspx and /Repoort/PersonalPlan.aspx take them. --%>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        PostsLicense1.UserID = Request.QueryString["userID"];
        PostsLicense1.PostID = Request.QueryString["postID"];
        PersonalAbility1.UserID = Request.QueryString["userID"];
        PersonalPlan1.UserID = Request.QueryString["userID"];
        PersonalPlan1.PostID = Request.QueryString["postID"];
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>岗位证书、个人能力与培训计划</title>
</head>
<body>
    <form id="form1" runat="server">
    <uc:PostsLicense ID="PostsLicense1" runat="server" />
    <uc:PersonalAbility ID="PersonalAbility1" runat="server" />
    <uc:PersonalPlan ID="PersonalPlan1" runat="server" />
    </form>
</body>
</html>
