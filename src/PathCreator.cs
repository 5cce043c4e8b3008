/*
 * In the editor, while genPath is set, Update draws a Catmull-Rom curve through the handle
 * transforms with the line renderer. getRealPath collects the intermediate and end positions and
 * moves this object onto startObject, since a DOTween path starts from the target's own position.
 * getEditorPath then builds a paused path tween from those points, samples it at 301 evenly spaced
 * fractions and returns the points, which Update hands to pathRenderer.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class PathCreator : MonoBehaviour
{
	public Transform startObject;

	public Transform[] IntermediateObject;

	public Transform endObject;

	public LineRenderer pathRenderer;

	public bool genPath;

	public void Awake()
	{
		if (Application.isPlaying)
		{
			// Turning genPath off in play mode makes Update return early, so the line keeps the
			// positions last drawn in the editor.
			genPath = false;
		}
	}

	public void Update()
	{
		if (!genPath || startObject == null || endObject == null)
		{
			return;
		}
		Vector3[] editorPath = getEditorPath();
		if (editorPath != null)
		{
			pathRenderer.positionCount = editorPath.Length;
			pathRenderer.SetPositions(editorPath);
		}
	}

	public void setGrayscale()
	{
		foreach (Transform handle in IntermediateObject)
		{
			handle.gameObject.AddComponent<_2dxFX_GrayScale>();
		}
	}

	private Vector3[] getEditorPath()
	{
		Tweener samplingTween = transform.DOPath(getRealPath(), 0f, PathType.CatmullRom, PathMode.TopDown2D, 20).Pause();
		samplingTween.ForceInit();
		List<Vector3> points = new List<Vector3>();
		float steps = 300f;
		for (int i = 0; i <= steps; i++)
		{
			// This reduces to i / 300, so the samples run from 0 to 1 inclusive; for example, i =
			// 150 gives t = 0.5.
			float t = i * 100 / steps / 100f;
			Vector3 point = samplingTween.PathGetPoint(t);
			point.z = -1f;
			points.Add(point);
		}
		samplingTween.Kill(false);
		return points.ToArray();
	}

	public Vector3[] getRealPath()
	{
		List<Vector3> path = new List<Vector3>();
		transform.position = startObject.transform.position;
		foreach (Transform handle in IntermediateObject)
		{
			path.Add(handle.position);
		}
		path.Add(endObject.position);
		return path.ToArray();
	}
}
