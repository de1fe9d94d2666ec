// Stand-in for SMART.Web.Lib.assistant of the maker's web library (SMART.Web). The one page that
// names it (Authority_UserGroupRight) only constructs it, so it has no members.
namespace SMART.Web.Lib
{
    public class assistant
    {
    }
}
