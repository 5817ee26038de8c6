using System;
using System.IO;
using System.Reflection;

internal class EmbeddedTables {
    public static int GetInt32Entry(int i) {
        return TableHolder.Instance.Int32Values[i];
    }
    public static long GetInt64Entry(int i) {
        return TableHolder.Instance.Int64Values[i];
    }
    public static float GetSingleEntry(int i) {
        return TableHolder.Instance.SingleValues[i];
    }
    public static double GetDoubleEntry(int i) {
        return TableHolder.Instance.DoubleValues[i];
    }

    public static Array DeserializeArray(byte[] buf) {
        using Stream stream = cl.ahq(new MemoryStream(buf));
        return TableHolder.ReadArrayFromStream(stream);
    }

    public static string DecodeLiteral() {
        char[] charArray = @"ÄúÒýî".ToCharArray();
        int num = charArray.Length;
        while (--num >= 0) {
            charArray[num] = (char)((uint)charArray[num] ^ 151U);
        }
        return new string(charArray);
    }

    private delegate string ManifestNameProvider();

    private sealed class TableHolder {
        private static readonly ManifestNameProvider manifestNameProvider = DecodeLiteral;

        public static readonly TableHolder Instance = new TableHolder();

        internal int[] Int32Values;

        internal long[] Int64Values;

        internal float[] SingleValues;

        internal double[] DoubleValues;

        private TableHolder() {
            Stream stream = cl.ahq(Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestNameProvider()));
            ReadTables(stream);
        }

        private void ReadTables(Stream stream) {
            int num;
            BinaryReader binaryReader = new BinaryReader(stream);
            num = binaryReader.ReadInt32() ^ 791622008;
            if (num > 0) {
                Int32Values = new int[num];
                while (--num >= 0) {
                    Int32Values[num] = binaryReader.ReadInt32() ^ 473061086;
                }
            }
            num = binaryReader.ReadInt32() ^ 1426622713;
            if (num > 0) {
                Int64Values = new long[num];
                while (--num >= 0) {
                    Int64Values[num] = binaryReader.ReadInt64() ^ 1952458068L;
                }
            }
            num = binaryReader.ReadInt32() ^ 1699962410;
            if (num > 0) {
                SingleValues = new float[num];
                while (--num >= 0) {
                    SingleValues[num] = binaryReader.ReadSingle();
                }
            }
            num = binaryReader.ReadInt32() ^ 824424424;
            if (num > 0) {
                DoubleValues = new double[num];
                while (--num >= 0) {
                    DoubleValues[num] = binaryReader.ReadDouble();
                }
            }
        }

        internal static Array ReadArrayFromStream(Stream stream) {
            BinaryReader binaryReader = new BinaryReader(stream);
            int num = binaryReader.ReadInt32() ^ 188212592;
            string typeName = binaryReader.ReadString();
            byte b = binaryReader.ReadByte();
            if (b == 1) {
                byte[] bytes = new byte[num];
                binaryReader.Read(bytes, 0, num);
                return bytes;
            }
            if (b == 2) {
                return binaryReader.ReadChars(num);
            }
            Array array = Array.CreateInstance(Type.GetType(typeName, true), num);
            ReadElements(b, array, num, binaryReader);
            return array;
        }

        private static void ReadElements(byte kind, Array target, int count, BinaryReader reader) {
            for (int i = 0; i < count; i++) {
                object value = kind switch {
                    3 => reader.ReadBoolean(),
                    4 => reader.ReadDouble(),
                    5 => reader.ReadInt16(),
                    6 => reader.ReadInt32(),
                    7 => reader.ReadInt64(),
                    8 => reader.ReadSByte(),
                    9 => reader.ReadSingle(),
                    10 => reader.ReadUInt16(),
                    11 => reader.ReadUInt32(),
                    12 => reader.ReadUInt64(),
                    13 => reader.ReadDecimal(),
                    _ => throw new InvalidOperationException(),
                };
                target.SetValue(value, i);
            }
        }
    }
}
