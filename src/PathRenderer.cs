using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a path as rects in board units; only the first rectCount rects show.
/// </summary>
public class PathRenderer : MonoBehaviour {
	public readonly List<Rect> rects = new List<Rect>();
	public int rectCount;
	
	public Color Color { get; set; }
	public bool Visible { get; set; }
	
	public void BeginMesh() {
		rects.Clear();
	}
	
	// One rect from 'from' to 'to', width wide across the line (paths run along the board's rows and columns).
	public void Line(Vector2 from, Vector2 to, float width) {
		Vector2 n = new Vector2(from.y - to.y, to.x - from.x).normalized * (width * 0.5f);
		Vector2 a = from - n;
		Vector2 b = to + n;
		rects.Add(new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y)));
	}
	
	public void EndMesh() {
		rectCount = rects.Count;
	}
}
