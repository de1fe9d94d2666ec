// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
namespace SMART_Authority.Model
{
    public class UserGroupQueryCondition
    {
        public string ConditionValue { get; set; }
        public string UserName { get; set; }
    }
}
