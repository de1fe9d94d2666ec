// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class Position
    {
        public string UserID { get; set; }
        public string OrganizationID { get; set; }
        public string OrganizationType { get; set; }
    }
}
