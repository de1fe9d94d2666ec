// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class ActionFun
    {
        public string ActionCode { get; set; }
        public string ActionFunCode { get; set; }
    }
}
