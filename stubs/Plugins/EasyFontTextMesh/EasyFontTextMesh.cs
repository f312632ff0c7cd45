// Stands in for EasyFontTextMesh: a text label's text, font, size and colours (state only, nothing is drawn).
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string text = "";
	public Font FontType;
	public float Size = 1f;
	public Color FontColorTop = new Color(1f, 1f, 1f, 1f);
	public Color OutlineColor = new Color(0f, 0f, 0f, 1f);

	// One colour for the whole text (top and bottom are the same colour here).
	public void SetColor(Color color)
	{
		FontColorTop = color;
	}
}
