/*
 * Breaks a popup's message into lines of at most LineLength characters, at the spaces between
 * words (s_RewardCongratulations calls Wrap after it writes the message). The text is TextToWrap,
 * or the popup's "PopupBox/txt-main-msg" when none is set.
 */
using UnityEngine;

public class s_wrapText : MonoBehaviour
{
	public TextMesh TextToWrap;
	public int LineLength = 20;

	public void Wrap()
	{
		TextMesh textMesh = TextToWrap;
		if (textMesh == null && transform.FindChild("PopupBox/txt-main-msg") != null)
			textMesh = transform.FindChild("PopupBox/txt-main-msg").GetComponent<TextMesh>();
		if (textMesh == null || textMesh.text == null)
			return;

		string[] words = textMesh.text.Replace("\n", " ").Split(' ');
		string wrapped = string.Empty;
		string line = string.Empty;
		foreach (string word in words)
		{
			if (word == string.Empty)
				continue;

			if (line != string.Empty && line.Length + 1 + word.Length > LineLength)
			{
				wrapped += line + "\n";
				line = word;
			}
			else
			{
				line = line == string.Empty ? word : line + " " + word;
			}
		}
		textMesh.text = wrapped + line;
	}
}
