using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The garage camera views: MenuView is what MenuCameras moves to, MenuViewsJson / MenuViewJson are
/// the shape of a truck's views file (Resources "&lt;truck&gt;/views") as LitJson reads it.
/// </summary>
public static class MenuCameraTool {

	[System.Serializable]
	public class MenuView {
		public string ViewName;
		public Vector3 HorizontalRotation;
		public Vector3 VerticalRotation;
		public float Zoom;
		public Vector3 TargetPosition;
	}

	public class MenuViewsJson {
		public List<MenuViewJson> MenuViews;
	}

	/// <summary>
	/// One view as stored: rotations are Euler angles and the target a local position, each as x, y, z.
	/// </summary>
	public class MenuViewJson {
		public string ViewName;
		public double[] HorizontalRotation;
		public double[] VerticalRotation;
		public double Zoom;
		public double[] TargetPosition;

		public MenuView Convert () {
			MenuView view = new MenuView();
			view.ViewName = ViewName;
			view.HorizontalRotation = ToVector3(HorizontalRotation);
			view.VerticalRotation = ToVector3(VerticalRotation);
			view.Zoom = (float)Zoom;
			view.TargetPosition = ToVector3(TargetPosition);
			return view;
		}

		static Vector3 ToVector3 (double[] values) {
			return new Vector3((float)values[0], (float)values[1], (float)values[2]);
		}
	}
}
