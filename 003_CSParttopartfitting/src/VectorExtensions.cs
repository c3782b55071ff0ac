using Tekla.Structures.Geometry3d;

/// <summary>
/// Vector extensions
/// </summary>
internal static class VectorExtensions
{
    /// <summary>
    /// Scales the vector to the given length
    /// </summary>
    /// <param name="vector">The vector</param>
    /// <param name="length">The new size</param>
    /// <returns>The scaled vector</returns>
    public static Vector SetLength(
        this Vector vector, double length)
    {
        // Normalize with a length argument rescales this vector in place rather than building a
        // new one. The vector the caller passed in is changed as well, so copy it first if the
        // original direction length is still needed.
        vector.Normalize(length);
        // The same instance is returned so calls can be chained, for example dir.SetLength(gap)
        // used directly as an offset.
        return vector;
    }
}
