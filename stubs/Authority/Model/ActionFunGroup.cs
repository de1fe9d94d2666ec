// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class ActionFunGroup
    {
        public string ActionFunCode { get; set; }
        public string GroupID { get; set; }
        public string ModuleID { get; set; }
        public bool DeleteFlag { get; set; }
    }
}
