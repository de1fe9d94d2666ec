/*
 * Holds playback settings for a media player: the host sets write-only properties, and their
 * values are kept in protected fields that the control's markup can read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class MediaPlayer : System.Web.UI.UserControl
{
    public int Width { set { _width = value; } }
    public int Height { set { _height = value; } }
    public string MovePath { set { _path = value; } }
    /// <summary>
    /// The setters turn flags into numbers: AutoStart, AutoRepeat and ChangeDisplaySize give -1, 0
    /// and 0 when true, and 0, 1 and -1 when false.
    /// </summary>
    public bool AutoStart { set { _auto_start = (value == true) ? -1 : 0; } }
    public bool AutoRepeat { set { _auto_repeat = (value == true) ? 0 : 1; } }
    public bool ChangeDisplaySize { set { _change_displaysize = (value == true) ? 0 : -1; } }

    /// <summary>
    /// These defaults match AutoStart true, AutoRepeat false and ChangeDisplaySize false.
    /// </summary>
    protected int _auto_repeat = 1;
    protected int _auto_start = -1;
    protected int _height;
    protected int _change_displaysize = -1;
    protected string _path = "";
    protected int _width;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
