using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;

namespace Zenretia.Numerics;

/// <summary>
/// 2D 벡터(Vector2d)를 위한 다양한 유틸리티 확장 메서드를 제공합니다.
/// </summary>
public static class Vector2Extensions {
    /// <summary>
    /// 시작 벡터와 종료 벡터의 중간 지점에 있는 벡터를 계산합니다.
    /// </summary>
    /// <param name="start">시작 벡터</param>
    /// <param name="end">종료 벡터</param>
    /// <returns>시작-종료 벡터의 중간 지점에 있는 벡터</returns>
    public static Vector2d Mid(this Vector2d start, Vector2d end) => start + (end - start) / 2;

    /// <summary>
    /// 두 벡터가 지정된 허용 오차 내에서 동일한지 확인합니다.
    /// 부동 소수점 연산 특성상 완전히 0인 차이(delta)를 비교하는 대신 허용 오차를 둡니다.
    /// </summary>
    /// <param name="v0">첫 번째 벡터</param>
    /// <param name="v1">두 번째 벡터</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>두 벡터가 동일하면 true, 아니면 false</returns>
    public static bool IsEqual(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) {
        return (v0 - v1).Length <= tolerance;
    }

    /// <summary>
    /// 직선의 끝점 튜플이 두 개의 점으로 구성된 리스트와 지정된 허용 오차 내에서 동일한지(순서 무관하게) 확인합니다.
    /// </summary>
    /// <param name="line">직선의 시작점과 끝점 튜플</param>
    /// <param name="vectors">비교할 두 점의 리스트</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>리스트가 두 점이고 직선과 일치(방향 무관)하면 true, 아니면 false</returns>
    public static bool IsEqual(this (Vector2d, Vector2d) line, List<Vector2d> vectors, double tolerance = 0.0001) {
        if (vectors.Count == 2)
            return line.IsEqual((vectors[0], vectors[1]), tolerance);

        return false;
    }

    /// <summary>
    /// 두 직선(또는 선분)의 끝점 튜플이 지정된 허용 오차 내에서 동일한지(순서 무관하게) 확인합니다.
    /// 직선은 시작점과 끝점의 방향이 반대일 수 있으므로 두 가지 케이스를 모두 비교합니다.
    /// </summary>
    /// <param name="line1">첫 번째 직선의 시작점과 끝점 튜플</param>
    /// <param name="line2">비교할 직선의 시작점과 끝점 튜플</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>두 직선이 일치(방향 무관)하면 true, 아니면 false</returns>
    public static bool IsEqual(this (Vector2d, Vector2d) line1, (Vector2d, Vector2d) line2, double tolerance = 0.0001) {
        return line1.IsMatchEqual(line2, tolerance) ||
               line1.IsMatchEqual((line2.Item2, line2.Item1), tolerance);
    }

    /// <summary>
    /// 직선의 끝점 튜플이 두 개의 점으로 구성된 리스트와 같은 순서로 일치하는지 확인합니다.
    /// </summary>
    /// <param name="line">직선의 시작점과 끝점 튜플</param>
    /// <param name="vectors">비교할 두 점의 리스트</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>리스트가 두 점이고 순서대로 일치하면 true, 아니면 false</returns>
    public static bool IsMatchEqual(this (Vector2d, Vector2d) line, List<Vector2d> vectors, double tolerance = 0.0001) {
        if (vectors.Count == 2) {
            if (line.Item1.IsEqual(vectors[0], tolerance))
                return line.Item2.IsEqual(vectors[1], tolerance);
        }

        return false;
    }

    /// <summary>
    /// 두 직선의 끝점 튜플이 같은 순서로 지정된 허용 오차 내에서 일치하는지 확인합니다.
    /// </summary>
    /// <param name="line1">첫 번째 직선의 시작점과 끝점 튜플</param>
    /// <param name="line2">비교할 직선의 시작점과 끝점 튜플</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>두 직선이 순서대로 일치하면 true, 아니면 false</returns>
    public static bool IsMatchEqual(this (Vector2d, Vector2d) line1, (Vector2d, Vector2d) line2, double tolerance = 0.0001) {
        return line1.Item1.IsEqual(line2.Item1, tolerance) &&
               line1.Item2.IsEqual(line2.Item2, tolerance);
    }

    /// <summary>
    /// 특정 벡터가 IEnumerable 컬렉션 내부에 이미 포함되어 있는지 확인합니다.
    /// </summary>
    /// <param name="vectors">Vector 요소들을 포함하는 IEnumerable 컬렉션</param>
    /// <param name="v0">포함 여부를 확인할 타겟 벡터</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>포함되어 있으면 true, 아니면 false</returns>
    public static bool Contains(this IEnumerable<Vector2d> vectors, Vector2d v0, double tolerance = 0.0001) {
        foreach (var vector in vectors) {
            if (vector.IsEqual(v0, tolerance))
                return true;
        }
        return false;
    }

    /// <summary>
    /// 첫 번째 선분의 튜플이 비순서적으로 두 번째 선분의 튜플을 포함하는지 확인합니다.
    /// </summary>
    public static bool IsContain(this (Vector2d, Vector2d) line1, (Vector2d, Vector2d) line2, double tolerance = 0.0001) {
        return new List<Vector2d> {
            line1.Item1,
            line1.Item2
        }.IsContain(
            new List<Vector2d> {
                line2.Item1,
                line2.Item2
            },
            tolerance);
    }

    /// <summary>
    /// 비교 리스트의 점 중 하나라도 기준 리스트에 포함되어 있는지 확인합니다.
    /// </summary>
    public static bool IsContain(this List<Vector2d> compares, List<Vector2d> origins, double tolerance = 0.0001) {
        foreach (var compare in compares) {
            if (compare.IsContain(origins, tolerance))
                return true;
        }
        return false;
    }

    /// <summary>
    /// 특정 벡터가 리스트 배열 내부에 이미 포함되어 있는지 확인합니다.
    /// </summary>
    /// <param name="v0">포함 여부를 확인할 타겟 벡터</param>
    /// <param name="vectors">비교 대상이 될 벡터들의 리스트</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>포함되어 있으면 true, 아니면 false</returns>
    public static bool IsContain(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) {
        return v0.IsContain(vectors, out _, tolerance);
    }

    /// <summary>
    /// 특정 벡터가 리스트 배열 내부에 이미 포함되어 있는지 확인하며, 포함된 경우 해당 벡터의 인덱스를 반환합니다.
    /// </summary>
    /// <param name="v0">포함 여부를 확인할 타겟 벡터</param>
    /// <param name="vectors">비교 대상이 될 벡터들의 리스트</param>
    /// <param name="index">포함된 벡터의 인덱스</param>
    /// <param name="tolerance">비교 허용 오차 (기본값: 1e-4)</param>
    /// <returns>포함되어 있으면 true, 아니면 false</returns>
    public static bool IsContain(this Vector2d v0, List<Vector2d> vectors, out int index, double tolerance = 0.0001) {
        index = -1;
        foreach (var vector in vectors) {
            if (vector.IsEqual(v0, tolerance)) {
                index = vectors.IndexOf(vector);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 벡터가 X와 Y 모두 0인 영벡터인지 확인합니다.
    /// </summary>
    /// <param name="vector">대상 벡터</param>
    /// <returns>영벡터이면 true, 아니면 false</returns>
    public static bool IsZero(this Vector2d vector) => vector.X == 0 && vector.Y == 0;

    /// <summary>
    /// 벡터의 X 또는 Y 값 중 하나라도 NaN(Not a Number)인지 확인합니다.
    /// </summary>
    /// <param name="vector">대상 벡터</param>
    /// <returns>NaN 값을 포함하면 true, 아니면 false</returns>
    public static bool IsNaN(this Vector2d vector) => double.IsNaN(vector.X) || double.IsNaN(vector.Y);

    /// <summary>
    /// 벡터를 길이가 1인 단위 벡터(Unit Vector)로 변환합니다.
    /// </summary>
    /// <param name="v0">대상 벡터</param>
    /// <returns>단위화된 벡터</returns>
    public static Vector2d Unit(this Vector2d v0) => v0 / v0.Length;

    /// <summary>
    /// 두 점 사이의 차이를 이용해 단위 벡터(Unit Vector)를 구합니다.
    /// </summary>
    /// <param name="v0">시작 벡터</param>
    /// <param name="v1">끝 벡터</param>
    /// <returns>방향 성분만을 담은 단위 벡터</returns>
    public static Vector2d Unit(this Vector2d v0, Vector2d v1) {
        var sub = v1 - v0;
        return sub / (v1 - v0).Length;
    }

    /// <summary>
    /// 대상 벡터의 수직 벡터(Normal vector)를 계산합니다.
    /// 2D 공간에서는 회전을 통해 두 방향(ccw, cw)의 법선 벡터를 구할 수 있습니다.
    /// </summary>
    /// <param name="v0">기준 벡터</param>
    /// <param name="ccw">반시계 방향 회전 여부 (기본값: true)</param>
    /// <returns>기준 벡터에 수직(직교)인 벡터</returns>
    public static Vector2d Normal(this Vector2d v0, bool ccw = true) => ccw ? new Vector2d(-v0.Y, v0.X) : new Vector2d(v0.Y, -v0.X);

    /// <summary>
    /// 방향 벡터 v1의 수직 벡터를 기준점 v0에 더한 좌표를 계산합니다.
    /// </summary>
    /// <param name="v0">기준 시작점</param>
    /// <param name="v1">수직 벡터를 구할 방향 벡터</param>
    /// <param name="ccw">반시계 방향 회전 여부</param>
    /// <returns>계산된 수직 벡터 좌표</returns>
    public static Vector2d Normal(this Vector2d v0, Vector2d v1, bool ccw = true) => v0 + v1.Normal(ccw);

    /// <summary>
    /// 벡터를 원점 기준 180도 방향(정반대)으로 뒤집습니다.
    /// </summary>
    /// <param name="v0">대상 벡터</param>
    /// <returns>X와 Y 부호가 바뀐 벡터</returns>
    public static Vector2d Reverse(this Vector2d v0) => new(-v0.X, -v0.Y);

    /// <summary>
    /// 두 벡터의 내적(Dot Product)을 계산합니다.
    /// 두 벡터가 이루는 코사인 각도에 비례하여 방향의 유사도를 측정하는 데 사용됩니다.
    /// </summary>
    /// <param name="v0">첫 번째 벡터</param>
    /// <param name="v1">두 번째 벡터</param>
    /// <returns>계산된 내적 스칼라 값</returns>
    public static double Dot(this Vector2d v0, Vector2d v1) => v0.X * v1.X + v0.Y * v1.Y;

    /// <summary>
    /// 컬렉션 요소의 차이로 계산된 두 방향 벡터 간의 내적을 구합니다.
    /// </summary>
    /// <param name="vs0">첫 번째 점들의 리스트 or 배열</param>
    /// <param name="vs1">두 번째 점들의 리스트 or 배열</param>
    /// <returns>두 차분 벡터 간의 내적 스칼라 값</returns>
    public static double Dot(this List<Vector2d> vs0, List<Vector2d> vs1) =>
        (vs0[1] - vs0[0])
        .Dot(vs1[1] - vs1[0]);

    /// <summary>
    /// 첫 번째 벡터(v0)를 두 번째 벡터(v1) 방향으로 투영한 투영 벡터를 계산합니다.
    /// </summary>
    /// <param name="v0">투영시키고자 하는 벡터</param>
    /// <param name="v1">투영의 대상(기준)이 되는 벡터</param>
    /// <returns>투영된 벡터</returns>
    public static Vector2d Project(this Vector2d v0, Vector2d v1) => v1.Unit() * v1.Unit().Dot(v0);

    /// <summary>
    /// 두 2D 벡터의 외적(Cross Product) 또는 z성분 스칼라 기하학 외적(Wedge product)을 계산합니다.
    /// 2D 공간 상에서는 v0 벡터가 v1 벡터로 회전할 때의 방향성과 평행사변형의 넓이를 구할 때 벡터의 부호를 결정하는 데 사용됩니다.
    /// </summary>
    /// <param name="v0">첫 번째 벡터</param>
    /// <param name="v1">두 번째 벡터</param>
    /// <returns>z성분의 벡터 외적 스칼라 값 (cross product of z in 3rd dimension)</returns>
    public static double Cross(this Vector2d v0, Vector2d v1) => v0.X * v1.Y - v0.Y * v1.X;

    /// <summary>
    /// v0에서 v1로의 벡터 회전 방향이 나타내는 CCW(Counter-Clockwise, 반시계 방향) 계산값을 구합니다.
    /// Cross 연산과 동일한 값을 반환합니다.
    /// 결과의 값이 양수면 반시계 방향, 음수면 시계 방향, 0이면 두 벡터가 평행(Collinear)함을 의미합니다.
    /// </summary>
    /// <param name="v0">첫 번째 벡터</param>
    /// <param name="v1">두 번째 벡터</param>
    /// <returns>반시계 회전 방정식 값</returns>
    public static double CCW(this Vector2d v0, Vector2d v1) => v0.Cross(v1);

    /// <summary>
    /// 직선(start, end) 상의 점 v0에 대한 수선의 발(Perpendicular foot) 좌표를 구합니다.
    /// </summary>
    /// <param name="v0">수선의 발점이 계산 중심인 점</param>
    /// <param name="start">직선의 시작점</param>
    /// <param name="end">직선의 끝점</param>
    /// <returns>점 v0에서 직선(start, end)에 내린 수선의 발 좌표</returns>
    public static Vector2d Perpendicular(this Vector2d v0, Vector2d start, Vector2d end) =>
        start.IsEqual(end) ? v0 : start + (v0 - start).Project(end - start);

    /// <summary>
    /// 특정 점 v0가 직선(start, end)에 이르는 수직 거리를 계산합니다.
    /// </summary>
    /// <param name="v0">계산 대상이 되는 기준 점</param>
    /// <param name="start">직선의 시작점</param>
    /// <param name="end">직선의 끝점</param>
    /// <returns>점 v0에서 직선(start, end)까지의 수직 거리</returns>
    public static double PerpendicularDistance(this Vector2d v0, Vector2d start, Vector2d end) {
        var perpendicularFoot = v0.Perpendicular(start, end);
        var distance = v0 - perpendicularFoot;

        return distance.Length;
    }

    /// <summary>
    /// 벡터로부터 지정된 반지름과 각도만큼 떨어진 위치를 계산합니다.
    /// </summary>
    /// <param name="vector">기준 벡터</param>
    /// <param name="radius">기준 벡터로부터의 거리</param>
    /// <param name="angle">방향 각도 (라디안 단위)</param>
    /// <returns>지정된 반지름과 각도만큼 떨어진 좌표</returns>
    public static Vector2d Rotate(this Vector2d vector, double radius, double angle) {
        var x = vector.X + radius * double.Cos(angle);
        var y = vector.Y + radius * double.Sin(angle);

        return new Vector2d(x, y);
    }

    /// <summary>
    /// 벡터를 원점(0, 0) 기준으로 지정된 각도(반시계 방향)만큼 회전시켜 반환합니다.
    /// </summary>
    /// <param name="v0">회전시킬 벡터</param>
    /// <param name="angle">회전할 각도 (라디안 단위)</param>
    /// <returns>회전된 새로운 벡터</returns>
    public static Vector2d Rotate(this Vector2d v0, double angle) {
        var x = v0.X * double.Cos(angle) - v0.Y * double.Sin(angle);
        var y = v0.X * double.Sin(angle) + v0.Y * double.Cos(angle);

        return new Vector2d(x, y);
    }

    /// <summary>
    /// 상대 벡터 v1을 원점 기준으로 회전시킨 뒤 기준점 v0에 더합니다 (CCW 회전).
    /// </summary>
    /// <param name="v0">회전 중심이 되는 기준점</param>
    /// <param name="v1">회전시킬 상대 벡터</param>
    /// <param name="angle">회전할 각도 (라디안 단위)</param>
    /// <returns>기준점(v0)을 중심으로 회전된 좌표</returns>
    public static Vector2d Rotate(this Vector2d v0, Vector2d v1, double angle) => v0 + v1.Rotate(angle);

    /// <summary>
    /// 지점 v를 대칭선에 대해 거울에 비추듯이 대칭시킨(Mirror) 지점 좌표를 계산합니다.
    /// </summary>
    /// <param name="v">원본 점</param>
    /// <param name="v0">대칭선을 구성하는 시작점</param>
    /// <param name="v1">대칭선을 구성하는 끝점</param>
    /// <returns>대칭선 v0-v1 축을 기준으로 반전 대칭된 미러 좌표</returns>
    public static Vector2d Mirror(this Vector2d v, Vector2d v0, Vector2d v1) {
        var perpendicularFoot = v.Perpendicular(v0, v1);
        if (!v.IsEqual(perpendicularFoot)) {
            var delta = perpendicularFoot - v;
            var distance = v.PerpendicularDistance(v0, v1);

            return perpendicularFoot + delta.Unit() * distance;
        }

        return v;
    }

    /// <summary>
    /// 첫 번째 벡터(v0)에서 두 번째 벡터(v1)까지의 길이(length)를 주어진 그리드 길이 단위로 반올림/보정합니다(Snapping).
    /// 유효하지 않거나 지정되지 않은 그리드 길이는 v1을 그대로 반환합니다.
    /// </summary>
    /// <param name="v0">시작점</param>
    /// <param name="v1">길이 보정이 필요한 대상 벡터</param>
    /// <param name="glength">정렬할 격자 단위 길이</param>
    /// <returns>보정된(그리드에 스냅된) 대상 벡터</returns>
    public static Vector2d GridLength(this Vector2d v0, Vector2d v1, double? glength) {
        if (glength is not (double.Epsilon or > 0.0)) return v1;

        var length = (v1 - v0).Length;
        if (length % glength.Value <= glength.Value / 2) {
            var division = double.Floor(length / glength.Value);

            length = division * glength.Value;
        }
        else {
            var division = double.Floor(length / glength.Value);

            length = division * glength.Value + glength.Value;
        }

        var unit = (v1 - v0).Unit();

        return v0 + unit * length;
    }

    /// <summary>
    /// 첫 번째 벡터(v0)와 두 번째 벡터(v1)의 각도(angle) 값을 주어진 각도 단위 격자(Grid Angle)에 맞추어 반올림/보정합니다.
    /// 보정된 각도가 축 방향에 가까우면 해당 축 방향의 차이를 길이로 사용합니다.
    /// </summary>
    /// <param name="v0">각도 계산의 기준이 될 시작점 좌표</param>
    /// <param name="v1">보정할 원본 타겟 좌표점</param>
    /// <param name="gangle">정렬 기준이 될 그리드 각도 (도 단위)</param>
    /// <returns>주어진 각도 단위(Grid Angle)에 스냅된 벡터 타겟</returns>
    public static Vector2d GridAngle(this Vector2d v0, Vector2d v1, double? gangle) {
        if (gangle is not (double.Epsilon or > 0.0)) return v1;

        double length;
        double angle;
        var delta = v1 - v0;
        var rangle = (delta.Angle().ToDegree() + 360) % 360;
        if (rangle % gangle.Value <= gangle.Value / 2) {
            var division = double.Floor(rangle / gangle.Value);

            angle = division * gangle.Value;
        }
        else {
            var division = double.Floor(rangle / gangle.Value);

            angle = division * gangle.Value + gangle.Value;
        }

        length = delta.Length;
        var radian = angle.ToRadian();
        double r = double.Round(double.Abs(double.Cos(radian)), MidpointRounding.AwayFromZero);
        if (r == 1)
            length = double.Abs(v1.X - v0.X);
        else if (r == 0)
            length = double.Abs(v1.Y - v0.Y);

        return new Vector2d(v0.X + length * double.Cos(radian), v0.Y + length * double.Sin(radian));
    }

    /// <summary>
    /// 격자 위의 가장 가까운 위치를 계산합니다.
    /// </summary>
    public static Vector2d GridPoint(this Vector2d v0, Vector2d v1, double? gridLength, double? gridAngle) {
        if (gridLength is <= 0.0 || gridAngle is <= 0.0) return v1;

        double length;
        var delta = v1 - v0;
        double rlength = delta.Length;
        if (gridLength is double glength) {
            if (rlength % glength <= glength / 2) {
                var division = double.Floor(rlength / glength);

                length = division * glength;
            }
            else {
                var division = double.Floor(rlength / glength);

                length = division * glength + glength;
            }
        }
        else {
            length = rlength;
        }

        double angle;
        double rangle = (delta.Angle().ToDegree() + 360) % 360;
        if (gridAngle is double gangle) {
            if (rangle % gangle <= gangle / 2) {
                var division = double.Floor(rangle / gangle);

                angle = division * gangle;
            }
            else {
                var division = double.Floor(rangle / gangle);

                angle = division * gangle + gangle;
            }
        }
        else {
            angle = rangle;
        }

        var radian = angle.ToRadian();
        return new Vector2d(v0.X + length * double.Cos(radian), v0.Y + length * double.Sin(radian));
    }

    /// <summary>
    /// 두 벡터(v0, v1)의 X, Y 차이를 각각 그리드 길이 단위로 반올림합니다.
    /// </summary>
    public static Vector2d GridDeltaPoint(this Vector2d v0, Vector2d v1, double? length) {
        if (length is not (double.Epsilon or > 0.0)) return v1;

        double lengthX, lengthY, dX, dY;
        dX = v1.X - v0.X;
        if (double.Abs(dX % length.Value) <= length.Value / 2) {
            var division = double.Truncate(dX / length.Value);

            lengthX = division * length.Value;
        }
        else {
            var division = double.Truncate(dX / length.Value);

            if (dX >= 0) {
                lengthX = division * length.Value + length.Value;
            }
            else {
                lengthX = division * length.Value - length.Value;
            }
        }

        dY = v1.Y - v0.Y;
        if (double.Abs(dY % length.Value) <= length.Value / 2) {
            var division = double.Truncate(dY / length.Value);

            lengthY = division * length.Value;
        }
        else {
            var division = double.Truncate(dY / length.Value);

            if (dY >= 0) {
                lengthY = division * length.Value + length.Value;
            }
            else {
                lengthY = division * length.Value - length.Value;
            }
        }

        return new Vector2d(v0.X + lengthX, v0.Y + lengthY);
    }

    /// <summary>
    /// 다른 벡터까지의 길이를 구합니다.
    /// </summary>
    public static double Length(this Vector2d v0, Vector2d v1) => (v1 - v0).Length;

    /// <summary>
    /// 리스트의 첫 번째 점과 두 번째 점 사이의 길이를 구합니다.
    /// </summary>
    public static double Length(this List<Vector2d> vectors) => (vectors[1] - vectors[0]).Length;

    /// <summary>
    /// 두 점 사이의 거리를 구합니다.
    /// </summary>
    public static double Distance(this Vector2d v0, Vector2d v1) => Vector2d.Distance(v0, v1);

    /// <summary>
    /// 도(degree) 단위 각도를 라디안으로 변환합니다.
    /// </summary>
    public static double ToRadian(this double d) => d * double.Pi / 180.0;

    /// <summary>
    /// 라디안(radian) 단위 값을 도(degree) 단위 각도로 변환합니다.
    /// </summary>
    public static double ToDegree(this double r) => r * 180.0 / double.Pi;

    /// <summary>
    /// 언어별 나머지 연산자 동작을 통일하기 위해 주어진 각도를 [0, 2PI) 범위로 정규화합니다.
    /// </summary>
    public static double ToNormalize(this double angle) => ((angle % double.Tau) + double.Tau) % double.Tau;

    /// <summary>
    /// 원점을 기준으로 x축에 대한 벡터의 각도(라디안)를 계산합니다.
    /// </summary>
    public static double Angle(this Vector2d vector) => double.Atan2(vector.Y, vector.X);

    /// <summary>
    /// center를 기준으로 v0에서 v1까지의 부호 있는 각도(라디안)를 구합니다.
    /// </summary>
    public static double Angle(this Vector2d center, Vector2d v0, Vector2d v1) {
        if (v0.IsEqual(v1))
            return 0;

        var sign = (v0 - center).Cross(v1 - center) <= 0 ? -1.0 : 1.0;

        var arcCos = (v0 - center).Cosine(v1 - center);
        if (arcCos < -1)
            arcCos = -1;
        else if (arcCos > 1)
            arcCos = 1;

        return sign * double.Acos(arcCos);
    }

    /// <summary>
    /// 시작 각도에서 끝 각도로 회전하는 '각도의 차이(Sweep Angle)'를 계산하며, 지정된 회전 방향(ccw)에 맞게 올바른 호의 각도 값을 반환합니다.
    /// </summary>
    /// <param name="startAngle">시작 기준 각도 (도)</param>
    /// <param name="endAngle">종료 목표 각도 (도)</param>
    /// <param name="ccw">반시계 방향(Counter Clock Wise)으로 결과를 계산할지 결정하는 여부 (기본값: true)</param>
    /// <returns>지정된 방향으로 시작 각도부터 종료 각도까지 회전했을 때의 호의 각도 (도 단위)</returns>
    public static double SweepAngle(this double startAngle, double endAngle, bool ccw = true) {
        var angle = (endAngle + 360) % 360 - (startAngle + 360) % 360;
        if (ccw) {
            if (angle < 0) {
                angle += 360;
            }
        }
        else {
            if (angle > 0) {
                angle -= 360;
            }
        }

        return angle;
    }

    /// <summary>
    /// 벡터 v0를 기준으로 두 벡터 v1과 v2의 각도 차(SweepAngle, 도 단위)를 계산합니다.
    /// </summary>
    public static double SweepAngle(this Vector2d v0, Vector2d v1, Vector2d v2, bool ccw = true) {
        var startAngle = (v1 - v0).Angle().ToDegree();
        var sweepAngle = (v2 - v0).Angle().ToDegree();

        return startAngle.SweepAngle(sweepAngle, ccw);
    }

    /// <summary>
    /// 내적(v0.Dot(v1))을 두 대상 벡터 길이(Length)의 곱으로 정규화하여 두 벡터 사이의 코사인 각도값(Cosine)을 얻습니다.
    /// </summary>
    public static double Cosine(this Vector2d v0, Vector2d v1) => v0.Dot(v1) / (v0.Length * v1.Length);

    /// <summary>
    /// 기준점 v0에서 부채꼴로 분할한 다각형의 넓이를 구합니다.
    /// 무게 중심(Centroid)은 out 매개변수로 반환되며, 계산할 수 없으면 null입니다.
    /// </summary>
    public static double Area(this Vector2d v0, List<Vector2d> vectors, out Vector2d? centroid) {
        Vector2d c = default(Vector2d);
        var area = 0.0;
        centroid = default;
        if (vectors.Count > 2) {
            for (int i = 1; i < vectors.Count - 1; i++) {
                var j = (i + 1) % vectors.Count;
                var vi = vectors[i] - v0;
                var vj = vectors[j] - v0;
                c += (vi + vj) * (vi.Cross(vj) / 6);
                area += vi.Cross(vj) / 2;
            }

            if (area != 0)
                centroid = v0 + c / area;
        }

        return double.Abs(area);
    }

    /// <summary>
    /// 주어진 벡터 리스트를 외곽선으로 가지는 폐곡선 다각형의 기하학적인 무게 중심(Centroid)을 구합니다.
    /// </summary>
    public static Vector2d? Centroid(this Vector2d v0, List<Vector2d> vectors) {
        Vector2d c = default;
        if (vectors.Count > 2) {
            var area = 0.0;
            for (int i = 1; i < vectors.Count - 1; i++) {
                var j = (i + 1) % vectors.Count;
                var vi = vectors[i] - v0;
                var vj = vectors[j] - v0;
                c += (vi + vj) * (vi.Cross(vj) / 6);
                area += vi.Cross(vj) / 2;
            }

            if (area != 0)
                return v0 + c / area;
        }

        return null;
    }

    /// <summary>
    /// 세 점을 지나는 원의 중심을 계산합니다. 세 점이 한 직선 위에 있으면 null을 반환합니다.
    /// </summary>
    public static Vector2d? Centroid(this Vector2d v0, Vector2d v1, Vector2d v2, double tolerance) {
        if (double.Abs(double.Abs((v1 - v0).CCW(v2 - v0))) < tolerance)
            return null;

        var midtangPoint1 = (v0 + v1) / 2;
        var midtangPoint2 = (v1 + v2) / 2;
        var midNormalPoint1 = midtangPoint1 + (v1 - v0).Normal();
        var midNormalPoint2 = midtangPoint2 + (v2 - v1).Normal();

        return (midtangPoint1, midNormalPoint1)
           .GetIntersection(midtangPoint2, midNormalPoint2);
    }

    public static int ToQuadrant(this Vector2d v0, Vector2d v1) {
        if (v1.X >= v0.X && v1.Y >= v0.Y) {
            return 1;
        }
        else if (v1.X < v0.X && v1.Y >= v0.Y) {
            return 2;
        }
        else if (v1.X < v0.X && v1.Y < v0.Y) {
            return 3;
        }
        else {
            return 4;
        }
    }

    /// <summary>
    /// 네 꼭짓점(prev, start, end, next) 형태를 기반으로 평행사변형(Parallelogram)의 기하 보정 변환 매트릭스(Affine Transformation)를 계산합니다.
    /// </summary>
    /// <param name="prev">이전 인접 꼭짓점</param>
    /// <param name="start">원본 객체의 시작점</param>
    /// <param name="end">원본 객체의 끝점</param>
    /// <param name="next">다음 인접 꼭짓점</param>
    /// <returns>보정 전환 행렬. 역행렬 계산 실패 시 null 값 반환</returns>
    public static Matrix3x3d? GetTransform(this Vector2d prev, Vector2d start, Vector2d end, Vector2d next) {
        var matrix = new Matrix3x3d(start, prev, end);
        if (matrix.Invert(out var invert))
            return new Matrix3x3d(start, next, end) * invert;

        return null;
    }

    /// <summary>
    /// 벡터(점) v가 선분 v0, v1 상의 어느 위치에 놓여 있는지(선상에 있는지) 확인합니다.
    /// 두 점의 외적(CCW) 거리를 통해 직선 상의 위치를 먼저 평가하고, 내적(Dot)을 통해 유효 선분 비율 안(0과 Delta 사이) 검증합니다.
    /// </summary>
    public static bool IsOnLine(this Vector2d v, Vector2d v0, Vector2d v1, double tolerance = 1e-7) {
        if (double.Abs((v1 - v0).CCW(v - v0)) > tolerance)
            return false;

        var dot = (v - v0).Dot(v1 - v0);
        return dot >= -tolerance && dot <= (v1 - v0).Dot(v1 - v0) + tolerance;
    }

    /// <summary>
    /// 점이 선분(start-end)의 가장 가까운 지점에서 기본 허용 거리 안에 있는지 확인합니다.
    /// </summary>
    public static bool IsNearest(this Vector2d position, Vector2d start, Vector2d end) => position.GetNearest(start, end, 1e-4, out _, out _, out _, out _, out _);

    /// <summary>
    /// 점이 선분(start-end)의 가장 가까운 지점에서 지정된 최대 거리(maxDistance) 안에 있는지 확인합니다.
    /// </summary>
    public static bool IsNearest(this Vector2d position, Vector2d start, Vector2d end, double maxDistance) => position.GetNearest(start, end, maxDistance, out _, out _, out _, out _, out _);

    /// <summary>
    /// 선분(start-end) 위에서 주어진 점에 가장 가까운 지점과 그 매개변수(t), 접선, 법선, 곡률을 구합니다.
    /// </summary>
    public static bool GetNearest(
        this Vector2d position,
        Vector2d start, Vector2d end, double maxDistance,
        out double t,
        out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature) {
        var delta = end - start;
        t = 0;
        nearestPoint = null;
        tangent = null;
        normal = null;
        curvature = null;
        if (delta.IsZero())
            return false;

        tangent = delta.Unit();
        normal = tangent.Value.Normal().Unit();
        curvature = 0;

        if (position.IsEqual(start, 1e-4)) {
            t = 0;
            nearestPoint = start;
            return true;
        }

        if (position.IsEqual(end, 1e-4)) {
            t = 1;
            nearestPoint = end;
            return true;
        }

        if (position.PerpendicularDistance(start, end) > maxDistance)
            return false;

        t = ((position.X - start.X) * delta.X + (position.Y - start.Y) * delta.Y) / delta.SquareLength();
        if (t < 0) {
            t = 0;
            nearestPoint = start;
            return false;
        }
        else if (t > 1) {
            t = 1;
            nearestPoint = end;
            return false;
        }

        nearestPoint = start + (end - start) * t;
        return true;
    }

    /// <summary>
    /// 점이 베지어 곡선으로부터 최대 거리(maxDistance) 안에 있는지 판별합니다.
    /// </summary>
    public static bool IsNearest(this Vector2d position, CBezier bezier, double maxDistance) => position.GetNearest(bezier, maxDistance, out _, out _, out _, out _, out _);

    /// <summary>
    /// 베지어 곡선 위에서 주어진 점에 가장 가까운 지점을 구합니다.
    /// </summary>
    public static bool GetNearest(this Vector2d position, CBezier bezier, double maxDistance, out Vector2d? nearestPoint) => position.GetNearest(bezier, maxDistance, out _, out nearestPoint, out _, out _, out _);

    /// <summary>
    /// 베지어 곡선 위에서 주어진 점에 가장 가까운 지점과 그 매개변수(t), 접선, 법선, 곡률을 구합니다.
    /// </summary>
    public static bool GetNearest(this Vector2d position, CBezier bezier, double maxDistance, out double t, out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature) {
        var result = true;
        if (position.IsEqual(bezier.ControlPoint0)) {
            t = default;
            nearestPoint = bezier.ControlPoint0;
        }
        else if (position.IsEqual(bezier.ControlPoint3)) {
            t = 1;
            nearestPoint = bezier.ControlPoint3;
        }
        else {
            result = bezier.TryGetNearest(0, 1, position, maxDistance, out t, out var np);
            nearestPoint = np;
        }

        if (result) {
            var pt = bezier.CalculateDiff(t);
            normal = pt.Normal().Unit();
            var bderivative = bezier.CalculateDiff2(t);
            tangent = pt.Unit();
            curvature = pt.CCW(bderivative) / double.Pow(pt.Length, 3);
        }
        else {
            nearestPoint = null;
            tangent = null;
            normal = null;
            curvature = null;
        }

        return result;
    }

    /// <summary>
    /// 해당 벡터 점이 특정 중심(center)과 반지름(radius) 원 경계에 폭(tolerance)만큼의 오차로 존재하는지 등거리 판별 검사를 진행합니다.
    /// </summary>
    public static bool IsNearest(this Vector2d position, Vector2d center, double radius, double tolerance = 0.0001) {
        return double.Abs((position - center).Length - radius) <= tolerance;
    }

    /// <summary>
    /// 주어진 벡터가 원(center, radius) 내부 반경 공간 안에 완전히 포함되는지 범위 판별합니다.
    /// </summary>
    public static bool IsInside(this Vector2d point, Vector2d center, double radius) {
        var squaredLength = (center - point).SquareLength();
        return squaredLength <= radius * radius;
    }

    /// <summary>
    /// 지정된 위치 벡터가 호 형태의 외곽부 곡선 가이드라인 점상에 존재하는지 허용치 이내로 가깝게 검출합니다.
    /// </summary>
    public static bool IsNearest(this Vector2d position, Vector2d center, double radius, Vector2d start, double sweepDeg, bool isCCW, double tolerance = 0.0001) {
        if (double.Abs((position - center).Length - radius) > tolerance)
            return false;

        return position.IsInsideSweep(center, start, sweepDeg, isCCW, tolerance);
    }

    /// <summary>
    /// 주어진 벡터가 주어진 각 호로 구성된 부채꼴(Sweep Area) 공간 내부에 완전히 포함되는지 위치를 검출합니다.
    /// </summary>
    public static bool IsInside(this Vector2d position, Vector2d center, double radius, Vector2d start, double sweepDeg, bool isCCW, double tolerance = 0.0001) {
        if (((position - center).Length) > radius + tolerance)
            return false;

        return position.IsInsideSweep(center, start, sweepDeg, isCCW, tolerance);
    }

    /// <summary>
    /// 특정 벡터점이 부채꼴 형태(Sweep 각 공간) 내부에 허용 오차(tolerance) 이내로 포함되는지를 판별합니다.
    /// </summary>
    public static bool IsInsideSweep(this Vector2d position, Vector2d center, Vector2d start, double sweepDeg, bool isCCW, double tolerance = 0.0001) {
        var startdeg = (start - center).Angle().ToNormalize();
        var positionDeg = (position - center).Angle().ToNormalize();
        var sweepRadian = sweepDeg.ToRadian();

        if (isCCW) {
            var sweepAngle = startdeg + sweepRadian;
            if (sweepAngle <= double.Tau) {
                if (startdeg - tolerance <= positionDeg)
                    return positionDeg <= sweepAngle + tolerance;

                return false;
            }
            else if (startdeg - tolerance <= positionDeg)
                return true;
            else
                return positionDeg <= (sweepAngle % double.Tau) + tolerance;
        }

        var sweepStart = startdeg - sweepRadian;
        if (sweepStart >= 0.0) {
            if (sweepStart - tolerance <= positionDeg)
                return positionDeg <= startdeg + tolerance;

            return false;
        }
        else if ((double.Tau + sweepStart) - tolerance <= positionDeg)
            return true;
        return positionDeg <= startdeg + tolerance;
    }

    /// <summary>
    /// 윤곽선을 형성하는 폴리곤 점들과 대상 사각 경계(BoundsD) 내부 간의 충돌 파악 중첩 여부를 연산합니다.
    /// </summary>
    public static bool IsIntersection(this List<Vector2d> points, BoundsD bound) {
        var boundPoints = new List<Vector2d> {
            bound.TopLeft,
            bound.TopRight,
            bound.BottomRight,
            bound.BottomLeft
        };

        for (int i = 0; i < points.Count; i++) {
            var j = (i + 1) % points.Count;
            var v0 = points[i];
            var v1 = points[j];
            for (int k = 0; k < boundPoints.Count; k++) {
                var l = (k + 1) % boundPoints.Count;
                var v2 = boundPoints[k];
                var v3 = boundPoints[l];
                var intersection = (v0, v1).GetIntersection(v2, v3, true);
                if (intersection is not null)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 두 직선(start1-end1, start2-end2) 간의 교점(Intersection) 위치 벡터를 연산합니다. 평행선이 한 직선 위에서 겹칠 경우 겹치는 구간의 시작점을 반환합니다.
    /// </summary>
    public static Vector2d? GetIntersection(this (Vector2d, Vector2d) line1, Vector2d start, Vector2d end) {
        if (line1.Item1.IsEqual(line1.Item2) || start.IsEqual(end))
            return null;

        var divisor = (line1.Item2 - line1.Item1).CCW(end - start);
        if (double.Abs(divisor) < 1e-10) {
            // parallel lines are ordered and compared along X, or along Y when they are vertical
            Func<Vector2d, double> at = line1.Item1.X == line1.Item2.X ? v => v.Y : v => v.X;
            if (at(line1.Item1) > at(line1.Item2)) (line1.Item2, line1.Item1) = (line1.Item1, line1.Item2);
            if (at(start) > at(end)) (start, end) = (end, start);

            if ((line1.Item2 - line1.Item1).CCW(start - line1.Item1) != 0 || at(line1.Item2) < at(start) || at(end) < at(line1.Item1))
                return null;

            return at(line1.Item1) < at(start) ? start : line1.Item1;
        }

        if (line1.Item1.IsEqual(start) || line1.Item1.IsEqual(end))
            return line1.Item1;
        else if (line1.Item2.IsEqual(start) || line1.Item2.IsEqual(end))
            return line1.Item2;
        else
            return line1.Item1 + (line1.Item2 - line1.Item1) * ((start - line1.Item1).CCW(end - start) / divisor);
    }

    /// <summary>
    /// 두 직선의 교점을 구하고, 교점이 두 선분 안에 있는지 검사합니다.
    /// </summary>
    public static Vector2d? GetIntersection(this (Vector2d, Vector2d) line1, Vector2d start, Vector2d end, bool isInside) {
        if (line1.Item1.IsEqual(line1.Item2) || start.IsEqual(end))
            return null;

        var intersection = line1.GetIntersection(start, end);
        if (intersection is not null) {
            if (isInside) {
                if (intersection.Value.IsInsideLine(line1.Item1, line1.Item2) &&
                    intersection.Value.IsInsideLine(start, end))
                    return intersection;

                return null;
            }
        }

        return intersection;
    }

    /// <summary>
    /// 원(circle)과 두 점 p1, p2로 정의되는 교점 벡터를 구합니다. 계산할 수 없으면 null을 반환합니다.
    /// </summary>
    public static Vector2d? GetIntersection(this (Vector2d, double) circle, Vector2d p1, Vector2d p2) {
        var v0 = p1 - circle.Item1;
        var v1 = p2 - circle.Item1;
        var divisor = v0.Cross(v1);
        Vector2d? result = null;
        if (double.Abs(divisor) >= 1e-12) {
            var x = circle.Item2 * circle.Item2 * (v1.Y - v0.Y) / divisor;
            var y = circle.Item2 * circle.Item2 * (v0.X - v1.X) / divisor;
            result = circle.Item1 + new Vector2d(x, y);
        }

        return result;
    }

    /// <summary>
    /// 직선(line)과 원(center, radius)의 교점들을 구합니다.
    /// </summary>
    public static IEnumerable<Vector2d> GetIntersection(this (Vector2d, Vector2d) line, Vector2d center, double radius) {
        if (line.Item1.IsEqual(line.Item2))
            yield break;

        var distance = center.PerpendicularDistance(line.Item1, line.Item2);
        var foot = center.Perpendicular(line.Item1, line.Item2);
        if (distance < 1e-10)
            foot = center;

        var length = (center - foot).Length;
        if (double.Abs(length - radius) < 1e-10) {
            yield return foot;
            yield break;
        }

        if (length < radius) {
            var half = double.Sqrt(radius * radius - length * length);
            var unit = (line.Item1 - line.Item2).Unit();

            yield return foot + unit * half;
            yield return foot - unit * half;
        }
    }

    /// <summary>
    /// 두 원의 교점들을 구합니다.
    /// </summary>
    public static IEnumerable<Vector2d> GetIntersection(this (Vector2d, double) circle, Vector2d center, double radius) {
        var delta = center - circle.Item1;
        var dist = delta.Length;
        var difference = double.Abs(circle.Item2 - radius);
        var sum = circle.Item2 + radius;
        if (double.Abs(difference - dist) < 1e-10 || double.Abs(dist - sum) < 1e-10) {
            yield return circle.Item1 + delta.Unit() * circle.Item2;
            yield break;
        }

        if (difference < dist && dist < sum) {
            var a = (circle.Item2 * circle.Item2 - radius * radius + dist * dist) / (2 * dist);
            var mid = circle.Item1 + delta.Unit() * a;
            var h = double.Sqrt(circle.Item2 * circle.Item2 - a * a);
            var normal = delta.Normal().Unit();

            yield return mid + normal * h;
            yield return mid - normal * h;
        }
    }

    /// <summary>
    /// 선분을 n등분한 점들을 양 끝점을 포함하여 산출합니다.
    /// </summary>
    public static IEnumerable<Vector2d> DividePoints(this (Vector2d, Vector2d) line, int n) {
        yield return line.Item1;

        for (int i = 1; i < n; i++)
            yield return line.Item1 + (line.Item2 - line.Item1) * ((double)i / n);

        yield return line.Item2;
    }

    /// <summary>
    /// 선분을 양 끝으로 갈수록 2의 거듭제곱 비율로 촘촘해지도록 분할한 점들을 산출합니다.
    /// </summary>
    public static IEnumerable<Vector2d> DividePower2Points(this (Vector2d, Vector2d) line, int n = 5) {
        var ratios = new List<double>();
        if (n > 0) {
            var divisor = double.Pow(2, n);
            for (int i = 0; i <= n - 1; i++)
                ratios.Add(double.Pow(2, i) / divisor);

            for (int i = 2; i <= n; i++)
                ratios.Add(1 - 1 / double.Pow(2, i));

            ratios.Sort();
        }

        yield return line.Item1;

        for (int i = 0; i < ratios.Count; i++)
            yield return line.Item1 + (line.Item2 - line.Item1) * ratios[i];

        yield return line.Item2;
    }

    /// <summary>
    /// 중심(center)을 기준으로 시작점에서 끝점까지 반시계 방향 호를 분할한 점들을 산출합니다.
    /// </summary>
    public static List<Vector2d> GetDividePoints(this Vector2d center, Vector2d start, Vector2d end, int n) {
        var points = new List<Vector2d>();
        var vs0 = start - center;
        var s0 = vs0.Length;
        var startAngle = vs0.Angle().ToDegree();
        var vs1 = end - center;
        var endAngle = vs1.Angle().ToDegree();
        var sweep = startAngle.SweepAngle(endAngle);
        var i = (int)double.Abs(sweep) / 60 * n + n;
        var division = sweep / i;
        for (var j = 0; j < i + 1; j++) {
            var radian = (startAngle + (division * j)).ToRadian();
            var point = new Vector2d(
                center.X + s0 * double.Cos(radian),
                center.Y + s0 * double.Sin(radian));

            points.Add(point);
        }

        return points;
    }

    /// <summary>
    /// 점 목록을 허용 오차(tolerance)에 따라 단순화합니다.
    /// 열린 선의 내부 점들이 양 끝점을 잇는 직선에 충분히 가까우면 적은 수의 점만 남깁니다.
    /// </summary>
    public static List<Vector2d> GetSimplifyPoints(this List<Vector2d> points, double tolerance = 0.05) {
        if (points.Count < 2)
            return new();

        var first = points[0];
        var last = points[^1];
        var atEnd = first.IsEqual(last);

        var distances = new List<double>();
        if (!atEnd) {
            for (int i = 1; i < points.Count - 1; i++) {
                var distance = points[i].PerpendicularDistance(first, last);
                if (!double.IsNaN(distance))
                    distances.Add(distance);
            }
        }

        var deviation = double.MaxValue;
        if (!atEnd && distances.Count > 0)
            deviation = distances.Min();

        var simplifyPoints = new List<Vector2d>();
        if (deviation < tolerance) {
            if (deviation < 1e-10) {
                simplifyPoints.Add(points[0]);
                simplifyPoints.Add(points[^1]);
            }
            else if (points.Count > 3) {
                var div = points.Count / 2;
                simplifyPoints = [points[0], points[div], points[^1]];
            }
            else {
                foreach (var point in points) {
                    simplifyPoints.Add(point);
                }
            }
        }
        else {
            simplifyPoints = LineSimplifier.Simplify(points.ToArray(), false, tolerance).ToList();
        }

        return simplifyPoints;
    }

    /// <summary>
    /// 벡터 X, Y를 지정 반올림 소수점 구간으로 정돈/제한 합니다.
    /// </summary>
    public static Vector2d Round(this Vector2d v, int n = 0) {
        var x = double.Round(v.X, n);
        var y = double.Round(v.Y, n);
        if (x is 0) x = 0;
        if (y is 0) y = 0;

        return new Vector2d(x, y);
    }

    /// <summary>
    /// 선분의 두 끝점이 주어진 두 점과 같은 순서로 일치하면 1, 반대 순서로 일치하면 -1, 그 외에는 0을 반환합니다.
    /// </summary>
    public static int Check(this (Vector2d, Vector2d) target, Vector2d t1, Vector2d t2, double tolerance = 0.01) {
        if (target.Item1.IsEqual(t1, tolerance) && target.Item2.IsEqual(t2, tolerance))
            return 1;

        if (target.Item1.IsEqual(t2, tolerance) && target.Item2.IsEqual(t1, tolerance))
            return -1;

        return 0;
    }
}
