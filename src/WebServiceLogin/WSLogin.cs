// The site's web reference to the authority server's WebServices/WSLogin.asmx (wsdl.exe shape);
// its address is the appSetting "WebServiceLogin.WSLogin".
namespace WebServiceLogin
{
    [System.Web.Services.WebServiceBindingAttribute(Name = "WSLoginSoap", Namespace = "http://tempuri.org/")]
    public partial class WSLogin : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// The configured address replaces Url only when the appSetting exists. Without it, Url
        /// keeps whatever value it had before this constructor ran.
        /// </summary>
        public WSLogin()
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["WebServiceLogin.WSLogin"];
            if (url != null)
            {
                this.Url = url;
            }
        }

        /// <summary>
        /// Invoke sends a SOAP request for the named method and returns the response values as an
        /// object array. Element 0 is the method's return value, cast here to string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld()
        {
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return (string)results[0];
        }

        /// <summary>
        /// The two strings are sent in the order of this array, which must match the server's
        /// parameter order. The DataTable's columns come from the server, and Invoke throws on a
        /// SOAP fault or an HTTP failure.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckLogin", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable CheckLogin(string loginName, string md5Password)
        {
            object[] results = this.Invoke("CheckLogin", new object[] { loginName, md5Password });
            return (System.Data.DataTable)results[0];
        }

        /// <summary>
        /// The cast to DataTable throws if the server returns some other type in the first response
        /// value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUserRight", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetUserRight(string userId, string sysId)
        {
            object[] results = this.Invoke("GetUserRight", new object[] { userId, sysId });
            return (System.Data.DataTable)results[0];
        }

        /// <summary>
        /// No result is read back, but the call is still synchronous: Invoke waits for the reply
        /// and throws if the call fails.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/WriteLoginLog", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void WriteLoginLog(string loginTime, string userId, string sysId, string browser, string ip)
        {
            this.Invoke("WriteLoginLog", new object[] { loginTime, userId, sysId, browser, ip });
        }
    }
}
