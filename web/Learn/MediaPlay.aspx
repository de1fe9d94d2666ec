<%@ Page Language="C#" Inherits="ASP.videio_MediaPlay" %>
<%@ Register Src="~/UserControls/WinMediaPlayer.ascx" TagName="WinMediaPlayer" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>音视频</title>
</head>
<body>
    <form id="form1" runat="server">
    <% MediaPlayer1.MovePath = _path; MediaPlayer1.Width = 480; MediaPlayer1.Height = 400; %>
    <uc:WinMediaPlayer ID="MediaPlayer1" runat="server" />
    </form>
</body>
</html>
