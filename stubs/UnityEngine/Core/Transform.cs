// Stand-in for the Unity engine: Transform (parent-relative position, rotation, scale; hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 localPosition_, localScale_ = Vector3.one;
		internal Quaternion localRotation_ = Quaternion.identity;
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();

		protected Transform() { }

		public bool hasChanged { get; set; } = true;
		public Vector3 localPosition { get => localPosition_; set { localPosition_ = value; hasChanged = true; } }
		public Quaternion localRotation { get => localRotation_; set { localRotation_ = Quaternion.Normalize(value); hasChanged = true; } }
		public Vector3 localScale { get => localScale_; set { localScale_ = value; hasChanged = true; } }
		public Vector3 position
		{
			get => parent_ is null ? localPosition_ : parent_.TransformPoint(localPosition_);
			set => localPosition = parent_ is null ? value : parent_.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent_ is null ? localRotation_ : parent_.rotation * localRotation_;
			set => localRotation = parent_ is null ? value : Quaternion.Inverse(parent_.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation_.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parent_ is null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Matrix4x4 localToWorldMatrix => parent_ is null ? Matrix4x4.TRS(localPosition_, localRotation_, localScale_) : parent_.localToWorldMatrix * Matrix4x4.TRS(localPosition_, localRotation_, localScale_);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Transform parent { get => parent_; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parent_ is not null) t = t.parent_; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Enumerates a copy of the children taken when the loop starts, so reparenting children
		/// inside a foreach still visits each one, where Unity's live enumeration can skip them.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parent_)) return;
			if (p is not null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				if (p is not null) { var ps = p.lossyScale; localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
				else localScale = scale;
			}
			hasChanged = true;
			bool scene = p is null ? gameObject.inScene : p.gameObject.inScene;
			if (scene != gameObject.inScene) foreach (var g in gameObject.Tree()) g.inScene = scene;
			gameObject.RefreshTree();
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		internal Transform ReplaceWith(Type type)
		{
			var t = (Transform)Activator.CreateInstance(type, true);
			t.gameObject = gameObject;
			t.localPosition_ = localPosition_; t.localRotation_ = localRotation_; t.localScale_ = localScale_;
			t.parent_ = parent_;
			if (parent_ is not null) parent_.children[parent_.children.IndexOf(this)] = t;
			foreach (var c in children) { c.parent_ = t; t.children.Add(c); }
			children.Clear();
			gameObject.components[0] = t;
			destroyed = true;
			return t;
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform hit = null;
				foreach (var c in t.children) if (c.gameObject.name == part) { hit = c; break; }
				if (hit is null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public bool IsChildOf(Transform p) { for (var t = this; t is not null; t = t.parent_) if (ReferenceEquals(t, p)) return true; return false; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

		List<Transform> Siblings => parent_?.children;
		/// <summary>
		/// A transform with no parent reports 0 here, where Unity gives its index among the scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;
		public void SetSiblingIndex(int i)
		{
			// Does nothing for a transform with no parent, where Unity reorders the scene's root
			// objects.
			var s = Siblings; if (s is null) return;
			s.Remove(this); s.Insert(Math.Max(0, Math.Min(i, s.Count)), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Vector3 TransformPoint(Vector3 p) { for (var t = this; t is not null; t = t.parent_) p = t.localPosition_ + t.localRotation_ * Vector3.Scale(t.localScale_, p); return p; }
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parent_ is not null) p = parent_.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation_) * (p - localPosition_);
			return new Vector3(Div(p.x, localScale_.x), Div(p.y, localScale_.y), Div(p.z, localScale_.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space relativeTo) => position += relativeTo == Space.World ? v : TransformDirection(v);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 v, Transform relativeTo) => position += relativeTo ? relativeTo.TransformDirection(v) : v;
		public void Translate(float x, float y, float z, Transform relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space relativeTo) => Rotate(Quaternion.Euler(euler), relativeTo);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle) => Rotate(Quaternion.AngleAxis(angle, axis), Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo) => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Rotate(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation_ * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
