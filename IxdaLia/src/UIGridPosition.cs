using UnityEngine;

/// <summary>
/// Should be on the GameObject with the UIGrid on,
/// so NGUI grids can centralize it's pivot point.
/// </summary>
[ExecuteInEditMode]
public class UIGridPosition : MonoBehaviour {

	UIGrid grid;

	void Update () {
		// The grid is looked up lazily, because with ExecuteInEditMode this also runs in the
		// editor.
		if (!grid) {
			grid = GetComponentInChildren<UIGrid>();
		}
		
		float axis1, axis2;
		axis1 = axis2 = grid.transform.GetChildCount();
		
		if (grid.maxPerLine > 0) {
			axis1 = Mathf.Min(axis1, grid.maxPerLine);
			// With maxPerLine 3 and 7 children, axis1 is 3 columns and axis2 is 3 rows.
			axis2 = Mathf.Ceil(axis2 / grid.maxPerLine);
		}
		else {
			axis2 = 1;
		}
		
		var arrangeHorizontally = grid.arrangement == UIGrid.Arrangement.Horizontal;
		// Vertical grids fill along y first, so the two axes swap.
		if (!arrangeHorizontally) {
			var mem = axis1;
			axis1 = axis2;
			axis2 = mem;
		}
		
		// Counts become gaps between cell centres; half of that moves the middle cell to the
		// origin.
		axis1 -= 1;
		axis2 -= 1;
		
		Vector3 reposition = Vector3.zero;
		reposition.x = (axis1 / 2) * -grid.cellWidth;
		reposition.y = (axis2 / 2) * grid.cellHeight;
		
		// Only writes when the value changes, to avoid dirtying the transform every frame.
		if (transform.localPosition != reposition) {
			transform.localPosition = reposition;
		}
	}
}
