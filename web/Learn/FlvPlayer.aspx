<%@ Page Language="C#" Inherits="ASP.Learn_FlvPlayer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>FLV视频</title>
    <script type="text/javascript">
        function playflv(path) {
            document.getElementById("player").innerHTML = '<embed src="' + path + '" type="video/x-flv" width="480" height="400" autostart="true"></embed>';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div id="player"></div>
    </form>
</body>
</html>
