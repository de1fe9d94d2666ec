using System.Web.UI;

/// <summary>
/// Messages and scripts for the browser. Each registers a startup script on the page, through the
/// page's ScriptManager when it has one, so that it also runs after an UpdatePanel postback.
/// </summary>
public static class Js
{
    /// <summary>An artDialog message box with the alert icon.</summary>
    public static void InfoArtMsg(Page page, string msg)
    {
        InfoArtMsg(page, msg, "alert");
    }

    /// <summary>An artDialog message box with the given icon ("succeed", "error", "alert").</summary>
    public static void InfoArtMsg(Page page, string msg, string icon)
    {
        RegisterStartupScript(page, "art.dialog( {content:'" + Escape(msg) + "',lock:true,icon:'" + icon + "',width:'200px'},function(){ return true; });");
    }

    /// <summary>An artDialog message box that closes itself after the given seconds.</summary>
    public static void InfoArtMsg(Page page, string msg, string icon, int seconds)
    {
        RegisterStartupScript(page, "art.dialog( {content:'" + Escape(msg) + "',lock:true,icon:'" + icon + "',time:" + seconds + ",width:'200px'},function(){ return true; });");
    }

    /// <summary>A plain alert.</summary>
    public static void InfoMsg(Page page, string msg)
    {
        RegisterStartupScript(page, "alert('" + Escape(msg) + "');");
    }

    public static void OpenWindowString(Page page, string url, string features)
    {
        RegisterStartupScript(page, "window.open('" + url + "','','" + features + "');");
    }

    /// <summary>Registers script text (without script tags) to run when the page loads.</summary>
    public static void RegisterStartupScript(Page page, string script)
    {
        // Mono's ScriptManager.RegisterStartupScript fails on a page without a ScriptManager.
        if (ScriptManager.GetCurrent(page) != null)
        {
            ScriptManager.RegisterStartupScript(page, page.GetType(), script, script, true);
        }
        else
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), script, script, true);
        }
    }

    /// <summary>Makes the message fit in a single-quoted script string.</summary>
    internal static string Escape(string msg)
    {
        return msg.Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
    }
}
