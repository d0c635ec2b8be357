// A plain stand-in for the engine's UI components: a Text's new text and an Image's new sprite are
// printed instead of drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown = "";

		public string text {
			get => shown;
			set {
				if (value != shown)
					Engine.Print ($"{gameObject.name}: {shown = value}");
			}
		}
	}

	public class Image : Component
	{
		Sprite shown;

		public Sprite sprite {
			get => shown;
			set {
				if (value != shown)
					Engine.Print ($"{gameObject.name} sprite: {(shown = value)?.name}");
			}
		}
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Button : Component
	{
	}
}
