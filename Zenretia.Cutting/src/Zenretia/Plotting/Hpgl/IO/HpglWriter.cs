namespace Zenretia.Plotting.Hpgl.IO;

/// <summary>
/// Writes the commands of an HPGL plot to a file.
/// </summary>
public class HpglWriter
{
    public void Write(string filePath, IEnumerable<string> commands)
    {
        File.WriteAllText(filePath, string.Concat(commands));
    }
}
