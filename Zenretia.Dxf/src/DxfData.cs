using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Zenretia.Dxf;

public class DxfData {

    public DxfData() {
    }

    public DxfData(short code, object value, int line = 0) {
        Code = code;
        Value = value;
        Line = line;
    }

    private short _code = -1;

    private object? _value = null;

    private int _line = -1;

    public short Code {
        get => _code;
        set => _code = value;
    }

    public object? Value {
        get => _value;
        set => _value = value;
    }

    public int Line {
        get => _line;
        set => _line = value;
    }

    public byte ByteValue => (byte)Value!;

    public byte[] BytesValue => (byte[])Value!;

    public short ShortValue => (short)Value!;

    public int IntValue => (int)Value!;

    public long LongValue => (long)Value!;

    public bool BoolValue => (bool)Value!;

    public double DoubleValue => (double)Value!;

    public string StringValue => (string)Value!;

    public string HexValue => (string)Value!;

    public static DxfData Read(StreamReader sr, ref int line) {
        var codeStr = sr.ReadLine();
        line += 1;
        short code = 0;
        if (!short.TryParse(codeStr, out code)) {
            throw new DxfException(new DxfData(-1, codeStr!, line));
        }
        var valueStr = sr.ReadLine();
        if (valueStr is null) {
            throw new DxfException(new DxfData(code, "<EOF>", line));
        }
        line += 1;
        return new DxfData(code, Parse(code, valueStr!, line), line);
    }

    public int GetAsInt() =>
        Value switch {
            short s => s,
            int i => i,
            long l => (int)l,
            double d => (int)d,
            string s when int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) => i,
            _ => 0,
        };

    public string GetAsString() =>
        Convert.ToString(Value, CultureInfo.InvariantCulture) ?? string.Empty;

    public bool GetAsBool() =>
        Value is bool b ? b : Value is string s ? bool.TryParse(s, out var v) && v : GetAsInt() != 0;

    public override string ToString() =>
        $"{Code}: {Value}";

    private static object Parse(short code, string value, int line) =>
        code switch {
            >= 0 and <= 9 => ParseString(code, value, line),
            >= 10 and <= 39 => ParseDouble(code, value, line),
            >= 40 and <= 59 => ParseDouble(code, value, line),
            >= 60 and <= 79 => ParseShort(code, value, line),
            >= 90 and <= 99 => ParseInt(code, value, line),
            100 => ParseString(code, value, line),
            101 => ParseString(code, value, line),
            102 => ParseString(code, value, line),
            105 => ParseHex(code, value, line),
            >= 110 and <= 119 => ParseDouble(code, value, line),
            >= 120 and <= 129 => ParseDouble(code, value, line),
            >= 130 and <= 139 => ParseDouble(code, value, line),
            >= 140 and <= 149 => ParseDouble(code, value, line),
            >= 160 and <= 169 => ParseLong(code, value, line),
            >= 170 and <= 179 => ParseShort(code, value, line),
            >= 210 and <= 239 => ParseDouble(code, value, line),
            >= 270 and <= 279 => ParseShort(code, value, line),
            >= 280 and <= 289 => ParseShort(code, value, line),
            >= 290 and <= 299 => ParseBool(code, value, line),
            >= 300 and <= 309 => ParseString(code, value, line),
            >= 310 and <= 319 => ParseBytes(code, value, line),
            >= 320 and <= 329 => ParseHex(code, value, line),
            >= 330 and <= 369 => ParseHex(code, value, line),
            >= 370 and <= 379 => ParseShort(code, value, line),
            >= 380 and <= 389 => ParseShort(code, value, line),
            >= 390 and <= 399 => ParseHex(code, value, line),
            >= 400 and <= 409 => ParseShort(code, value, line),
            >= 410 and <= 419 => ParseString(code, value, line),
            >= 420 and <= 429 => ParseInt(code, value, line),
            >= 430 and <= 439 => ParseString(code, value, line),
            >= 440 and <= 449 => ParseInt(code, value, line),
            >= 450 and <= 459 => ParseInt(code, value, line),
            >= 460 and <= 469 => ParseDouble(code, value, line),
            >= 470 and <= 479 => ParseString(code, value, line),
            >= 480 and <= 481 => ParseHex(code, value, line),
            999 => ParseString(code, value, line),
            >= 1000 and <= 1003 => ParseString(code, value, line),
            1004 => ParseBytes(code, value, line),
            >= 1005 and <= 1009 => ParseString(code, value, line),
            >= 1010 and <= 1059 => ParseDouble(code, value, line),
            >= 1060 and <= 1070 => ParseShort(code, value, line),
            1071 => ParseInt(code, value, line),
            _ => ParseString(code, value, line),
        };

    private static byte ParseByte(short code, string value, int line) {
        if (byte.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var v)) {
            return v;
        } else {
            throw new DxfException(new DxfData(code, value, line));
        }
    }

    private static byte[] ParseBytes(short code, string value, int line) {
        var result = new List<byte>();
        int i = 0;
        while (i < value.Length) {
            if (byte.TryParse(value[i] + "" + value[i += 1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var b)) {
                result.Add(b);
            } else {
                throw new DxfException(new DxfData(code, value, line));
            }
            i += 1;
        }
        return result.ToArray();
    }

    private static short ParseShort(short code, string value, int line) {
        if (short.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var s1)) {
            return s1;
        }
        if (double.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var d1)) {
            return (short)d1;
        }
        throw new DxfException(new DxfData(code, value, line));
    }

    private static int ParseInt(short code, string value, int line) {
        if (int.TryParse(value, NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var v)) {
            return v;
        }
        throw new DxfException(new DxfData(code, value, line));
    }

    private static long ParseLong(short code, string value, int line) {
        if (long.TryParse(value, NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var v)) {
            return v;
        }
        throw new DxfException(new DxfData(code, value, line));
    }

    private static bool ParseBool(short code, string value, int line) =>
        ParseInt(code, value, line) > 0;

    private static double ParseDouble(short code, string value, int line) {
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) {
            return v;
        }
        throw new DxfException(new DxfData(code, value, line));
    }

    private static string ParseString(short code, string value, int line) =>
        Unescape(value);

    private static string ParseHex(short code, string value, int line) {
        if (long.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v1)) {
            return v1.ToString("X");
        }
        throw new DxfException(new DxfData(code, value, line));
    }

    private static string Unescape(string str) {
        var chr = '\0';
        var sb = new StringBuilder();
        for (int i = 0; i < str.Length; i += 1) {
            var c = str[i];
            chr = c;
            if (c == '^') {
                chr = '\t';
            }
            sb.Append(chr);
        }
        return sb.ToString().Trim();
    }

}
