using UnityEngine;

/// <summary>
/// Screen helpers for the menu touch code.
/// </summary>
public static class GS {

	/// <summary>
	/// The screen rectangle of the object's box (its position plus or minus half its scale) as the
	/// camera sees it, with y counted from the top of the screen like MainMenuUI's touch positions.
	/// </summary>
	public static Rect getBoundingRect(Transform tr, Camera cam){
		Vector3 half = tr.lossyScale * 0.5f;
		float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
		for(int i = 0; i < 8; i++){
			Vector3 corner = tr.position + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
			Vector3 p = cam.WorldToScreenPoint(corner);
			xMin = Mathf.Min(xMin, p.x);
			xMax = Mathf.Max(xMax, p.x);
			yMin = Mathf.Min(yMin, p.y);
			yMax = Mathf.Max(yMax, p.y);
		}
		return new Rect(xMin, Screen.height - yMax, xMax - xMin, yMax - yMin);
	}
}
