<%@ WebService Language="C#" Class="Authority.WSLog" %>
<%-- The authority stand-in: the log web service (class Authority.WSLog in bin/Authority.dll). --%>
