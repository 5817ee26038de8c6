namespace Zenretia.Login.Models;

public class VersionRes
{
    private string _finalVersion;
    public string FinalVersion 
    { 
        get => _finalVersion; 
        set => _finalVersion = value; 
    }
}
