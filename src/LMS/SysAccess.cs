namespace LMS
{
    /// <summary>
    /// The signed-in user, read from the forms ticket's name that elogin writes:
    /// "id|loginname|cname|ename|sex|phone|tel|email|photourl|orgId|orgName|token".
    /// Every member is "" when nobody is signed in.
    /// </summary>
    public class SysAccess
    {
        private readonly string[] fields;

        public SysAccess(string name)
        {
            fields = (name ?? "").Split('|');
        }

        private string Field(int index)
        {
            return index < fields.Length ? fields[index] : "";
        }

        public string UserId
        {
            get { return Field(0); }
        }

        public string CName
        {
            get { return Field(2); }
        }

        /// <summary>The user's organisation (post) id.</summary>
        public string Position
        {
            get { return Field(9); }
        }

        public string PositionName
        {
            get { return Field(10); }
        }

        /// <summary>The single-sign-on token made at login.</summary>
        public string Token
        {
            get { return Field(11); }
        }
    }
}
