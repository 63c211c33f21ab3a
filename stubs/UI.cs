// Stand-in for Unity's UnityEngine.UI, which can't be had here: the members that src/ calls.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
	}

	public class Button : Behaviour
	{
		public ColorBlock colors;
	}
}
