using System.IO;
using System.Reflection;

internal sealed class StringResolver {
    private sealed class StringTable {
        private static readonly ResourceKeyProvider resourceKeyProvider = GetResourceKey;

        public static readonly StringTable Instance = new StringTable();

        private byte[] keyBytes;

        private StringTable() {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceKeyProvider());
            if (stream != null) {
                keyBytes = new byte[16];
                stream.Read(keyBytes, 0, keyBytes.Length);
            }
        }

        public string XorDecode(string value, int key) {
            int num = value.Length;
            char[] charArray = value.ToCharArray();
            while ((num -= 1) >= 0) {
                charArray[num] = (char)((uint)charArray[num] ^ (keyBytes[key & 0xF] | key));
            }
            return new string(charArray);
        }
    }

    private delegate string ResourceKeyProvider();

    public static string DecodeString(string value, int key) {
        return StringTable.Instance.XorDecode(value, key);
    }

    public static string GetResourceKey() {
        char[] charArray = @"Ð×Öð".ToCharArray();
        int num = charArray.Length;
        while ((num -= 1) >= 0) {
            charArray[num] = (char)((uint)charArray[num] ^ 0x87U);
        }
        return new string(charArray);
    }
}
