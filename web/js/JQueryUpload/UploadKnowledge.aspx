<%@ Page Language="C#" Inherits="js_JQueryUpload_UploadKnowledge" %>
