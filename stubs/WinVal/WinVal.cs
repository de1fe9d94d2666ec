// Stand-in for Winsteps.Validator.WinVal (the Cylanex/Winsteps client-side validator popup, not to
// be had here), as CourseEFRM calls it: SetValidator() makes the current page show the error
// messages of its failing validators together in one message box when the form is submitted, and
// stop the submit. CloseTime (ms the box stays open) is kept but not used: alert() has no timeout.
using System.Web;
using System.Web.UI;

namespace Winsteps.Validator
{
    public class WinVal
    {
        public int CloseTime { get; set; }

        public void SetValidator()
        {
            Page page = (Page)HttpContext.Current.Handler;
            page.ClientScript.RegisterClientScriptBlock(typeof(WinVal), "WinVal",
                "function WinVal_Check() {\n"
                + "    if (typeof (Page_Validators) == 'undefined') return true;\n"
                + "    var msg = '';\n"
                + "    for (var i = 0; i < Page_Validators.length; i++) {\n"
                + "        ValidatorValidate(Page_Validators[i]);\n"
                + "        if (!Page_Validators[i].isvalid) msg += Page_Validators[i].errormessage + '\\n';\n"
                + "    }\n"
                + "    if (msg != '') { alert(msg); return false; }\n"
                + "    return true;\n"
                + "}\n", true);
            page.ClientScript.RegisterOnSubmitStatement(typeof(WinVal), "WinVal", "if (!WinVal_Check()) return false;");
        }
    }
}
