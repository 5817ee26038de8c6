namespace System.Windows.Media.Media3D;

public static class Media3DExtensions
{
  public static Vector3D ToVector3D(this Point3D point)
  {
    return new Vector3D(point.X, point.Y, point.Z);
  }

  public static Point3D ToPoint3D(this Vector3D vector)
  {
    return new Point3D(vector.X, vector.Y, vector.Z);
  }

  public static Point3D Center(this Rect3D rect)
  {
    return new Point3D(rect.X + rect.SizeX * 0.5d, rect.Y + rect.SizeY * 0.5d, rect.Z + rect.SizeZ * 0.5d);
  }

  public static Vector3D Diagonal(this Rect3D rect)
  {
    return new Vector3D(rect.SizeX, rect.SizeY, rect.Size.Z);
  }

  public static double Volumn(this Rect3D rect)
  {
    if (rect.IsEmpty) {
      return 0.0d;
    }
    return rect.SizeX * rect.SizeY * rect.SizeZ;
  }

  public static void Inflate(this ref Rect3D rect, double dx, double dy, double dz)
  {
    if (!rect.IsEmpty) {
      rect.X = rect.X - dx;
      rect.SizeX = rect.SizeX + (dx + dx);
      rect.Z = rect.Z - dz;
      rect.SizeZ = rect.SizeZ + (dz + dz);
      rect.Y = rect.Y - dy;
      rect.SizeY = rect.SizeY + (dy + dy);
    }
  }
}
