// Stand-in for the Unity engine (UI): RectTransform, Graphic, Text, Image, TextAsset and the legacy GUIText.
namespace UnityEngine
{
	/// <summary>
	/// Only a Transform here, with none of Unity's rect, anchor, pivot or size members.
	/// </summary>
	public class RectTransform : Transform { }

	public class TextAsset : Object
	{
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { m_Text = text ?? string.Empty; }
		[SerializeField] string m_Text;
		public string text => m_Text;
		public override string ToString() => m_Text;
	}

	public class GUIText : Behaviour
	{
		[SerializeField] Material m_Material;
		public Material material { get => m_Material ?? (m_Material = new Material(Shader.Find("GUI/Text Shader"))); set => m_Material = value; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = string.Empty;
		[SerializeField] int m_FontSize = 14;
		public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}
}
