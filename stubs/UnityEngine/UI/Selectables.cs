// Stand-in for the Unity engine (UI): Selectable, Button, Toggle and ToggleGroup, InputField, Slider. A button's and a toggle's events are saved with them, so a clone keeps their persistent calls (aimed at its own objects) and drops the listeners added at run time.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Selectables keep their state in serialized fields; toggles join their group while active,
	/// and a toggle switched on turns the group's other toggles off.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public virtual bool IsInteractable() => interactable;

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		/// <summary>
		/// This stub ignores which mouse button was pressed; Unity selects only on a left-button
		/// press.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) Select();
		}

		internal virtual void Selected() { }
		internal virtual void Deselected() { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		// Host entry: a press of the button; onClick fires only while the button is active and interactable.
		public void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
		public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		[System.NonSerialized] ToggleGroup m_Registered;

		public ToggleGroup group { get => m_Group; set { m_Group = value; SetToggleGroup(value); } }

		void SetToggleGroup(ToggleGroup newGroup)
		{
			if (m_Registered != null) m_Registered.toggles.Remove(this);
			m_Registered = null;
			if (newGroup == null || !IsActive()) return;
			newGroup.toggles.Add(this);
			m_Registered = newGroup;
			if (m_IsOn) newGroup.NotifyToggleOn(this);
		}

		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group); }
		protected override void OnDisable() { SetToggleGroup(null); base.OnDisable(); }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[System.NonSerialized] internal List<Toggle> toggles = new List<Toggle>();
		[SerializeField] bool m_AllowSwitchOff;
		public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
		}

		public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);

		public void SetAllTogglesOff()
		{
			var old = allowSwitchOff;
			allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) t.isOn = false;
			allowSwitchOff = old;
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = string.Empty;
		// The host sets what the user typed through text, after Select() while the field should count as being typed in.
		public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
		[System.NonSerialized] bool m_Focused;
		public bool isFocused => m_Focused;

		internal override void Selected() { m_Focused = IsActive() && IsInteractable(); }
		internal override void Deselected() { m_Focused = false; }
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_Min, m_Max = 1f, m_Value;
		public float minValue { get => m_Min; set { m_Min = value; this.value = m_Value; } }
		public float maxValue { get => m_Max; set { m_Max = value; this.value = m_Value; } }
		/// <summary>
		/// Setting value here only clamps it to the range; Unity's Slider also fires onValueChanged
		/// when the value changes.
		/// </summary>
		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_Min, m_Max); }
	}
}
