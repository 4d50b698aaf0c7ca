// Replaces NGUI's UIGrid: lays its active children out in cells, in name order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Cells are cellWidth apart along x (growing right) and cellHeight apart along y (growing down),
/// starting at the grid's own origin. Horizontal fills a row first, Vertical a column first;
/// maxPerLine (when above 0) starts a new row or column after that many. The layout is made on
/// Start and on Reposition.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected void Start () { Reposition(); }

	/// <summary>
	/// Places the active children, ordered by name (ordinal; children with the same name keep
	/// their order), each keeping its own z. Inactive children are skipped and keep no cell.
	/// </summary>
	public void Reposition ()
	{
		List<Transform> children = new List<Transform>();

		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) children.Add(child);
		}

		int x = 0;
		int y = 0;

		foreach (Transform t in children.OrderBy(c => c.name, System.StringComparer.Ordinal))
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
