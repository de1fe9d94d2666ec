<%@ Page Language="C#" Inherits="exam_online" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>在线考试</title>
</head>
<body>
    <form id="form1" runat="server">
    <div id="divTitle" runat="server">在线考试</div>
    <asp:Button ID="Button1" runat="server" Text="上一题" />
    <asp:Button ID="Button2" runat="server" Text="下一题" />
    <span id="Span1" runat="server">单选题</span>
    <asp:RadioButton ID="RadioButton1" runat="server" GroupName="answer" Text="A" />
    <asp:RadioButton ID="RadioButton2" runat="server" GroupName="answer" Text="B" />
    <asp:RadioButton ID="RadioButton3" runat="server" GroupName="answer" Text="C" />
    <asp:RadioButton ID="RadioButton4" runat="server" GroupName="answer" Text="D" />
    <asp:Button ID="Button3" runat="server" Text="标记" />
    <asp:Button ID="Button4" runat="server" Text="取消标记" />
    <asp:Button ID="Button5" runat="server" Text="查看" />
    <span id="Span3" runat="server">问答题</span>
    <asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" />
    <asp:Button ID="Button6" runat="server" Text="保存" />
    <asp:Button ID="Button8" runat="server" Text="暂停" />
    <asp:Button ID="Button9" runat="server" Text="继续" />
    <span id="Span2" runat="server">剩余时间</span>
    <asp:Button ID="Button7" runat="server" Text="交卷" />
    <span id="Span4" runat="server"></span>
    </form>
</body>
</html>
