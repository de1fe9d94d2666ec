<%@ Page Language="C#" %>
<script runat="server">
    // 登录后的框架页。提醒控件以 ?comid=N 打开它，决定主框架显示哪一页；没有 comid 时显示管理首页。
    protected string MainUrl()
    {
        switch (Request.QueryString["comid"])
        {
            case "3":
                return "/Knowledge/QuestionInfo.aspx?id=" + Query("id") + "&source=ql";
            case "5":
                return "/Survey/SurveyAnswersInfo.aspx?id=" + Query("id");
            case "6":
                return "/Remind/RemindInfo.aspx";
            case "7":
                return "/Course/ApprovalCourse.aspx";
            case "8":
                return "/Career/ApprovalLicense.aspx";
            case "9":
                return "/Plan/ApprovalPlan.aspx";
            case "10":
                return "/Learn/LearnCourse.aspx?Id=" + Query("Id") + "&type=" + Query("type") + "&pid=" + Query("pid");
            default:
                return "/adminframe_new.aspx";
        }
    }

    private string Query(string name)
    {
        return HttpUtility.UrlEncode(Request.QueryString[name] ?? "");
    }
</script>
<!DOCTYPE html PUBLIC "-//W3C//DTD HTML 4.01 Frameset//EN" "http://www.w3.org/TR/html4/frameset.dtd">
<html>
<head>
    <meta charset="utf-8" />
    <title>培训系统</title>
</head>
<frameset rows="120,*">
    <frame name="top" src="/Top.aspx" />
    <frameset id="bodyFrame" cols="200,12,*">
        <frame name="left" src="/Left_Manage.aspx" />
        <frame name="switch" src="/switchframe.aspx" scrolling="no" />
        <frame name="main" src="<%= HttpUtility.HtmlAttributeEncode(MainUrl()) %>" />
    </frameset>
</frameset>
</html>
