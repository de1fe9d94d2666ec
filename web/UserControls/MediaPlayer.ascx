<%@ Control Language="C#" Inherits="MediaPlayer" %>
<%-- Windows Media Player 6.4：AutoStart -1 自动播放；PlayCount 0 循环播放；AutoSize 0 可改变显示大小 --%>
<object classid="clsid:22D6F312-B0F6-11D0-94AB-0080C74C7E95" type="application/x-oleobject" width="<%= _width %>" height="<%= _height %>">
    <param name="FileName" value="<%= HttpUtility.HtmlAttributeEncode(_path) %>" />
    <param name="AutoStart" value="<%= _auto_start %>" />
    <param name="PlayCount" value="<%= _auto_repeat %>" />
    <param name="AutoSize" value="<%= _change_displaysize %>" />
    <embed type="application/x-mplayer2" src="<%= HttpUtility.HtmlAttributeEncode(_path) %>" width="<%= _width %>" height="<%= _height %>"
        autostart="<%= _auto_start %>" playcount="<%= _auto_repeat %>" autosize="<%= _change_displaysize %>"></embed>
</object>
