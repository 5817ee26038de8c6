using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Zenretia.UI;

public static class ClipboardManager
{
    static readonly string Key = "Zenretia.ClipboardData";

    /// <summary>
    /// Gets data stored in JSON format from the clipboard.
    /// </summary>
    /// <returns>The clipboard data if present, otherwise the default value of <typeparamref name="T"/>.</returns>
    /// <typeparam name="T">The type of data contained within the clipboard</typeparam>
    public static T GetData<T>()
    {
        for (int n = 0; n < 10; n++)
        {
            try
            {
                if (Clipboard.ContainsData(Key) && Clipboard.TryGetData(Key, out T clipdata))
                {
                    return clipdata;
                }
                else
                {
                    return default;
                }
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode == unchecked((int)0x800401D0))
                {
                    Thread.Sleep(10);
                    continue;
                }
                return default;
            }
            catch
            {
                return default;
            }
        }
        return default;
    }

    /// <summary>
    /// Store data as JSON format.
    /// </summary>
    /// <param name="data">Data to store in the clipboard</param>
    public static void SetData<T>(T data)
    {
        Clipboard.SetDataAsJson(Key, data);
        Clipboard.Flush();
    }
}
