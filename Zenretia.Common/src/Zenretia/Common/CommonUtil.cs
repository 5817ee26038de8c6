using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Zenretia.Common;

public static class CommonUtil
{
    /// <summary>
    /// Shell-execute a path. If verb is empty, the OS picks the default handler.
    /// </summary>
    public static Process? OpenProcess(string path, string verb = "")
    {
        try
        {
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = path;
            processStartInfo.UseShellExecute = true;
            processStartInfo.Verb = verb;

            return Process.Start(processStartInfo);
        }
        catch
        {
            return null;
        }
    }

    #region Name Util
    public static string GetNextName(this IEnumerable<string> oldNames, string newName)
    {
        if (!oldNames.Contains(newName))
        {
            return newName;
        }

        var index = 1;

        while (oldNames.Contains(newName + "(" + index))
        {
            index += 1;
        }

        return newName + "(" + index;
    }
    #endregion

    /// <summary>
    /// Compress a byte array using deflate
    /// </summary>
    /// <param name="unpck"></param>
    /// <returns></returns>
    public static byte[] Compress(this byte[] unpck)
    {
        using var unpckStream = new MemoryStream();

        using (var cmprStream = new DeflateStream(unpckStream, CompressionMode.Compress))
        {
            cmprStream.Write(unpck, 0, unpck.Length);
            cmprStream.Close();

            return unpckStream.ToArray();
        }
    }

    /// <summary>
    /// Decompress a byte array using deflate
    /// </summary>
    /// <param name="pack"></param>
    /// <returns></returns>
    public static byte[] Decompress(this byte[] pack)
    {
        using var packmem = new MemoryStream(pack);
        using var unpckStream = new MemoryStream();
        var buffer = new byte[pack.Length];

        using (var cmprStream = new DeflateStream(packmem, CompressionMode.Decompress))
        {
            var rtnsize = 0;

            while ((rtnsize = cmprStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                unpckStream.Write(buffer, 0, rtnsize);
            }

            cmprStream.Close();
            return unpckStream.ToArray();
        }
    }

    /// <summary>
    /// Encrypt a string to a base64 encoded string
    /// </summary>
    /// <param name="plain"></param>
    /// <returns></returns>
    public static string Encrypt(this string plain, string key)
    {
        if (string.IsNullOrEmpty(plain) || string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        var dataout = Encrypt(Encoding.UTF8.GetBytes(plain), Encoding.UTF8.GetBytes(key));

        if (dataout is null || dataout.Length == 0)
        {
            return string.Empty;
        }
        else
        {
            return Convert.ToBase64String(dataout);
        }
    }

    /// <summary>
    /// Decrypt a base64 encoded string to a plain string
    /// </summary>
    /// <param name="cipher"></param>
    /// <returns></returns>
    public static string Decrypt(this string cipher, string key)
    {
        if (string.IsNullOrEmpty(cipher) || string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        var datain = Convert.FromBase64String(cipher);
        var dataout = Decrypt(datain, Encoding.UTF8.GetBytes(key));

        if (dataout is null || dataout.Length == 0)
        {
            return string.Empty;
        }
        else
        {
            return Encoding.UTF8.GetString(dataout);
        }
    }

    /// <summary>
    /// Encrypt a byte array; the output starts with the random IV it was encrypted with
    /// </summary>
    /// <param name="plain"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static byte[] Encrypt(this byte[] plain, byte[] key)
    {
        if (plain is null || plain.Length == 0) return Array.Empty<byte>();
        if (key is null || key.Length == 0) return Array.Empty<byte>();

        using var aes = NewAes(ref key);
        using var encryptor = aes.CreateEncryptor();

        return [.. aes.IV, .. FromCyptoTransform(encryptor, plain)];
    }

    /// <summary>
    /// Decrypt a byte array that starts with its IV
    /// </summary>
    /// <param name="cipher"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static byte[] Decrypt(this byte[] cipher, byte[] key)
    {
        if (cipher is null || cipher.Length <= 16) return Array.Empty<byte>();
        if (key is null || key.Length == 0) return Array.Empty<byte>();

        using var aes = NewAes(ref key);
        aes.IV = cipher[..16];
        using var decryptor = aes.CreateDecryptor();

        return FromCyptoTransform(decryptor, cipher[16..]);
    }

    // Private functions

    private static byte[] FromCyptoTransform(ICryptoTransform m, byte[] data)
    {
        try
        {
            using var ms = new MemoryStream();
            using var cs = new CryptoStream(ms, m, CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();
            return ms.ToArray();
        }
        catch
        {
            return Array.Empty<byte>();
        }
    }

    private static Aes NewAes(in byte[] key)
    {
        var keyData = SHA256.HashData(key);
        var ivData = RandomNumberGenerator.GetBytes(16);

        var cipher = Aes.Create();
        cipher.Padding = PaddingMode.PKCS7;
        cipher.Key = keyData;
        cipher.IV = ivData;
        cipher.Mode = CipherMode.CBC;

        return cipher;
    }

    public static bool ToDoubleEx(this string text, out double value)
    {
        return double.TryParse(text?.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value);
    }

    public static int GreatestCommonDivisor(this int a, int b)
    {
        return b == 0 ? Math.Abs(a) : b.GreatestCommonDivisor(a % b);
    }

    public static int ClampedClosedInterval(this int value, int min, int max)
    {
        return Math.Clamp(value, min, max);
    }

    public static string MultipliedBy(this char c, int count)
    {
        return new string(c, count);
    }
}
