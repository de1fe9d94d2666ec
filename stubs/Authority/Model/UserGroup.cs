// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class UserGroup
    {
        public string ID { get; set; }
        public string CName { get; set; }
        public string EName { get; set; }
        public string Remark { get; set; }
        public string BelongToOrgId { get; set; }
        public bool IsActive { get; set; }
        public bool DeleteFlag { get; set; }
    }
}
