/*
 * Extracts a RAR archive by starting an unrar executable found on the PATH and waiting for it to
 * exit. Exists and unCompressRAR both depend on the PATH search in Program, so check Exists before
 * extracting. If no unrar is found, Program returns null and starting the process fails.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// 解压 RAR 文件：调用本机安装的 unrar 程序
/// </summary>
public class clsWinrar
{
    /// <summary>
    /// 本机是否安装了 unrar（在 PATH 中）
    /// </summary>
    public static bool Exists()
    {
        return Program() != null;
    }

    private static string Program()
    {
        // Empty PATH entries are skipped. The first directory that holds a file named exactly
        // "unrar", with no extension added, is the one used.
        foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
        {
            if (dir != "" && File.Exists(Path.Combine(dir, "unrar")))
            {
                return Path.Combine(dir, "unrar");
            }
        }
        return null;
    }

    /// <summary>
    /// 把 srcFolder 下的 rarName 解压到 destFolder
    /// </summary>
    public void unCompressRAR(string destFolder, string srcFolder, string rarName)
    {
        // 外部程序不认反斜杠写的路径
        destFolder = destFolder.Replace('\\', Path.DirectorySeparatorChar);
        srcFolder = srcFolder.Replace('\\', Path.DirectorySeparatorChar);
        // Creates the destination and any missing parent folders; this does nothing if the folder
        // already exists.
        Directory.CreateDirectory(destFolder);
        // "x" extracts with folder paths, "-o+" overwrites existing files and "-y" answers yes to
        // every prompt. The trailing separator marks the destination as a folder.
        ProcessStartInfo info = new ProcessStartInfo(Program(), "x -o+ -y \"" + Path.Combine(srcFolder, rarName) + "\" \"" + destFolder + Path.DirectorySeparatorChar + "\"");
        info.UseShellExecute = false;
        info.CreateNoWindow = true;
        using (Process p = Process.Start(info))
        {
            // Blocks until unrar ends. The exit code is not read.
            p.WaitForExit();
        }
    }
}
