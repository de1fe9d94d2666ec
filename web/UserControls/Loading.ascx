<%@ Control Language="C#" Inherits="UserControls_Loading" %>
<div>正在加载，请稍候……</div>
