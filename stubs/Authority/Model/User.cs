// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class User
    {
        public string ID { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string UserCName { get; set; }
        public string UserEName { get; set; }
        public string Sex { get; set; }
        public string Phone { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string PhotoURL { get; set; }
        public bool? IsActive { get; set; }
        public bool? DeleteFlag { get; set; }
    }
}
