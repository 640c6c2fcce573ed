/*
 * Word-wraps text at charWidth, also returning the longest line length and the line count.
 */
using UnityEngine;

public class StringUtil
{
	public static string WrapText(string text, int charWidth, out int pMaxNumChars, out int pNumLines) {
		
		string wrappedText = string.Empty;
		string [] words = text.Split (new[] {' ', '\t', '\n'});
		
		int numLines = 1;
		int maxNumChars = 0;
		
		var currentLine = string.Empty;
		for (int i = 0; i < words.Length; i++)
		{
			if (currentLine.Length > 0)
			{
				currentLine += " ";
			}
			currentLine += words[i];
			
			// A line is flushed once it exceeds charWidth, including the word that overflowed, so
			// lines can be longer: "aa bb cc" at width 4 gives "aa bb\ncc", 5 chars max, 2 lines.
			if (currentLine.Length > charWidth || (i == words.Length - 1 && currentLine.Length > 0))
			{
				if (wrappedText.Length > 0)
				{
					wrappedText += "\n";
					numLines++;
				}
				
				maxNumChars = Mathf.Max(maxNumChars, currentLine.Length);
				wrappedText += currentLine;
				
				currentLine = string.Empty;
			}					
		}

		pNumLines = numLines;
		pMaxNumChars = maxNumChars;

		return wrappedText;
	}
}
