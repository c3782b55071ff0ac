/*
 * Parses a number that may use either '.' or ',' as its decimal mark. It splits at the last such
 * character and rebuilds the value from the two separately parsed halves.
 */
using System;
using pelnovel;

class NumberParser{

	public static double ParseNumber(string text){
		double result = 0d;
		char[] separators = new char[]{'.', ','};
		int separatorIndex = text.LastIndexOfAny(separators);
		if(separatorIndex < 0){
			result = ParsePart(text);
			return result;
		}

		string integerText = text.Substring(0, separatorIndex);
		string fractionText = text.Substring(separatorIndex + 1, text.Length - (separatorIndex + 1));
		double integerValue = ParsePart(integerText);
		double fractionValue = ParsePart(fractionText);
		// The halves are combined with Math.Abs, so the sign is taken from the integer part here
		// and reapplied at the end.
		bool negative = integerValue < 0d || integerText.StartsWith(MessageStrings.bcn(33089));

		// In this branch the fraction text is split on '-', and the combined value is divided by
		// 10 to the power of the number after it.
		if(Compare.NZ(fractionValue) && fractionText.Contains(MessageStrings.bcn(33091))){
			string[] exponentParts = fractionText.Split(new char[]{'-'});
			fractionText = exponentParts[0].Replace(MessageStrings.bcn(33094), string.Empty);
			fractionValue = ParsePart(fractionText);
			double exponent = ParsePart(exponentParts[1]);
			result = Math.Abs(integerValue) + fractionValue / Math.Pow(10d, fractionText.Length);
			result /= Math.Pow(10d, exponent);
		}else{
			// Example "1,05": integer 1, fraction "05" parses to 5, and 5 / 10^2 adds 0.05, giving
			// 1.05. For "12." the empty fraction parses to 0, giving 12.
			result = Math.Abs(integerValue) + fractionValue / Math.Pow(10d, fractionText.Length);
		}

		if(negative){
			result *= -1d;
		}
		return result;
	}

	/// <summary>
	/// Tries the text with one replacement applied, then with it reversed, and returns 0 when both
	/// parses fail.
	/// </summary>
	private static double ParsePart(string text){
		text = text.Replace(MessageStrings.bcn(33096), MessageStrings.bcn(33098));
		double value = 0d;
		if(!double.TryParse(text, out value)){
			text = text.Replace(MessageStrings.bcn(33098), MessageStrings.bcn(33096));
			double.TryParse(text, out value);
		}
		return value;
	}
}
