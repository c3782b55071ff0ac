/*
 * Turns small integer codes into Tekla temporary transparency levels and display colours, e.g. 2
 * becomes TRANSPARENT or Red. Codes outside each table fall back to the transparency enum's zero
 * value or a null colour, so callers must handle null from ToColor.
 */
using Tekla.Structures.Model.UI;

static class ModelStyleExtensions
{
    /// <summary>
    /// Codes 0 to 3 run from VISIBLE to HIDDEN; any other value returns
    /// default(TemporaryTransparency).
    /// </summary>
    public static TemporaryTransparency ToTemporaryTransparency(this int a)
    {
        switch (a)
        {
            case 0:
                return TemporaryTransparency.VISIBLE;
            case 1:
                return TemporaryTransparency.SEMITRANSPARENT;
            case 2:
                return TemporaryTransparency.TRANSPARENT;
            case 3:
                return TemporaryTransparency.HIDDEN;
            default:
                return default(TemporaryTransparency);
        }
    }

    /// <summary>
    /// Valid codes are 0 to 14, in NamedColors order; the result is the shared static instance, not
    /// a new Color.
    /// </summary>
    public static Color ToColor(this int a)
    {
        switch (a)
        { 
            case 0: return NamedColors.Black;
            case 1: return NamedColors.White;
            case 2: return NamedColors.Red;
            case 3: return NamedColors.Green;
            case 4: return NamedColors.Blue;
            case 5: return NamedColors.Aquamarine;
            case 6: return NamedColors.Yellow;
            case 7: return NamedColors.Magenta;
            case 8: return NamedColors.Gray;
            case 9: return NamedColors.Ruby;
            case 10: return NamedColors.DarkGreen;
            case 11: return NamedColors.LightBlue;
            case 12: return NamedColors.DarkMagenta;
            case 13: return NamedColors.Brown;
            case 14: return NamedColors.DarkSlate;

            default: return null;
        }
    }

    /// <summary>
    /// Colours are given as red, green and blue parts from 0 to 1; the fields are shared and not
    /// readonly, so reassigning one changes what ToColor returns for its code.
    /// </summary>
    public static class NamedColors
    {
        public static Color Black = new Color(0.0, 0.0, 0.0);
        public static Color White = new Color(1.0, 1.0, 1.0);
        public static Color Red = new Color(1.0, 0.0, 0.0);
        public static Color Green = new Color(0.0, 1.0, 0.0);
        public static Color Blue = new Color(0.0, 0.0, 1.0);
        public static Color Aquamarine = new Color(0.498, 1.0, 0.831);
        public static Color Yellow = new Color(1.0, 1.0, 0.0);
        public static Color Magenta = new Color(1.0, 0.0, 1.0);
        public static Color Gray = new Color(0.502, 0.502, 0.502);
        public static Color Ruby = new Color(0.75, 0.09, 0.45);
        public static Color DarkGreen = new Color(0.0, 0.392, 0.0);
        public static Color LightBlue = new Color(0.678, 0.847, 0.902);
        public static Color DarkMagenta = new Color(0.545, 0.0, 0.545);
        public static Color Brown = new Color(0.647, 0.165, 0.165);
        public static Color DarkSlate = new Color(0.1, 0.16, 0.22);
    }

}
