// Part of the authority stand-in (stubs/Authority): a data contract the authority server and the site share.
using System;

namespace SMART_Authority.Model
{
    public class LogLogin
    {
        public string UserID { get; set; }
        public DateTime loginTime { get; set; }
        public string Browser { get; set; }
        public string IP { get; set; }
    }
}
