using NetTopologySuite.Geometries;
using System.Runtime.CompilerServices;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Cutting;

public class CutBuilder
{
    public CutRoot Root { get; private set; }

    public CutUnit Unit { get; set; }

    public int PartCount { get; private set; }

    public Matrix3x2d Matrix { get; private set; }

    public bool IsKnifeDown { get; private set; }

    public bool IsPenDown { get; private set; }

    public double X { get; set; }

    public double Y { get; set; }

    public bool UseXYCodeCmd { get; set; }

    public CutBuilder()
    {
        Matrix = Matrix3x2d.Identity;
        Root = new CutRoot();
        PartCount = 0;
        Unit = CutUnit.Um;
        IsPenDown = false;
        IsKnifeDown = false;
    }

    public void PushMatrix(Matrix3x2d matrix)
    {
        Matrix = matrix * Matrix;
    }

    public void PopMatrix()
    {
        Matrix = Matrix3x2d.Identity;
    }

    public void ResetMatrix()
    {
        Matrix = Matrix3x2d.Identity;
    }

    private (int X, int Y) TM(double x, double y)
    {
        var p = new Vector2d(x, y) * Matrix;

        var px = (int)Math.Round(Unit.ConvertMM2CUT(p.X));
        var py = (int)Math.Round(Unit.ConvertMM2CUT(p.Y));

        return (px, py);
    }

    public void StartFile(int fileId, string fileName)
    {
        X = 0.0;
        Y = 0.0;

        KnifeUp(true);
        Append(new CutCmd("/Z0/Z", fileId.ToString()));
        MessageStop(fileName);
        Append(new CutCmd(Unit.Code, null));
        Append(CutCmd.Reset);
        PenUp(true);
        KnifeUp(true);
    }

    public void MessageStop(string message)
    {
        if (message.Contains(' '))
        {
            throw new ArgumentException("Message for MessageStop must not include any whitespace.", "message");
        }

        Append(new CutCmd("/Z", null).WithText(message));
    }

    public void EndFile()
    {
        Append(new CutCmd("/S", null));
    }

    public void StartPart()
    {
        int stepCount = PartCount;

        KnifeUp(true);
        Append(new CutCmd("/NU PF PF PF   //Part", PartCount.ToString()));
        PartCount = stepCount + 1;
    }

    public void EndPart()
    {
        KnifeUp(true);
    }

    public void KnifeDown(bool ignoreState = false)
    {
        if (ignoreState || IsKnifeDown == false)
        {
            Append(CutCmd.KnifeDown);
            IsKnifeDown = true;
        }
    }

    public void KnifeUp(bool ignoreState = false)
    {
        if (ignoreState || IsKnifeDown == true)
        {
            Append(CutCmd.KnifeUp);
            IsKnifeDown = false;
        }
    }

    public void KnifeUpMove(int xx, int yy)
    {
        Append(new CutCmd(xx, yy, "/WX"));
        X = xx;
        Y = yy;
        IsKnifeDown = false;
    }

    public void KnifeDownMove(int xx, int yy)
    {
        Append(new CutCmd(xx, yy, "/LX Z2 WX"));
        IsKnifeDown = true;
        X = xx;
        Y = yy;
    }

    public void PenDown(bool ignoreState = false)
    {
        if (ignoreState || IsPenDown == false)
        {
            Append(CutCmd.PenDown);
            IsPenDown = true;
        }
    }

    public void PenUp(bool ignoreState = false)
    {
        if (ignoreState || IsPenDown == true)
        {
            Append(CutCmd.PenUp);
            IsPenDown = false;
        }
    }

    private void MoveTo(int x, int y)
    {
        Append(new CutCmd(x, y, null));
        X = x;
        Y = y;
    }

    private void Append(CutItem x)
    {
        Root.Items.Add(x);
    }

    public void Append(IEnumerable<PathNode> nodes)
    {
        foreach (var i in nodes)
        {
            switch (i.Verb)
            {
                case PathVerb.MoveTo:
                    {
                        double mx = i.Values[0].X;
                        double my = i.Values[0].Y;
                        var mp = TM(mx, my);
                        int mpx = mp.X;
                        int mpy = mp.Y;
                        if (UseXYCodeCmd)
                        {
                            KnifeUpMove(mpx, mpy);
                        }
                        else
                        {
                            KnifeUp();
                            MoveTo(mpx, mpy);
                        }
                        X = mx;
                        Y = my;
                        break;
                    }
                case PathVerb.LineTo:
                    {
                        double lx = i.Values[1].X;
                        double ly = i.Values[1].Y;
                        var lp = TM(lx, ly);
                        int lpx = lp.X;
                        int lpy = lp.Y;
                        if (UseXYCodeCmd)
                        {
                            KnifeDownMove(lpx, lpy);
                        }
                        else
                        {
                            KnifeDown();
                            MoveTo(lpx, lpy);
                        }
                        X = lx;
                        Y = ly;
                        break;
                    }
                case PathVerb.CubicTo:
                    {
                        double cx = i.Values[1].X;
                        double c1x = default;
                        double c2x = default;
                        double cy = i.Values[1].Y;
                        double c1y = default;
                        double c2y = default;
                        var cubicControlPut = ApproximateCBezier(X, Y, cx, cy, c1x = i.Values[4].X, c1y = i.Values[4].Y, c2x = i.Values[5].X, c2y = i.Values[5].Y).ToList();
                        var cubicBeginningPp = TM(cubicControlPut[0].X, cubicControlPut[0].Y);
                        int cubicBeginningPpx = cubicBeginningPp.X;
                        int cubicBeginningPpy = cubicBeginningPp.Y;
                        if (UseXYCodeCmd)
                        {
                            KnifeDownMove(cubicBeginningPpx, cubicBeginningPpy);
                        }
                        else
                        {
                            KnifeDown();
                            MoveTo(cubicBeginningPpx, cubicBeginningPpy);
                        }
                        for (int j = 1; j < cubicControlPut.Count; j++)
                        {
                            var cubicControlPp = TM(cubicControlPut[j].X, cubicControlPut[j].Y);
                            cubicBeginningPpx = cubicControlPp.X;
                            cubicBeginningPpy = cubicControlPp.Y;
                            MoveTo(cubicBeginningPpx, cubicBeginningPpy);
                        }
                        var cubicEndingPut = cubicControlPut[cubicControlPut.Count - 1];
                        X = cubicEndingPut.X;
                        Y = cubicEndingPut.Y;
                        break;
                    }
                case PathVerb.Close:
                case PathVerb.Done:
                    break;
                case PathVerb.ArcTo:
                default:
                    throw new Exception();
            }
        }
    }

    public void AppendDrill(double x_metric, double y_metric)
    {
        var p = TM(x_metric, y_metric);
        int x = p.X;
        int y = p.Y;

        Append(new CutCmd(x, y, "/LS WX"));
        X = x;
        Y = y;
        KnifeUp();
    }

    public void AppendCut(LineString lineString)
    {
        KnifeUp();

        var coordinates = lineString.Coordinates;

        var first = coordinates[0];
        var p = TM(first.X, first.Y);
        int px = p.X;
        int py = p.Y;
        MoveTo(px, py);
        KnifeDown();

        foreach (var i in coordinates.Skip(1))
        {
            var p2 = TM(i.X, i.Y);
            int px2 = p2.X;
            int py2 = p2.Y;
            MoveTo(px2, py2);
        }
    }

    private IEnumerable<(double X, double Y)> ApproximateCBezier(
        double x, double y,
        double firstX, double firstY,
        double secondX, double secondY, double thirdX, double thirdY
    )
    {
        CBezier cb = new CBezier(new(X, Y), new(firstX, firstY), new(secondX, secondY), new(thirdX, thirdY));
        int d = 8;
        for (int i = 1; i <= d; i++)
        {
            double t = i / (double)d;
            var mp = cb.CalculatePoint(t);
            yield return (mp.X, mp.Y);
        }
        yield break;
    }
}
