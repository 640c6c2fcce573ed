using UnityEngine;

public class StringUtil
{
	/// <summary>
	/// A line is closed only once it exceeds charWidth, so it keeps the word that overflowed: width
	/// 5 turns "aa bb cc" into one 8-char line.
	/// </summary>
	public static string WrapText(string text, int charWidth, out int pMaxNumChars, out int pNumLines) {
		
		string wrappedText = string.Empty;
		string [] strings = text.Split (new[] {' ', '\t', '\n'});
		
		// Starts at 1, even for empty text; each newline added later counts one more line.
		int numLines = 1;
		int maxNumChars = 0;
		
		var wrappedString = string.Empty;
		for (int i = 0; i < strings.Length; i++)
		{
			if (wrappedString.Length > 0)
			{
				wrappedString += " ";
			}
			wrappedString += strings[i];
			
			if (wrappedString.Length > charWidth || (i == strings.Length - 1 && wrappedString.Length > 0))
			{
				if (wrappedText.Length > 0)
				{
					wrappedText += "\n";
					numLines++;
				}
				
				maxNumChars = Mathf.Max(maxNumChars, wrappedString.Length);
				wrappedText += wrappedString;
				
				wrappedString = string.Empty;
			}					
		}

		pNumLines = numLines;
		pMaxNumChars = maxNumChars;

		return wrappedText;
	}
}
