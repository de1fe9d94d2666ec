/*
 * Holds the player's size, media path and three playback options in protected fields. The setters
 * only store values, and Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_WinMediaPlayer : System.Web.UI.UserControl
{
    protected int _height;
    protected int _width;
    public int Width
    {
        set { this._width = value; }
    }

    public int Height
    {
        set { this._height = value; }
    }

    public string MovePath
    {
        set { this._path = value; }
    }

    /// <summary>
    /// The boolean setters store numbers. AutoStart maps true to -1 and false to 0. AutoRepeat maps
    /// true to 0 and false to 1. ChangeDisplaySize maps true to 0 and false to -1.
    /// </summary>
    public bool AutoStart
    {
        set { this._auto_start = value ? -1 : 0; }
    }

    public bool AutoRepeat
    {
        set { this._auto_repeat = value ? 0 : 1; }
    }

    public bool ChangeDisplaySize
    {
        set { this._change_displaysize = value ? 0 : -1; }
    }

    protected int _auto_repeat = 1;
    protected int _auto_start = -1;
    protected int _change_displaysize = -1;
    protected string _path = "";

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
