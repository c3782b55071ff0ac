/*
 * Exports two custom-property plugins through MEF under the names in their metadata, so Tekla
 * Structures can query them by object id. Each call opens a Model, selects the object and reads
 * its report or user properties, and nothing is cached between calls. CS_LEVEL adds two
 * retaining-wall offsets, while CS_ASSEMBLY_PREFIX_AND_ACN appends the ASSEMBLY_POS user property
 * to the assembly prefix.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections;

using Tekla.Structures.Model;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures;

namespace QuareTix
{
	public class Mix
	{
		[Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.CS_LEVEL")]
		public class CustomLevel : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				var model = new Model();
				var modelObject = model.SelectModelObject(new Identifier(objectId));

				double value1 = 0;
				double value2 = 0;

				modelObject.GetReportProperty("RETAINING.BOTH_WALLS_BOTTOM_OFFSET", ref value1);
				modelObject.GetReportProperty("RETAINING.MAX_SLOPE_BOTTOM_OFFSET", ref value2);

				var valueString = string.Empty;
				// When the numeric read yields 0, the same property is read again as text and
				// parsed, so a value available only as a string still counts.
				if (value2 == 0)
				{
					if (modelObject.GetReportProperty("RETAINING.MAX_SLOPE_BOTTOM_OFFSET", ref valueString) && !string.IsNullOrWhiteSpace(valueString))
					{
						value2 = NumberParser.ParseNumber(valueString);
					}
				}

				return value1 + value2;
			}


			public int GetIntegerProperty(int objectId)
			{
				// The cast truncates toward zero, e.g. 12.7 becomes 12.
				return (int)GetDoubleProperty(objectId);
			}

			public string GetStringProperty(int objectId)
			{
				// Concatenation formats the double with the current culture.
				return String.Empty + GetDoubleProperty(objectId);
			}
		}
		[Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.CS_ASSEMBLY_PREFIX_AND_ACN")]
		public class AssemblyPrefixWithACN : ICustomPropertyPlugin
		{
			public double GetDoubleProperty(int objectId)
			{
				// Only the string form of this property carries data; both numeric queries return
				// -1.
				return -1;
			}


			public int GetIntegerProperty(int objectId)
			{
				return -1;
			}

			public string GetStringProperty(int objectId)
			{
				var model = new Model();

				var modelObject = model.SelectModelObject(new Identifier(objectId));

				var valueString = string.Empty;
				modelObject.GetReportProperty("ASSEMBLY.PREFIX", ref valueString);

				var hashtable = new Hashtable();

				if (modelObject.GetAllUserProperties(ref hashtable))
				{
					var count = hashtable.Count;

					// Without ASSEMBLY_POS only the prefix is returned; prefix "B" with position
					// "12" gives "B12".
					if (count > 0 && hashtable.ContainsKey("ASSEMBLY_POS"))
					{
						valueString += hashtable["ASSEMBLY_POS"].ToString();
					}
				}

				return valueString;
			}
		}
	}
}
