using ReactiveUI.SourceGenerators;

namespace Zenretia.Configuration;

// The connection as SettingHiveConnectionItem reads and writes it: server, user and password are the inputs'
// values; database, port and folder have no input of their own.
public partial class SettingHiveConnection
{
    public string? ServerName
    {
        get => ServerAddress.Value;
        set => ServerAddress.Value = value;
    }

    public string? UserName
    {
        get => ServerId.Value;
        set => ServerId.Value = value;
    }

    public string? Password
    {
        get => ServerPassword.Value;
        set => ServerPassword.Value = value;
    }

    [Reactive]
    public partial string? Database { get; set; }

    [Reactive]
    public partial string? Port { get; set; }

    [Reactive]
    public partial string? Folder { get; set; }
}
