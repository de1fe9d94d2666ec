using System.IO;

/// <summary>Writes an internet shortcut (.url) file.</summary>
public class CreateShortcutLib
{
    /// <summary>Writes folder/title.url pointing at url.</summary>
    public void CreateShortcutFile(string title, string url, string folder)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, title + ".url"), "[InternetShortcut]\r\nURL=" + url + "\r\n");
    }
}
