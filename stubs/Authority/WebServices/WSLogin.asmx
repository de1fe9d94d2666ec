<%@ WebService Language="C#" Class="Authority.WSLogin" %>
<%-- The authority stand-in: the login web service (class Authority.WSLogin in bin/Authority.dll). --%>
