using Zenretia.Numerics;

internal static class VectorArrayExtensions
{
    #region Vector to Array
    /// <summary>Converts 2D vector to array.</summary>
    /// <param name="vector">The 2D vector.</param>
    /// <returns>Array.</returns>
    public static double[] ToDoubleArray(this Vector2d vector)
    {
        var data = new double[2];
        data[0] = vector.X; data[1] = vector.Y;

        return data;
    }
    #endregion Vector to Array

    #region Array to Vector
    /// <summary>Converts array to 2D vector.</summary>
    /// <param name="array">The array.</param>
    /// <returns>Vector 2D.</returns>
    public static Vector2d ToVector2d(this double[] array)
    {
        return new Vector2d(array[0], array[1]);
    }
    #endregion Array to Vector
}
