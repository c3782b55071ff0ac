/*
 * Two Tekla custom property plugins, exported through MEF, classify a selected model part.
 * CustomBrick multiplies a contour plate's HEIGHT, PROFILE_WIDTH and THICKNESS report values and
 * compares the product with its VOLUME. It returns 1 when that box exceeds the solid by more than
 * 0.5, and 0 otherwise. BrickTypes takes a height from a user property, falling back to the HEIGHT
 * report value, and looks it up in range rules parsed from get_brick_type_POP.txt under the
 * CMPRP\SCRATCH folder of the XSDATADIR advanced option. It returns -9999 when nothing applies. In
 * both classes the double and string forms reuse the integer result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition; 
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Datatype;
using Tekla.Structures.CustomPropertyPlugin;
using pelnovel;
using QuareTix.Properties;
using System.ComponentModel.Composition.Hosting;



namespace Bricks
{
	/// <summary>
	/// Gibt Integer zurück:
	/// 0 wenn das Part kein hässlicher Brick ist
	/// 1 wenn das Part ein hässlicher Brick ist
	/// </summary>
	[Export(typeof(ICustomPropertyPlugin))]
	[ExportMetadata("CustomProperty", "CUSTOM.ISCUSTOMBRICK")]
	public class CustomBrick : ICustomPropertyPlugin
	{
		public double GetDoubleProperty(int objectId)
		{
			// The integer result is widened, so only 0.0 or 1.0 can come back.
			return GetIntegerProperty(objectId);
		}

		/// <summary>
		/// Any object that cannot be selected, is not a Part, or is not a ContourPlate yields 0.
		/// </summary>
		public int GetIntegerProperty(int objectId)
		{
			int intCustombrick = 0;
			Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part partmok = original as Part;
			if (partmok != null)
			{
				ContourPlate plate = partmok as ContourPlate;
				if (plate != null)
				{
					double height = 0, width = 0, thicknes = 0, volume = 0;

					partmok.GetReportProperty("HEIGHT", ref height);
					partmok.GetReportProperty("PROFILE_WIDTH", ref width);
					partmok.GetReportProperty("THICKNESS" , ref thicknes);
					partmok.GetReportProperty("VOLUME", ref volume);

					// Example: 200 x 100 x 50 gives 1,000,000, and a VOLUME of 990,000 leaves
					// 10,000, which is above 0.5, so the result is 1. A plate whose VOLUME equals
					// the product leaves about 0 and yields 0.
					if ((height* width* thicknes - volume)>0.5)
					{
						//Part soll berechnet werden
						intCustombrick = 1;
					}
				}
			}

			return intCustombrick;
		}

		public string GetStringProperty(int objectId)
		{
            return GetIntegerProperty(objectId).ToString();
		}

	}





	#region OcBrick
	[Export(typeof(ICustomPropertyPlugin))]
	[ExportMetadata("CustomProperty", "CUSTOM.CS_BRICK_TYPE")]
	public class BrickTypes : ICustomPropertyPlugin{
		public double GetDoubleProperty(int objectId){
			return GetIntegerProperty(objectId);
		}
		/// <summary>
		/// One rule line: a lower bound with its comparator, an upper bound with its comparator,
		/// and the type number returned when a height falls inside both.
		/// </summary>
		private class TypeRule{
			private string _comparator;
			private string _compareType;
			private double _minValue;
			private double _maxValue;
			private readonly int _type;
			/// <summary>
			/// Only these four tokens are accepted in the two comparator fields when lines are
			/// parsed.
			/// </summary>
			internal static readonly List<string> ValidKeywords = new List<string>{">","<",">=","<="};
			
			internal TypeRule(string comparator, string compareType, double minValue, double maxValue, int type){
				this._comparator = comparator;
				this._compareType = compareType;
				this._minValue = minValue;
				this._maxValue = maxValue;
				this._type = type;
			}

			internal int TypeId{
				get { return this._type; }
			}

			internal bool Matches(double input){
				bool returnvalue = true;

				// Only an exact ">" makes the lower bound strict, and only an exact "<" makes the
				// upper bound strict; every other accepted token is inclusive. Example: rule
				// (">=", 100, 200, "<") matches 100 and 199.9 but not 200.
				returnvalue &= this._comparator.Equals(">")? input>this._minValue: input>=this._minValue ;
				returnvalue &= this._compareType.Equals ("<")? input<this._maxValue: input<=this._maxValue;

				return returnvalue;
			}
			/// <summary>
			/// Rules count as the same only when both comparators, both bounds and the type number
			/// are all equal; this is used to drop repeated lines.
			/// </summary>
			internal bool IsSameAs(TypeRule input){
				if(input._comparator.Equals(this._comparator) &&
				   input._compareType.Equals(this._compareType) &&
				   input._minValue == this._minValue &&
				   input._maxValue == this._maxValue    ){
					return input.TypeId == this.TypeId;
				}
				return false;
			}
		}//class TypeRule

		public int GetIntegerProperty(int objectId){
			// -9999 is returned when the object is not a part, no positive height is found, the
			// folder or file is missing, or no rule matches.
			int brickType = -9999;
			Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));

			Part realPart = original as Part;	//in dieses Part sind die Benutzer-Properties gespeichert...
			
			if (realPart != null)
			{
				Part intern = realPart;
				string env = string.Empty;
				TeklaStructuresSettings.GetAdvancedOption("XSDATADIR", ref env);
				string corrDir = Path.Combine(env, "CMPRP", "SCRATCH");
				string popEnv = Path.Combine(corrDir, "get_brick_type_POP.txt");

				List<TypeRule> implementedBrickTypes = new List<TypeRule>();

				double height = 0;
				#region Level1
				
				// The user property named by MessageStrings.bcn(32952) takes precedence; a value
				// of zero or less falls back to the HEIGHT report property.
				intern.GetUserProperty(MessageStrings.bcn(32952), ref height);
				if(Compare.LE(height, 0.0)){
					intern.GetReportProperty("HEIGHT", ref height);
				}

				
				// Without a positive height no file is read and the result stays -9999.
				if(Compare.GT(height, 0.0)){
					if (Directory.Exists(corrDir))
                    {
						if(File.Exists(popEnv)){
							// Comments are stripped and empty lines removed before the text is
							// split into lines; a read failure gives empty text and therefore no
							// rules.
							string popfile = TextFileHelper.RemoveComments(TextFileHelper.ReadFileText(popEnv), true);
							string[] lines = popfile.Split(new string[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries );

							for (int ii = 0; ii <lines.Length; ii++){
								string line = lines[ii];
								// A line containing "comparator" ends the rule list, so nothing
								// after it is parsed.
								if (line.Contains("comparator")){
									break;
								}
								// Fields are split on ';' and on a second separator from
								// MessageStrings. Lines with fewer than five fields, an unknown
								// comparator or non-numeric values are skipped silently.
								string[] fields = line.Split(new string[]{";", MessageStrings.bcn(32934)}, StringSplitOptions.RemoveEmptyEntries );
								double min;
								double max;
								int type;
								if(fields.Length>=5 &&
									TypeRule.ValidKeywords.Exists(keyword => fields[0].Equals(keyword))&&
									double.TryParse(fields[1], out min) &&
										(double.TryParse(fields[2], out max) || 
										 fields[2].ToUpper().Equals("UNENDLICH")) &&
									TypeRule.ValidKeywords.Exists(keyword => fields[3].Equals(keyword)) &&
									int.TryParse(fields[4], out type)){

									// UNENDLICH, in any letter case, means no upper bound and is
									// stored as double.MaxValue.
									max = fields[2].ToUpper().Equals("UNENDLICH")? double.MaxValue : max;
									TypeRule newobject = new TypeRule(fields[0],fields[3], min, max, type);

									if(!implementedBrickTypes.Exists(existing => existing.IsSameAs(newobject))){
										implementedBrickTypes.Add(newobject);
									}
								}
							}

							// There is no break, so when several rules match, the last one in file
							// order wins.
							foreach (TypeRule implementation in implementedBrickTypes ){
								if(implementation.Matches(height)){
									brickType = implementation.TypeId;
								}
							}
						}//popenv
					}//coropenv
				}//height zero
				#endregion

			}

			return brickType;
		}




		public string GetStringProperty(int objectId)
		{
			return string.Empty + GetIntegerProperty(objectId);
		}
	}

	#endregion

}
