// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class Module
    {
        public string ID { get; set; }
        public string CName { get; set; }
    }
}
