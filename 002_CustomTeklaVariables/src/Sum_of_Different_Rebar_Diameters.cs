/*
 * For a selected rebar or rebar set, computes the absolute difference between its nominal diameter
 * and a diameter read as a report property from its father part. Three custom property plugins
 * expose this; they differ only in the report property name they pass.
 */
using System;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.CustomPropertyPlugin;
using System.ComponentModel.Composition;
using pelnovel;
using QuareTix.Properties;
using System.Globalization;

class RebarDiameterDifference{

	/// <summary>
	/// Returns 0.0 when the object is neither kind, has no Part as Father, or yields a blank
	/// diameter.
	/// </summary>
	public static double CalculateDiameterDifference(int id, string what){
		double sum = 0.0;
		Model model = new Model();

		ModelObject modelobject = model.SelectModelObject(new Identifier(id));
		Reinforcement reAsSelected = modelobject as Reinforcement;
		Part partmark = null;
		string diam = string.Empty;
		if(reAsSelected != null){
			partmark = reAsSelected.Father as Part;
		
			RebarInfo bar = new RebarInfo(reAsSelected, 0, RebarInfo.SummaryType.RealTeklaLength);
			diam = bar.NominalDiameter;
		}
		// For a rebar set only the first reinforcement is read, and only if it is a SingleRebar.
		RebarSet reAsSet = modelobject as RebarSet;
		if(reAsSet != null){
			ModelObjectEnumerator modelobjenum = reAsSet.GetReinforcements();
			//hier steht der erste, deswegen nicht in Schleife

			if(modelobjenum != null && modelobjenum.MoveNext()){
			SingleRebar singleRe = modelobjenum.Current as SingleRebar;
			if(singleRe != null){
				partmark = singleRe.Father as Part;
				
				RebarInfo bar = new RebarInfo(singleRe, 0, RebarInfo.SummaryType.RealTeklaLength);
				diam = bar.NominalDiameter;
			}}
		}
		if(partmark != null && !string.IsNullOrWhiteSpace(diam)){

			string rebarsize = string.Empty;
			// The report value is read as a string and parsed with NumberParser, so either decimal
			// mark is accepted.
			partmark.GetReportProperty(what, ref rebarsize);
			
			double rebarnet = NumberParser.ParseNumber(diam);
			double rebarGross = NumberParser.ParseNumber(rebarsize);

			// Example: a nominal "12" against a report value of "16" gives 4; Math.Abs makes the
			// order irrelevant.
			sum = System.Math.Abs(rebarnet - rebarGross);
		}
		return sum;
	}
}

/// <summary>
/// The nested plugins below differ only in the report property name they pass from MessageStrings.
/// </summary>
class RebarDiameterPlugins{

	[Export(typeof(ICustomPropertyPlugin))]
	[ExportMetadata("CustomProperty", "CUSTOM.DIFF_REBAR_DIAM_LONG_MOST_USED")]
	internal class LongRebarDiameterProperty : ICustomPropertyPlugin{
		public double GetDoubleProperty(int objectId){
			return RebarDiameterDifference.CalculateDiameterDifference(objectId, MessageStrings.bcn(33166)); 

		}
		public int GetIntegerProperty(int objectId){
			// Convert.ToInt32 rounds half to even.
			return System.Convert.ToInt32(this.GetDoubleProperty(objectId)); 
		}
		public string GetStringProperty(int objectId){
			// The value is rounded to one decimal before it is formatted with a MessageStrings
			// format in invariant culture.
			return Math.Round(GetDoubleProperty(objectId),1).ToString(MessageStrings.bcn(33618), System.Globalization.CultureInfo.InvariantCulture); 
		}
	}
	[Export(typeof(ICustomPropertyPlugin))]
	[ExportMetadata("CustomProperty", "CUSTOM.DIFF_REBAR_DIAM_TRANS_MOST_USED")]
	internal class TransRebarDiameterProperty : ICustomPropertyPlugin{
		public double GetDoubleProperty(int objectId){
			// Same calculation, with a different report property name.
			return RebarDiameterDifference.CalculateDiameterDifference(objectId, MessageStrings.bcn(33184));
		}
		public int GetIntegerProperty(int objectId){
			return System.Convert.ToInt32(this.GetDoubleProperty(objectId)); 
		}
		public string GetStringProperty(int objectId){
			return Math.Round(GetDoubleProperty(objectId),1).ToString(MessageStrings.bcn(33618), System.Globalization.CultureInfo.InvariantCulture); 
		}
	}


	
	[Export(typeof(ICustomPropertyPlugin))]
	[ExportMetadata("CustomProperty", "CUSTOM.DIFF_REBAR_DIAM_MOST_USED")]
	internal class RebarDiameterProperty : ICustomPropertyPlugin{

		public double GetDoubleProperty(int objectId){
		  // Same calculation, with a third report property name.
		  return RebarDiameterDifference.CalculateDiameterDifference(objectId, MessageStrings.bcn(33106));
		}
	
		public int GetIntegerProperty(int objectId){
			return System.Convert.ToInt32(this.GetDoubleProperty(objectId)); 
		}
	
		public string GetStringProperty(int objectId){
			return Math.Round(GetDoubleProperty(objectId),1).ToString(MessageStrings.bcn(33618), System.Globalization.CultureInfo.InvariantCulture); 
		}		
	}
}
