// Stand-in for the Unity 4 engine (UnityEngine): GUIElement, GUIText, GUITexture. State only, nothing is drawn;
// the screen rect is computed from the transform as Unity 4 does (position as viewport point, scale as screen fraction).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		internal virtual Rect inset { get { return new Rect(0f, 0f, 0f, 0f); } }

		public Rect GetScreenRect()
		{
			float w = Screen.width, h = Screen.height;
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			Rect i = inset;
			return new Rect(p.x * w - s.x * w / 2f + i.x, p.y * h - s.y * h / 2f + i.y, s.x * w + i.width, s.y * h + i.height);
		}
	}

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		internal override Rect inset { get { return pixelInset; } }
	}
}
