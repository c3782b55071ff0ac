/*
 * Reads text files and strips comments from them; BrickTypes uses it to prepare its rule file.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

static class TextFileHelper{

	/// <summary>
	/// Any exception while opening or reading gives an empty string instead of propagating.
	/// </summary>
	internal static string ReadFileText(string path){
		string content = string.Empty;
		try{
			using(StreamReader reader = new StreamReader(path)){
				content = reader.ReadToEnd();
			}
		}catch(Exception){
		}
		return content;
	}

	internal static string RemoveComments(string text, bool removeEmptyLines = false){
		string firstPattern = MessageStrings.bcn(33045);
		string secondPattern = MessageStrings.bcn(33025);
		string thirdPattern = MessageStrings.bcn(33038);
		string fourthPattern = MessageStrings.bcn(33060);
		string patternSeparator = MessageStrings.bcn(32976);

		// The four patterns are joined with a separator from MessageStrings into one pattern.
		// Singleline mode lets a match span several lines.
		string result = Regex.Replace(text,
			firstPattern + patternSeparator + secondPattern + patternSeparator + thirdPattern + patternSeparator + fourthPattern,
			match => {
				if(match.Value.StartsWith(MessageStrings.bcn(32991)) || match.Value.StartsWith("//")){
					// Matches starting with "//" become a line break, so the next line stays
					// separate. Matches with the other prefix are dropped, and all other matches
					// are kept unchanged.
					return match.Value.StartsWith("//") ? Environment.NewLine : "";
				}
				return match.Value;
			},
			RegexOptions.Singleline);

		if(removeEmptyLines){
			// Runs in Multiline mode after comment removal, so lines emptied by stripping are
			// cleared as well.
			result = Regex.Replace(result, MessageStrings.bcn(32978), "", RegexOptions.Multiline);
		}
		return result;
	}
}
