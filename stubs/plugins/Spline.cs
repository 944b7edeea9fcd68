// Stand-in for the spline plug-in: a closed spline through its child SplineControlNode objects, taken in
// name order, with t running from 0 to 1 round the loop; and SplineMesh, which builds a tube mesh
// along a spline and puts it on the object's MeshFilter.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	public enum InterpolationMode { Hermite }
	public enum UpdateMode { DontUpdate, EveryFrame }
	public enum RotationMode { Tangent }
	public enum TangentMode { UseTangents }

	public InterpolationMode interpolationMode;
	public UpdateMode updateMode;
	public RotationMode rotationMode = RotationMode.Tangent;
	public TangentMode tangentMode = TangentMode.UseTangents;

	List<Vector3> nodes()
	{
		List<Transform> found = new List<Transform>();
		foreach (SplineControlNode n in GetComponentsInChildren<SplineControlNode>()) found.Add(n.transform);
		found.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return found.ConvertAll(t => t.position);
	}

	public Vector3 GetPositionOnSpline(float t)
	{
		List<Vector3> p = nodes();
		if (p.Count == 0) return transform.position;
		int n = p.Count;
		float f = Mathf.Clamp01(t) * n;
		int i = (int)f;
		float u = f - i;
		Vector3 p0 = p[(i - 1 + n) % n], p1 = p[i % n], p2 = p[(i + 1) % n], p3 = p[(i + 2) % n];
		// Catmull-Rom through the nodes.
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
	}

	public Quaternion GetOrientationOnSpline(float t)
	{
		Vector3 ahead = GetPositionOnSpline(t + 0.001f > 1 ? t - 1 + 0.001f : t + 0.001f);
		return Quaternion.LookRotation(ahead - GetPositionOnSpline(t), Vector3.up);
	}
}

public class SplineControlNode : MonoBehaviour
{
}

public class SplineMesh : MonoBehaviour
{
	public Spline spline;
	public Vector2 xyScale = new Vector2(1, 1);
	public Vector2 uvScale = new Vector2(1, 1);
	public int segmentCount = 50;
	public Spline.UpdateMode uMode;
	public Mesh baseMesh;

	void Update()
	{
		if (uMode == Spline.UpdateMode.EveryFrame) UpdateMesh();
	}

	// A square tube: four vertices round each of segmentCount + 1 rings along the spline.
	public void UpdateMesh()
	{
		if (!spline) return;
		Vector3[] corners = { new Vector3(-1, -1), new Vector3(1, -1), new Vector3(1, 1), new Vector3(-1, 1) };
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		for (int s = 0; s <= segmentCount; s++)
		{
			float t = (float)s / segmentCount;
			Vector3 centre = spline.GetPositionOnSpline(t);
			Quaternion q = spline.GetOrientationOnSpline(t);
			for (int c = 0; c < 4; c++)
			{
				Vector3 offset = q * new Vector3(corners[c].x * xyScale.x / 2, corners[c].y * xyScale.y / 2, 0);
				vertices.Add(transform.InverseTransformPoint(centre + offset));
				uv.Add(new Vector2(c / 4f * uvScale.x, t * uvScale.y));
				if (s == segmentCount) continue;
				int a = s * 4 + c, b = s * 4 + (c + 1) % 4;
				triangles.AddRange(new[] { a, a + 4, b, b, a + 4, b + 4 });
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
