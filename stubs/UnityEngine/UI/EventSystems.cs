// Stand-in for the Unity engine (UI): EventSystem, pointer events, raycast results and the handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() => enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped here, where Unity keeps it on the event data.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// The selection is static and so is shared by every event system here, where Unity keeps
		/// it on each instance.
		/// </summary>
		static GameObject selected, pointerOver;

		protected override void OnEnable() { if (current == null) current = this; }
		protected override void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject go)
		{
			if (selected == go) return;
			var old = selected;
			selected = go;
			// Only Selectable components hear of the change, where Unity sends select and deselect
			// events to every handler on the objects.
			if (old != null) foreach (var s in old.GetComponents<UI.Selectable>()) s.Deselected();
			if (go != null) foreach (var s in go.GetComponents<UI.Selectable>()) s.Selected();
		}

		// Host entry: the pointer now lies over go (null: over nothing); exit and enter reach the handlers as in the engine.
		public static void PointerOver(GameObject go)
		{
			if (pointerOver == go) return;
			var data = new PointerEventData(current);
			if (pointerOver != null) Execute<IPointerExitHandler>(pointerOver, h => h.OnPointerExit(data));
			pointerOver = go;
			if (go != null) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
		}

		internal static GameObject PointerTarget => pointerOver != null && pointerOver.activeInHierarchy ? pointerOver : null;

		// Host entry: a left click on go (press and release over it): down, up and click reach the handlers as in the engine.
		public static void Click(GameObject go)
		{
			PointerOver(go);
			var data = new PointerEventData(current);
			var pressed = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data)) ?? FindHandler<IPointerClickHandler>(go);
			if (pressed == null) return;
			Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
			if (pressed == FindHandler<IPointerClickHandler>(go)) Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
		}

		static GameObject FindHandler<T>(GameObject go) where T : class, IEventSystemHandler
		{
			for (var t = go != null ? go.transform : null; t != null; t = t.parent)
				foreach (var c in t.gameObject.GetComponents<Component>())
					if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
			return null;
		}

		static GameObject Execute<T>(GameObject go, System.Action<T> send) where T : class, IEventSystemHandler
		{
			var target = FindHandler<T>(go);
			if (target != null) Send(target, send);
			return target;
		}

		static void Send<T>(GameObject target, System.Action<T> send) where T : class, IEventSystemHandler
		{
			foreach (var c in target.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
				{
					try { send(h); } catch (System.Exception e) { Debug.LogException(e); }
				}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class GraphicRaycaster : UIBehaviour
	{
		// Hits only the object the host reports under the pointer, when it lies under this raycaster's canvas.
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var hit = EventSystem.PointerTarget;
			if (hit == null || !IsActive()) return;
			for (var t = hit.transform; t != null; t = t.parent)
				if (t == transform) { resultAppendList.Add(new RaycastResult { gameObject = hit }); return; }
		}
	}
}
