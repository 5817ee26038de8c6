using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Zenretia.Cutting;

public class CutCmd : CutItem
{
    /// <summary>
    /// 刀下
    /// </summary>
    private static readonly CutCmd knifeDown = new(null, null, "KnifeDown", null);
    /// <summary>
    /// 刀起
    /// </summary>
    private static readonly CutCmd knifeUp = new(null, null, "KnifeUp", null);
    /// <summary>
    /// 笔下
    /// </summary>
    private static readonly CutCmd penDown = new(null, null, "PenDown", null);
    /// <summary>
    /// 笔起
    /// </summary>
    private static readonly CutCmd penUp = new(null, null, "PenUp", null);
    /// <summary>
    /// 磨刀
    /// </summary>
    private static readonly CutCmd sharpen = new(null, null, "Sharpen", null);
    /// <summary>
    /// 复位
    /// </summary>
    private static readonly CutCmd reset = new(null, null, "Reset", null);

    /// <summary>
    /// 刀下
    /// </summary>
    public static CutCmd KnifeDown => knifeDown;
    /// <summary>
    /// 刀起
    /// </summary>
    public static CutCmd KnifeUp => knifeUp;
    /// <summary>
    /// 笔下
    /// </summary>
    public static CutCmd PenDown => penDown;
    /// <summary>
    /// 笔起
    /// </summary>
    public static CutCmd PenUp => penUp;
    /// <summary>
    /// 磨刀
    /// </summary>
    public static CutCmd Sharpen => sharpen;
    /// <summary>
    /// 复位
    /// </summary>
    public static CutCmd Reset => reset;

    /// <summary>
    /// X坐标
    /// </summary>
    public int? X { get; set; }

    /// <summary>
    /// Y坐标
    /// </summary>
    public int? Y { get; set; }

    /// <summary>
    /// 代码
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// 标签
    /// </summary>
    public string? Arg { get; set; }

    /// <summary>
    /// 包含XY坐标
    /// </summary>
    /// <returns></returns>
    public bool HasXY() => X.HasValue || Y.HasValue;

    /// <summary>
    /// 包含代码
    /// </summary>
    /// <returns></returns>
    public bool HasCode() => string.IsNullOrEmpty(Code) is false;

    /// <summary>
    /// 包含标签
    /// </summary>
    /// <returns></returns>
    public bool HasArg() => string.IsNullOrEmpty(Arg) is false;

    /// <summary>
    /// 空
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty() => X is null && Y is null && Code is null && Arg is null;

    /// <summary>
    /// 仅代码
    /// </summary>
    /// <returns></returns>
    public bool IsCode() => X is null && Y is null && Code is not null && Arg is null;

    /// <summary>
    /// 仅XY坐标
    /// </summary>
    /// <returns></returns>
    public bool IsXY() => X.HasValue && Y.HasValue && Code is null && Arg is null;

    /// <summary>
    /// 仅XY坐标和代码
    /// </summary>
    /// <returns></returns>
    public bool IsXYCode() => X.HasValue && Y.HasValue && Code is not null && Arg is null;

    /// <summary>
    /// 仅标签
    /// </summary>
    /// <returns></returns>
    public bool IsLabel() => X is null && Y is null && Code is null && Arg is not null;

    /// <summary>
    /// 是否为钻头命令
    /// </summary>
    /// <returns></returns>
    public bool IsDrill() => Code == "SetL" || Code == "SetH" || Code == "SetM";

    /// <summary>
    /// 是否为刀下
    /// </summary>
    /// <returns></returns>
    public bool IsKnifeDown() => Code == "SetM" || Code == "KnifeDown";

    /// <summary>
    /// 是否为刀起
    /// </summary>
    /// <returns></returns>
    public bool IsKnifeUp() => Code == "SetL" || Code == "KnifeUp";

    /// <summary>
    /// 是否为笔下
    /// </summary>
    /// <returns></returns>
    public bool IsPenDown() => Code == "PenDown";

    /// <summary>
    /// 是否为笔起
    /// </summary>
    /// <returns></returns>
    public bool IsPenUp() => Code == "PenUp";

    /// <summary>
    /// 是否为序列图命令
    /// </summary>
    /// <returns></returns>
    public bool IsSequence() => Code == "SEQUENCE";

    /// <summary>
    /// 坐标
    /// </summary>
    /// <returns></returns>
    public CutPoint? Point()
    {
        if (X.HasValue is false || Y.HasValue is false)
        {
            return null;
        }

        return new(X!.Value, Y!.Value);
    }

    private CutCmd(int? x, int? y, string? code, string? arg)
    {
        X = x;
        Y = y;
        Code = code;
        Arg = arg;
    }

    public CutCmd(string code, string? arg) : this(null, null, code, arg) { }

    public CutCmd(int x, int y, string? code) : this(x, y, code, null) { }

    /// <summary>
    /// 创建坐标命令
    /// </summary>
    /// <returns></returns>
    public static CutCmd CreateXY(int x, int y, string? code = null) => new(x, y, code, null);

    /// <summary>
    /// 创建代码命令
    /// </summary>
    /// <returns></returns>
    public static CutCmd CreateCmd(string code, string? arg = null) => new(null, null, code, arg);

    /// <summary>
    /// 创建标签
    /// </summary>
    /// <returns></returns>
    public static CutCmd CreateLabel(string arg) => new(null, null, null, arg);

    /// <summary>
    /// 输出USS命令
    /// </summary>
    /// <returns></returns>
    public string Output()
    {
        var sb = new StringBuilder();

        if (X is not null)
        {
            sb.Append($" X{X}");
        }
        if (Y is not null)
        {
            sb.Append($" Y{Y}");
        }
        if (Code is not null)
        {
            sb.Append($"{Code}");
        }
        if (Arg is not null)
        {
            sb.Append($"{Arg}");
        }

        sb.Append(";");

        return sb.ToString();
    }

    public override string ToString() => Code ?? "";

    public string Description()
    {
        if (IsEmpty())
        {
            return string.Empty;
        }
        if (IsXY())
        {
            return string.Empty;
        }
        if (HasCode() is false)
        {
            throw new InvalidOperationException();
        }

        return Code switch
        {
            "KnifeUp" => "刀起",
            "KnifeDown" => "刀下",
            "PenUp" => "笔起",
            "PenDown" => "笔下",
            "SetL" => "刀起",
            "SetM" => "刀下",
            "SetH" => "重力",
            "IoOut" => "IO输出",
            "IoWait" => "等待IO",
            "SetOP" => "光标压力",
            "SetSP" => "刀压力",
            "Clear" => "清空刀路",
            "ClearXY" => "清空刀路",
            "ClearEndPoint" => "清空刀路",
            "MarkCross" => "记录出刀点",
            "MarkOrigin" => "记录原点",
            "MarkPoint" => "记录Mark点",
            "GS0" => "启动相机灯",
            "GS1" => "亮光相机灯",
            "GSS" => "亮光相机灯",
            "GS2" => "停止相机灯",
            "GSE" => "停止相机灯",
            "SEQUENCE" => "序列图",
            "Flip_X" => "X镜像",
            "FlipX" => "X镜像",
            "Flip_Y" => "Y镜像",
            "FlipY" => "Y镜像",
            "Rotate_X90" => "X顺时针90度",
            "DegreeX90" => "X顺时针90度",
            "Rotate_X90_1" => "X顺时针90度",
            "DegreeXiao90" => "X顺时针90度",
            "Rotate_X90_2" => "X逆时针90度",
            "DegreeXNeg90" => "X逆时针90度",
            "Rotate_X180" => "X旋转180度",
            "DegreeX180" => "X旋转180度",
            "Rotate_Y90" => "Y顺时针90度",
            "DegreeY90" => "Y顺时针90度",
            "Rotate_Y90_1" => "Y顺时针90度",
            "DegreeYiao90" => "Y顺时针90度",
            "Rotate_Y90_2" => "Y逆时针90度",
            "DegreeYNeg90" => "Y逆时针90度",
            "Rotate_Y180" => "Y旋转180度",
            "DegreeY180" => "Y旋转180度",
            "Fast_Knife_Up" => "刀起",
            "SET3" => "刀下",
            "SET2" => "重力",
            "SET1" => "刀起",
            "IOOut" => "IO输出",
            "IOWait" => "等待IO",
            "SETOP" => "压力1",
            "SETSP" => "压力2",
            "Camera_Led" => "亮光相机灯",
            "SetOpSp" => "压力1",
            "SetOpSp32" => "压力1",
            "SetOpSpAll" => "压力1",
            "SetOpAll" => "压力1",
            "SetOpAll32" => "压力1",
            "SetSpAll" => "压力2",
            "SetSpAll32" => "压力2",
            "SetSp32" => "压力2",
            "PosScale" => "点坐标缩放",
            "Position_X" => "X镜像",
            "Position_Y" => "Y镜像",
            "Position_N" => "N镜像",
            "Position_Rotate_0" => "坐标旋转0度",
            "Position_Rotate_90" => "坐标旋转90度",
            "Position_Rotate_180" => "坐标旋转180度",
            "Position_Rotate_270" => "坐标旋转270度",
            _ => "自定义",
        };
    }
    /// <summary>
    /// The codes that a cut file line may begin with; what follows the code is its text.
    /// </summary>
    private static readonly string[] codes = [.. new[]
    {
        "/Z0/Z", "/Z", "/NU PF PF PF   //Part", "/WX", "/LX Z2 WX", "/LS WX", "/S",
        "KnifeDown", "KnifeUp", "PenDown", "PenUp", "Sharpen", "Reset", "G70", "G71", "G91",
    }.OrderByDescending(x => x.Length)];

    /// <summary>
    /// The type that some codes stand for: the file identifier, the message and the piece sequence.
    /// </summary>
    private static readonly Dictionary<string, string> types = new()
    {
        ["/Z0/Z"] = "#U",
        ["/Z"] = CutDefault.VK21Char,
        ["/NU PF PF PF   //Part"] = "SEQ",
    };

    /// <summary>
    /// The code, empty for a bare position or text.
    /// </summary>
    public string Cmd => Code ?? string.Empty;

    /// <summary>
    /// The type of the command: "#U", "SEQ", the text type, else its code.
    /// </summary>
    public string Type => Code is null ? (Arg is null ? string.Empty : CutDefault.VK21Char) : types.GetValueOrDefault(Code, Code);

    public CutCmd WithText(string text)
    {
        Arg = text;
        return this;
    }

    public bool IsShortForm() => HasXY();

    /// <summary>
    /// A bare position, where a knife run starts or goes on.
    /// </summary>
    public bool IsTriangle() => IsXY();

    /// <summary>
    /// Lifts the knife: a knife run ends.
    /// </summary>
    public bool IsKnifeType() => IsKnifeUp();

    /// <summary>
    /// A move to a position with the knife up.
    /// </summary>
    public bool IsMoveType() => HasXY() && Code == "/WX";

    public bool IsCmdType() => IsKnifeUp();

    public bool IsDrillType() => Code == "/LS WX" || IsDrill();

    public bool IsLabelType() => Type == CutDefault.VK21Char;

    public bool IsGroupCmd() => Type == "SEQ";

    /// <summary>
    /// The command with the text line that follows it.
    /// </summary>
    public CutItem CombineTo(CutCmd text) => new CutMsgBlock(this, text);

    /// <summary>
    /// The command with the position line and the text line that follow it.
    /// </summary>
    public CutItem CombineTo(CutCmd xy, CutCmd text) => new CutLabelBlock(this, xy, text);

    /// <summary>
    /// Parses one line as <see cref="Output"/> writes it: " X{x} Y{y}{code}{text};".
    /// Returns null for a blank line.
    /// </summary>
    public static CutCmd? Parse(string line)
    {
        var match = Regex.Match(line.TrimEnd('\r', '\n', ';'), @"^\s*(?:X(-?\d+))?\s*(?:Y(-?\d+))?(.*)$", RegexOptions.Singleline);
        int? x = match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : null;
        int? y = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : null;
        var rest = match.Groups[3].Value;
        if (x is null && y is null && string.IsNullOrWhiteSpace(rest))
        {
            return null;
        }
        var code = codes.FirstOrDefault(c => rest.StartsWith(c, StringComparison.Ordinal)) ?? (rest.Length == 0 ? null : rest);
        var arg = code is null || rest.Length == code.Length ? null : rest[code.Length..];
        return new(x, y, code, arg);
    }
}
