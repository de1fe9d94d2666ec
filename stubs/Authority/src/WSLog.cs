// Part of the authority stand-in (stubs/Authority): the log web service behind WebServices/WSLog.asmx.
// The site only keeps its address (023 Setup), so it has no methods.
using System.Web.Services;

namespace Authority
{
    [WebService(Namespace = "http://tempuri.org/")]
    public class WSLog : WebService
    {
    }
}
