using System.IO;

/// <summary>
/// Reads a whole text file from a path or a file/jar URL (jar:file://ARCHIVE!/assets/x reads
/// ARCHIVE/assets/x). Gives null when the file is missing.
/// </summary>
public static class SimpleLoader
{
    public static string loadText(string url)
    {
        var path = url.Replace("jar:file://", string.Empty).Replace("file://", string.Empty).Replace("!/", "/");
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }
}
