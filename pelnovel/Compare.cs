namespace pelnovel
{
    /// <summary>
    /// Compares doubles within a small tolerance, so values that differ only by rounding count as
    /// equal. The tolerance suits millimetres, degrees and radians alike.
    /// </summary>
    public static class Compare
    {
        public const double Epsilon = 0.001;

        public static bool EQ(double first, double second)
        {
            return System.Math.Abs(first - second) <= Epsilon;
        }

        public static bool NE(double first, double second)
        {
            return !EQ(first, second);
        }

        public static bool LT(double first, double second)
        {
            return first < second - Epsilon;
        }

        public static bool GT(double first, double second)
        {
            return first > second + Epsilon;
        }

        public static bool LE(double first, double second)
        {
            return !GT(first, second);
        }

        public static bool GE(double first, double second)
        {
            return !LT(first, second);
        }

        public static bool ZR(double value)
        {
            return EQ(value, 0.0);
        }

        public static bool NZ(double value)
        {
            return !ZR(value);
        }
    }
}
