/*
 * Draws hint paths through a PathRenderer: one point list per path, sized by initPointsCount,
 * cleared by BeginPath and filled by AddPathPoint. Show builds the mesh from short line pieces,
 * hides them all, then a coroutine reveals them step by step and blinks the color once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 


class ShowHint {
	
	private PathRenderer renderer;
	private readonly Color color;
	
	private int points_count;
	private List<List<Vector2>> points = new List<List<Vector2>>();
	
	public ShowHint(PathRenderer renderer, Color color) {
		this.renderer = renderer;
		this.color = color;
		
		// Starts with one path with room for 32 points.
		this.points.Capacity = 3;
		points.Add(new List<Vector2>());
		points[0].Capacity = 32;
	}
	
	/// <summary>
	/// Adds empty paths or drops trailing ones until exactly count remain.
	/// </summary>
	public void initPointsCount(int count) {
		if (points.Count < count) {
			for (int i = points.Count; i < count; i++) {
				points.Add(new List<Vector2>());
				points[i].Capacity = 32;
			}
		} else if(points.Count > count) {
			for (int i = points.Count - 1; i >= count; i--) {
				points.RemoveAt(i);
			}
		}
	}
	
	public void Hide() {
		renderer.Visible = false;
	}
	
	public void Show() {
		renderer.BeginMesh();
		
		// Step count for the reveal: all points minus the indices where consecutive paths share a
		// point. Two 5-point paths sharing their first 2 points give 10 − 2 = 8.
		points_count = points[0].Count;
		
		int diff_line = 0;
		int max_line = points_count;
		if (points.Count > 1) {
			int min_line = max_line;
			for (int i = 1; i < points.Count; i++) {
				points_count += points[i].Count;
				
				// The longest and shortest of all paths set these bounds.
				max_line = System.Math.Max(max_line, points[i].Count);
				min_line = System.Math.Min(min_line, points[i].Count);
			}
			
			for (int i = 0; i < min_line; i++) {
				for (int j = 1; j < points.Count; j++) {
					List<Vector2> lpos = points[j-1];
					List<Vector2> cpos = points[j];
					
					if (lpos[i] == cpos[i]) {
						diff_line ++;
					}
				}
			}
			
			points_count -= diff_line ;
		}
		
		
		float width = 1f/3f;
		// Each segment is drawn as two pieces meeting at its midpoint, with both ends pulled back
		// half a width along its direction; a path's first start and last end are pushed out by
		// half a width instead.
		for (int i = 1; i < max_line; i++) {
			for (int j = 0; j < points.Count; j++) {
				List<Vector2> cpos = points[j];
				
				if ( cpos.Count > i) {
					Vector2 prev_pos = (cpos[i-1]);
					Vector2 pos = cpos[i];
					
					Vector2 half_pos = (prev_pos + pos) * 0.5f;
					Vector2 half_offset = (pos - prev_pos).normalized * (width * 0.5f);
					
					Vector2 prev_pos2 = prev_pos - half_offset;
					Vector2 pos2 = pos - half_offset;
					
					//最初と最後の延長
					if (i == 1 || (j != 0 && i == diff_line )) { 
						prev_pos2 =  prev_pos2 + half_offset * 2;
					}
					if (i == cpos.Count-1) {
						pos2 = pos2 + half_offset * 2;
					}
					
					renderer.Line(prev_pos2, half_pos, width);
					renderer.Line(half_pos, pos2, width);
				}
				
				// While i is below diff_line only path 0 draws, so shared segments are drawn once.
				if (diff_line  > i) {
					break;
				}
			}
		}
		
		renderer.EndMesh();
		// Zero shown rects hides the new mesh until the animation reveals it.
		renderer.rectCount = 0;
		
		renderer.Color = color;
		renderer.Visible = true;
		
		renderer.StartCoroutine(ShowAnimation());
	}
	
	
	private IEnumerator ShowAnimation() {
		//ポイントの表示
		for (int i = 0; i < points_count; i++) {
			yield return new WaitForSeconds(0.2f);
			// Two rects per step, matching the two Line calls per segment.
			renderer.rectCount = i*2 + 1;
		}
		
		//点滅する
		yield return AniUtil.Duration(0.5f, f =>
			renderer.Color = color.WithA(color.a * Mathf.SmoothStep(1f, 0.2f, f)));
		// With the fade before it, alpha dips to 20% of the color's alpha over 0.5 s and returns
		// over 0.5 s.
		yield return AniUtil.Duration(0.5f, f => 
		    renderer.Color = color.WithA(color.a * Mathf.SmoothStep(0.2f, 1f, f)));
	}
	
	public void BeginPath() {
		for (int i = 0; i < points.Count; i++) {
			points[i].Clear();
		}
	}
	
	public void AddPathPoint(int index ,Vector2 pos) {
		// Points for path indices beyond the path count are ignored.
		if (index < points.Count) {
			points[index].Add(pos);
		}
	}
	
	public void EndPath() {
	}
}
