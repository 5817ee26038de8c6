using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using static System.FormattableString;

namespace Zenretia.Login.Models;

public class ZenretiaLoginData
{
    public string PCAccount => _pcAccount;
    public string EncKey => _encKey;
    public string DeviceID => _deviceId;
    public string EncryptionKey => _encKey;
    public string MacAddress => GetMACAddress();
    public string MachineName => Environment.MachineName;

    /// <summary>Wait between two polls of the server while the program runs (ms).</summary>
    public const int NormalUseInterval = 60000;

    public bool IsNormal { get; private set; }

    private readonly string _pcAccount = string.Empty;
    private readonly string _encKey = string.Empty;
    private readonly string _deviceId = string.Empty;
    private readonly WindowsIdentity _identity;

    public ZenretiaLoginData()
    {
        IsNormal = IsNormalProcess();
        _identity = WindowsIdentity.GetCurrent();
        var arr = _identity.Name.Split('\\');
        if (arr.Length == 2)
        {
            _pcAccount = $"{arr.First()}/{arr.Last()}";
        }
        else
        {
            _pcAccount = _identity.Name;
        }

        if (IsNormal)
        {
            _encKey = GetCombinedIDs();
            var hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(EncKey));
            var guids = hash.Select(x => x.ToString("X")).ToArray();
            _deviceId = string.Join(string.Empty, guids);
            return;
        }

        try
        {
            _encKey = _identity.User.Value;
        }
        catch
        {
            _encKey = GetMACAddress();
            if (string.IsNullOrEmpty(EncKey)) 
                _encKey = Invariant($"Windows Defender");
        }

        var j = Guid.NewGuid();
        _deviceId = j.ToString();
    }

    public override string ToString()
    {
        if (IsNormal)
        {
            return _pcAccount;
        }

        return _pcAccount + " (restricted)";
    }

    bool IsNormalProcess()
    {
        try
        {
            using var processes = new ManagementObjectSearcher(Invariant($"Win32_Process")).Get();
            var e = processes.GetEnumerator();
            e.MoveNext();

            if ((uint)e.Current[Invariant($"ExecutablePath")] > 0)
            {
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }

    string GetMACAddress()
    {
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
        for (int i = 0; i < nics.Length; i++)
        {
            NetworkInterface adapter = nics[i];
            if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
            if (adapter.OperationalStatus != OperationalStatus.Up) continue;
            if (adapter.GetPhysicalAddress().GetAddressBytes().Length == 0) continue;
            PhysicalAddress address = adapter.GetPhysicalAddress();
            byte[] bytes = address.GetAddressBytes();

            var guids = bytes.Select(x => x.ToString("X")).ToArray();
            return string.Join(string.Empty, guids);
        }
        return string.Empty;
    }

    string GetCombinedIDs()
    {
        StringBuilder sb = new();
        try
        {
            sb.Append(_identity.User.Value);
        }
        catch { }

        try
        {
            using var procid = new ManagementObjectSearcher(Invariant($"select ProcessorId from Win32_Processor")).Get();
            var e = procid.GetEnumerator();
            e.MoveNext();
            var processor = (string)e.Current[Invariant($"ProcessorId")];
            if (!string.IsNullOrEmpty(processor))
            {
                sb.Append(processor);
            }
        }
        catch { }

        try
        {
            using var diskid = new ManagementObjectSearcher(Invariant($"select Serialnumber from Win32_BaseBoard")).Get();
            var e = diskid.GetEnumerator();
            e.MoveNext();
            var bseboard = (string)e.Current[Invariant($"Serialnumber")];
            if (!string.IsNullOrEmpty(bseboard))
            {
                sb.Append(bseboard);
            }
        }
        catch { }

        try
        {
            using var sysid = new ManagementObjectSearcher(Invariant($"select Serialnumber from Win32_OperatingSystem")).Get();
            var e = sysid.GetEnumerator();
            e.MoveNext();
            var serialnumber = (string)e.Current[Invariant($"Serialnumber")];
            if (!string.IsNullOrEmpty(serialnumber))
            {
                sb.Append(serialnumber);
            }
        }
        catch { }

        if (sb.Length == 0)
        {
            var sid = GetMACAddress();
            return sid;
        }

        return $"{sb}";
    }
}
