using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Nightingale.Utilities
{
	/// <summary>
	/// A row of elements spaced evenly along x, dragged like a HorizontalRoller between the list's
	/// starting point (first element there) and the last element there. The element at the starting
	/// point is the current one, drawn at currentScale. onCurrentChanged hears of each new current
	/// element that the player's move brings, not of those a focus glides past.
	/// </summary>
	public class HorizontalScrollList : HorizontalRoller
	{
		public float spacing = 100;
		public float currentScale = 1.2f;
		public float focusDuration = 0.3f;
		public Action<int> onCurrentChanged;

		readonly List<Transform> elements = new List<Transform>();
		int current = -1;
		Tweener focus;

		public void AddElement(Transform element)
		{
			element.parent = transform;
			element.localPosition = new Vector3(spacing * elements.Count, 0, 0);
			elements.Add(element);
		}

		public void Clear()
		{
			DOTween.Kill(this);
			foreach (Transform element in elements)
				Destroy(element.gameObject);
			elements.Clear();
			current = -1;
		}

		public void RefreshEnd()
		{
			end = initialPosition.x;
			start = end - spacing * Mathf.Max(0, elements.Count - 1);
		}

		/// <summary>
		/// Puts the list back between its bounds, with no inertia.
		/// </summary>
		public void MoveBoundsBack()
		{
			currentCoord = Mathf.Clamp(currentCoord, start, end);
			speed = 0;
			ApplyMove();
		}

		/// <summary>
		/// Glides the element to the starting point over focusDuration; a press stops it.
		/// </summary>
		public void FocusElement(int index)
		{
			DOTween.Kill(this);
			speed = 0;
			focus = DOTween.To(() => currentCoord, x => currentCoord = x, end - spacing * index, focusDuration).SetId(this);
		}

		public void ForceCurrentElement(int index)
		{
			if (index == current || index < 0 || index >= elements.Count)
				return;

			if (current >= 0)
				elements[current].localScale = Vector3.one;
			current = index;
			elements[current].localScale = Vector3.one * currentScale;
		}

		public override void Pressed(Vector2 touchPoint)
		{
			DOTween.Kill(this);
			base.Pressed(touchPoint);
		}

		protected override void ApplyMove()
		{
			base.ApplyMove();
			int previous = current;
			ForceCurrentElement(Mathf.RoundToInt((end - currentCoord) / spacing));
			if (current != previous && !focus.IsActive() && onCurrentChanged != null)
				onCurrentChanged(current);
		}
	}
}
