/*
 * Disposes the managed wrappers in a view tree. A non-group view is disposed directly. A
 * ViewGroup's descendants are first collected breadth-first into a list and then disposed in that
 * order.
 */
using System;
using System.Collections.Generic;
using Android.Views;


namespace MelnoVia.Droid.ViewsCustom
{
	class Garbage
	{
		public static void DisposeViewAndChildren (View view)
		{
			if (view == null)
				return;

			var viewGroup = view as ViewGroup;
			if (viewGroup == null) {
				view.Dispose ();
				return;
			}


			var viewsToDispose = new List<View> ();
			// The list works as a queue. The index i walks it while each visited group's children
			// are appended, so the loop ends once i passes the last collected view.
			for (var i = 0; HasChildren (view) || i < viewsToDispose.Count; i++) {
				viewGroup = view as ViewGroup;
				if (viewGroup != null) {
					for (var j = 0; j < viewGroup.ChildCount; j++) {
						viewsToDispose.Add (viewGroup.GetChildAt (j));
					}
				}
				view = i < viewsToDispose.Count ? viewsToDispose [i] : null;
			}

			foreach (var v in viewsToDispose) {
				v.Dispose ();
			}
		}

		private static bool HasChildren (View view)
		{
			// If reading ChildCount throws, the view is treated as having no children.
			try {
				var viewGroup = view as ViewGroup; 
				return viewGroup != null && viewGroup.ChildCount > 0;
			} catch (Exception) {
				return false;
			}
		}
	}
}
