/*
 * Exposes part positions and rotation angles as named custom properties, through one small
 * MEF-exported ICustomPropertyPlugin class per property, nested in the partial PartInAssembly
 * class. Each class reads one coordinate of a point or one angle from PartPlaneTools and returns
 * it in three forms. The double form is rounded to one decimal, the integer form is rounded to a
 * whole number, and the string form is the one-decimal value formatted with defautStrFrmt under
 * the invariant culture. The classes keep no state, so each call recomputes its value from
 * objectId and the calls may come in any order.
 */
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using QuareTix;
using System.ComponentModel.Composition;
using System;

namespace QuareTix
{
	public partial class PartInAssembly
	{
		/// <summary>
		/// The ExportMetadata string is the property name this class answers for, so each name must
		/// stay unique across the exported classes.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_COG_X_IN_ASSEMBLY")]
		internal class PartCogXPlugin : ICustomPropertyPlugin
		{
			/// <summary>
			/// Math.Round(value, 1) uses banker's rounding by default, so an exact midpoint goes to
			/// the even digit, e.g. 0.25 gives 0.2. Because of binary floating point, a typed 12.35
			/// may not sit exactly on the midpoint.
			/// </summary>
			public double GetDoubleProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.X, 1);
			}


			/// <summary>
			/// Convert.ToInt32 also rounds half to even rather than truncating: 2.5 gives 2, 3.5
			/// gives 4 and -2.7 gives -3. It throws OverflowException when the value is outside the
			/// Int32 range.
			/// </summary>
			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Convert.ToInt32(cog.X);
			}
			/// <summary>
			/// The invariant culture keeps a dot as the decimal separator whatever the machine's
			/// regional settings are, so 1234.56 is rounded to 1234.6 and then formatted by
			/// defautStrFrmt without a comma decimal.
			/// </summary>
			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.X, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Same as the X class above, but the point comes from GetPartOriginPoint instead of
		/// GetAssemblyOriginPoint.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_GROSS_COG_X_IN_ASSEMBLY")]
		internal class PartGrossCogXPlugin :ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{ 
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.X, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Convert.ToInt32(grossCog.X);
			}
			public string GetStringProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.X, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		/// <summary>
		/// Y counterpart of the assembly-point X class; only the coordinate read differs.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_COG_Y_IN_ASSEMBLY")]
		internal class PartCogYPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.Y, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Convert.ToInt32(cog.Y);
			}
			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.Y, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Y counterpart of the part-point class, with the same rounding and formatting rules.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_GROSS_COG_Y_IN_ASSEMBLY")]
		internal class PartGrossCogYPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.Y, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Convert.ToInt32(grossCog.Y);
			}
			public string GetStringProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.Y, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Z counterpart of the assembly-point classes.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_COG_Z_IN_ASSEMBLY")]
		internal class PartCogZPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.Z, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Convert.ToInt32(cog.Z);
			}
			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPoint(objectId);
				return Math.Round(cog.Z, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Z counterpart of the part-point classes.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_GROSS_COG_Z_IN_ASSEMBLY")]
		internal class PartGrossCogZPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.Z, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Convert.ToInt32(grossCog.Z);
			}
			public string GetStringProperty(int objectId)
			{
				Point grossCog = PartPlaneTools.GetPartOriginPoint(objectId);
				return Math.Round(grossCog.Z, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Reads its point from GetAssemblyOriginPointAlternate; the rounding and formatting match
		/// the other coordinate classes.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.CS_COG_IN_ASM_RIGHT_X")]
		internal class CsCogRightXPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				// Each of the three methods calls the point source again, so one object asked for
				// all three forms causes three separate lookups.
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Math.Round(cog.X, 1);
			}
			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Convert.ToInt32(cog.X);
			}
			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Math.Round(cog.X, 1).ToString (defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.CS_COG_IN_ASM_RIGHT_Y")]
		internal class CsCogRightYPlugin : ICustomPropertyPlugin
		{
			/// <summary>
			/// System.Math.Round is the same method as the Math.Round used elsewhere; only the
			/// qualification differs.
			/// </summary>
			public double GetDoubleProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return System.Math.Round(cog.Y, 1);
			}

			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Convert.ToInt32(cog.Y);
			}

			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Math.Round(cog.Y, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.CS_COG_IN_ASM_RIGHT_Z")]
		internal class CsCogRightZPlugin : ICustomPropertyPlugin
		{
			/// <summary>
			/// Z counterpart of the alternate-point X class.
			/// </summary>
			public double GetDoubleProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return System.Math.Round(cog.Z, 1);
			}

			public int GetIntegerProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Convert.ToInt32(cog.Z);
			}

			public string GetStringProperty(int objectId)
			{
				Point cog = PartPlaneTools.GetAssemblyOriginPointAlternate(objectId);
				return Math.Round(cog.Z, 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Reports the result of GetRotationAngle called with false, using the same three-form
		/// rounding as the coordinate classes.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_ROTATION_IN_ASSEMBLY")]
		internal class PartRotationPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				// If the angle were, for example, 89.96, the double form returns 90.0.
				return Math.Round(PartPlaneTools.GetRotationAngle(objectId, false), 1);
			}

			public int GetIntegerProperty(int objectId)
			{
				// An angle of 45.5 gives 46 here, because 46 is the even neighbour.
				return Convert.ToInt32(PartPlaneTools.GetRotationAngle(objectId, false));
			}
			public string GetStringProperty(int objectId)
			{
				return Math.Round(PartPlaneTools.GetRotationAngle(objectId, false), 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Differs from the rotation class above only in passing true to GetRotationAngle.
		/// </summary>
		[Export(typeof(ICustomPropertyPlugin))]
		[ExportMetadata("CustomProperty", "CUSTOM.PART_ROTATION_CW_IN_ASSEMBLY")]
		internal class PartRotationCwPlugin : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				// The one-decimal rounding is applied after the angle is computed, so both
				// rotation properties share the same precision.
				return Math.Round(PartPlaneTools.GetRotationAngle(objectId, true), 1);
			}

			public int GetIntegerProperty(int objectId)
			{
				return Convert.ToInt32(PartPlaneTools.GetRotationAngle(objectId, true));
			}
			public string GetStringProperty(int objectId)
			{
				// A value that rounds to a whole number, such as 90.0, is formatted according to
				// defautStrFrmt, so whether a trailing ".0" appears depends on that format.
				return Math.Round(PartPlaneTools.GetRotationAngle(objectId, true), 1).ToString(defautStrFrmt, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
