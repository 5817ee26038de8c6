namespace System.IO;

/// <summary>
/// Provides a temporary folder on disk.
/// </summary>
public sealed class TempFolder : IDisposable
{
    /// <summary>
    /// true if this object has been diposed.
    /// </summary>
    private bool isDisposed = false;

    /// <summary>
    /// Gets the path.
    /// </summary>
    public string FullPath { get; }

    /// <summary>
    /// Gets true if the directory should not be disposed.
    /// </summary>
    public bool KeepAlive { get; }

    /// <summary>
    /// Create a new instance of a system temporary folder.
    /// </summary>
    /// <param name="keepAlive">true if the directory should not be disposed</param>
    public TempFolder(bool keepAlive = false)
    {
        Guid guid = Guid.NewGuid();
        string path = $"{guid}.tmp";
        FullPath = Path.Combine(Path.GetTempPath(), path);

        Directory.CreateDirectory(FullPath);
        KeepAlive = keepAlive;
    }

    public void Dispose()
    {
        Dispose(false);
        GC.SuppressFinalize(this);
    }

    public void Dispose(bool disposing)
    {
        if (isDisposed)
        {
            return;
        }

        isDisposed = true;
        if (!KeepAlive)
        {
            TryDeleteDirectory();
        }
    }

    private void TryDeleteDirectory()
    {
        try
        {
            Directory.Delete(FullPath, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
