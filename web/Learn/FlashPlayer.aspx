<%@ Page Language="C#" Inherits="ASP.Learn_FlashPlayer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Flash课件</title>
    <script type="text/javascript">
        function showflash(path) {
            document.getElementById("player").innerHTML = '<embed src="' + path + '" type="application/x-shockwave-flash" width="100%" height="560" quality="high"></embed>';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div id="player"></div>
    </form>
</body>
</html>
