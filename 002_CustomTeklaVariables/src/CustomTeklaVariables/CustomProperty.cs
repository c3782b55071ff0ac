/*
 * Exported custom property plugins for Tekla parts. The plate orientation plugin works only
 * through its string form. For a contour plate whose name is listed in
 * PlateOrientation.NativeFilter.cs, and whose contour polygon gets true from
 * PolygonOperation.GetPolygonOrientation, it returns a localized text. The file is looked up in
 * the standard property directories and the model's attributes folder. S1P1, S1P2, S1P3, S1P4 and
 * S2P1 each run BeamAngleCalculator on a selected Beam and expose one of its angles, giving 0 for
 * anything else. Their integer form rounds the angle, and their string form prints it with four
 * decimals in invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.CustomPropertyPlugin;
using System.ComponentModel.Composition;
using System.Globalization;
using pelnovel;
using static pelnovel.CustomProperties;
using System.IO;
using Tekla.Structures.Dialog.UIControls;


 namespace CustomTeklaVariables{

    /// <summary>
    /// Only a container for the nested plugin; the outer class itself has no members.
    /// </summary>
    public class PlateOrientation{
		[Export(typeof(ICustomPropertyPlugin))]
	
		[ExportMetadata("CustomProperty", "CUSTOM.CPORIENTATION")]
	    
	    public class CustomProperty : ICustomPropertyPlugin{
	    	
	    	/// <summary>
	    	/// Localization source created with the name "PlateOrientation"; it supplies the
	    	/// returned text.
	    	/// </summary>
	    	private CSLocalization cl = new CSLocalization("PlateOrientation");
	    	
	    	/// <summary>
	    	/// Both numeric forms always return 0; only GetStringProperty carries a result.
	    	/// </summary>
	    	public double GetDoubleProperty(int objectId){
	    		return 0.0;
	    	}
	    	
	    	public int GetIntegerProperty(int objectId){
	    		return 0;
	    	}
	    	
	    	/// <summary>
	    	/// Returns an empty string when the object is not a Part.
	    	/// </summary>
	    	public string GetStringProperty(int objectId){
	    		var model = new Model();
	    		var modelObject = model.SelectModelObject(new Identifier(objectId));
	    		var partmarkAsPart = modelObject as Part;
	    		if(partmarkAsPart != null){
	    			return getOrientation(partmarkAsPart);
	    		}
	    		return string.Empty;
	    	}
	    	
	    	/// <summary>
	    	/// Copies every contour point into a Polygon in contour order and returns what
	    	/// GetPolygonOrientation reports for that polygon.
	    	/// </summary>
	    	static bool IsCounterClock(ContourPlate cplate){
				List<ContourPoint> llur = new List<ContourPoint>();
				Polygon ls_cross_x = new Polygon();
					Picker picker = new Picker();
				foreach (ContourPoint ctPoint in cplate.Contour.ContourPoints){
					llur.Add(ctPoint);
					ls_cross_x.Points.Add(ctPoint);
				}

				return PolygonOperation.GetPolygonOrientation(ls_cross_x);
			}

	    	private string getOrientation(Part partmark){
	    		string returnvalue = string.Empty;

					ContourPlate intern = partmark as ContourPlate;

			    	if(intern != null){
						List<string> directories = EnvironmentFiles.GetStandardPropertyFileDirectories();
	
						// The model's attributes folder is appended last to the directories
						// searched.
						directories.Add(Path.Combine(new Model().GetInfo().ModelPath, "attributes"));
						string nativeFile = EnvironmentFiles.GetAttributeFile (directories, "PlateOrientation.NativeFilter.cs").ToString();
						List<string> nativeFilters = readNativeFile(nativeFile);
						
			    			// Matching is by exact plate Name. Unlisted plates, and plates whose
			    			// polygon check returns false, keep the empty string.
			    			if(nativeFilters.Contains(intern.Name)){
			    				if(IsCounterClock(intern)){
			    					// The localization key "clockwise" is returned when
			    					// GetPolygonOrientation returns true.
			    					returnvalue = cl.GetText("clockwise");
			    				}
			    			}
			    	}

			return returnvalue;
	    	}
	    	
	    	private List<string> readNativeFile(string path){
				// Keeps only lines longer than one character that contain no "//" anywhere, so
				// commented lines and stray single characters are ignored.
				return File.ReadAllLines(path).Where(a=>a.Length>1 && (!a.Contains("//"))).ToList();
	    	}
	    	
	   }
	    
	}
	
  	/// <summary>
  	/// Exposes BottomRightAngle of the selected beam.
  	/// </summary>
  	[Export(typeof(ICustomPropertyPlugin))]
   	[ExportMetadata("CustomProperty", "CUSTOM.S1P1")] 
    public  class S1P1 : ICustomPropertyPlugin { 
 
        public double GetDoubleProperty(int  objectId) 
        { 
            double profilValue2 = 0.0;
            Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part debeam = original as Part;
			// The part must be a Beam; every other object keeps 0.0.
			if (debeam !=null && debeam is Beam){
		        BeamAngleCalculator calculator = new BeamAngleCalculator();
		        calculator.CalculateBeamAngles(debeam);
		        profilValue2 = calculator.BottomRightAngle;
		}

		
			return profilValue2;
        } 
        public int GetIntegerProperty(int objectId) 
        { 
            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt32(this.GetDoubleProperty(objectId));  

        } 
        public string GetStringProperty(int objectId)
        {
            // Example: 12.3 prints as "12.3000", always with a dot whatever the user's locale.
            return this.GetDoubleProperty(objectId).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        } 

    } 

  	/// <summary>
  	/// Same flow as S1P1, but exposes EndComplementAngle.
  	/// </summary>
  	[Export(typeof(ICustomPropertyPlugin))]
   	[ExportMetadata("CustomProperty", "CUSTOM.S1P2")] 
    public  class S1P2 : ICustomPropertyPlugin { 
 
        public double GetDoubleProperty(int  objectId) 
        { 
            double profilValue2 = 0.0;
            Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part debeam = original as Part;
			if (debeam !=null && debeam is Beam){
		        BeamAngleCalculator calculator = new BeamAngleCalculator();
		        calculator.CalculateBeamAngles(debeam);
		        profilValue2 = calculator.EndComplementAngle;
		}
		
			return profilValue2;
        } 
        public int GetIntegerProperty(int objectId) 
        { 
            return Convert.ToInt32(this.GetDoubleProperty(objectId));  

        } 
        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        } 

    } 

  	/// <summary>
  	/// Same flow as S1P1, but exposes TopLeftAngle.
  	/// </summary>
  	[Export(typeof(ICustomPropertyPlugin))]
   	[ExportMetadata("CustomProperty", "CUSTOM.S1P3")] 
    public  class S1P3 : ICustomPropertyPlugin { 
 
        public double GetDoubleProperty(int  objectId) 
        { 
			double profilValue2 = 0.0;
            Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part debeam = original as Part;
			if (debeam !=null && debeam is Beam){
		        BeamAngleCalculator calculator = new BeamAngleCalculator();
		        calculator.CalculateBeamAngles(debeam);
		        profilValue2 = calculator.TopLeftAngle;
		}
		
			return profilValue2;

        } 
        public int GetIntegerProperty(int objectId) 
        { 
            return Convert.ToInt32(this.GetDoubleProperty(objectId));  

        } 
        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        } 
    } 

  	/// <summary>
  	/// Same flow as S1P1, but exposes StartAngle.
  	/// </summary>
  	[Export(typeof(ICustomPropertyPlugin))]
   	[ExportMetadata("CustomProperty", "CUSTOM.S1P4")] 
    public  class S1P4 : ICustomPropertyPlugin { 
 
        public double GetDoubleProperty(int  objectId) 
        { 
            double profilValue2 = 0.0;
            Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part debeam = original as Part;
			if (debeam !=null && debeam is Beam){
		        BeamAngleCalculator calculator = new BeamAngleCalculator();
		        calculator.CalculateBeamAngles(debeam);
		        profilValue2 = calculator.StartAngle;
		}

            return profilValue2;

        } 
        public int GetIntegerProperty(int objectId) 
        { 
            return Convert.ToInt32(this.GetDoubleProperty(objectId));  

        } 
        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        } 

    } 

  	/// <summary>
  	/// Same flow as S1P1, but exposes TopRightAngle.
  	/// </summary>
  	[Export(typeof(ICustomPropertyPlugin))]
   	[ExportMetadata("CustomProperty", "CUSTOM.S2P1")] 
    public  class S2P1 : ICustomPropertyPlugin { 
 
        public double GetDoubleProperty(int  objectId) 
        { 
            double profilValue2 = 0.0;
            Model myModel = new Model();

			ModelObject original = myModel.SelectModelObject(new Identifier(objectId));
			Part debeam = original as Part;
			if (debeam !=null && debeam is Beam){
		        BeamAngleCalculator calculator = new BeamAngleCalculator();
		        calculator.CalculateBeamAngles(debeam);
		        profilValue2 = calculator.TopRightAngle;
		}
		
			return profilValue2;

        } 
        public int GetIntegerProperty(int objectId) 
        { 
            return Convert.ToInt32(this.GetDoubleProperty(objectId));  

        } 
        public string GetStringProperty(int objectId)
        {
			return this.GetDoubleProperty(objectId).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        } 
    } 

}
