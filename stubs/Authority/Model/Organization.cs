// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class Organization
    {
        public string ID { get; set; }
        public string CName { get; set; }
        public string EName { get; set; }
        public string ShortName { get; set; }
        public string PreID { get; set; }
        public string TypeID { get; set; }
        public string SortHeight { get; set; }
        public bool? IsActive { get; set; }
        public bool? DeleteFlag { get; set; }
    }
}
