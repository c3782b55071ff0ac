using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace pelnovel
{
    public static class Constants
    {
        public const double RAD_TO_DEG = 180.0 / Math.PI;

        /// <summary>
        /// How close two numbers must be to count as equal: the value is the number of decimals
        /// compared (Hundredths: 0.01).
        /// </summary>
        public enum Tolerance
        {
            Hundredths = 2
        }

        public static class Format
        {
            public const string DoubleOneNumberAfterComma = "0.0";
        }

        /// <summary>
        /// The version of the program that calls, as shown in its version label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProtectedVersion()
        {
            return Assembly.GetCallingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// The value written to reset a numeric attribute, and its text form.
        /// </summary>
        public const int DEF = int.MinValue;

        public const string DEF_STR = "";
    }
}
