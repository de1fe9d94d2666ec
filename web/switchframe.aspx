<%@ Page Language="C#" Inherits="switchframe" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title></title>
    <script type="text/javascript">
        // 收起或展开左侧菜单。
        function SwitchLeft() {
            var f = parent.document.getElementById("bodyFrame");
            f.cols = f.cols.indexOf("0,") == 0 ? "200,12,*" : "0,12,*";
        }
    </script>
</head>
<body>
    <a href="javascript:SwitchLeft();" title="收起/展开菜单">&#8596;</a>
</body>
</html>
