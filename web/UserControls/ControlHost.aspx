<%@ Page Language="C#" %>
<%@ Register Src="~/UserControls/PostsLicense.ascx" TagName="PostsLicense" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/PersonalAbility.ascx" TagName="PersonalAbility" TagPrefix="uc" %>
<%-- No page of the first commit hosts UserControls_PostsLicense or UserControls_PersonalAbility; this plain
     host shows them for the user and post of the query string (?userID=&postID=), as /Repoort/PostsLicense.aspx
     and /Repoort/PersonalAbility.aspx take them. --%>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        PostsLicense1.UserID = Request.QueryString["userID"];
        PostsLicense1.PostID = Request.QueryString["postID"];
        PersonalAbility1.UserID = Request.QueryString["userID"];
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>岗位证书与个人能力</title>
</head>
<body>
    <form id="form1" runat="server">
    <uc:PostsLicense ID="PostsLicense1" runat="server" />
    <uc:PersonalAbility ID="PersonalAbility1" runat="server" />
    </form>
</body>
</html>
