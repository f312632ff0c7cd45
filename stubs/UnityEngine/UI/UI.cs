// Stand-in for Unity's uGUI (UnityEngine.UI): Text, Image and ScrollRect keep state only.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public int resizeTextMaxSize { get; set; } = 40;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class ScrollRect : EventSystems.UIBehaviour
	{
		/// <summary>
		/// Only stored here; Unity's ScrollRect moves its content to match.
		/// </summary>
		public Vector2 normalizedPosition { get; set; }
	}
}
