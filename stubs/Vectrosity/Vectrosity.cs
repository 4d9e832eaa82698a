// Stand-in for Vectrosity 2 line drawing: a line keeps the very points array it is given and has its
// own object ("Vector " + name) with a MeshRenderer. Nothing is drawn.
using UnityEngine;

public enum LineType { Continuous, Discrete }

public class VectorLine
{
	public Vector2[] points2;
	public Vector3[] points3;
	public Color color = new Color(1, 1, 1);
	public GameObject vectorObject;

	public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType) : this(name, material)
	{
		points2 = points;
	}

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType) : this(name, material)
	{
		points3 = points;
	}

	VectorLine(string name, Material material)
	{
		vectorObject = new GameObject("Vector " + name);
		vectorObject.AddComponent<MeshRenderer>().sharedMaterial = material;
	}

	/// <summary>Shows or hides the line's renderer.</summary>
	public bool active
	{
		get { return vectorObject.GetComponent<MeshRenderer>().enabled; }
		set { vectorObject.GetComponent<MeshRenderer>().enabled = value; }
	}
}

public static class Vector
{
	public static void SetColor(VectorLine line, Color color) { line.color = color; }

	/// <summary>The cubic Bezier from anchor 0 with control 1 to anchor 2 with control 3, in segments + 1 points.</summary>
	public static void MakeCurveInLine(VectorLine line, Vector2[] curvePoints, int segments)
	{
		for (int i = 0; i <= segments; i++)
		{
			float t = (float)i / segments, u = 1 - t;
			Vector2 p = curvePoints[0] * (u * u * u) + curvePoints[1] * (3 * u * u * t) + curvePoints[3] * (3 * u * t * t) + curvePoints[2] * (t * t * t);
			line.points2[i] = p;
		}
	}

	public static void SetCamera(bool useOrtho) { }
	public static void SetCamera3D(Camera camera) { }
	public static void SetVectorCamDepth(int depth) { }
	public static void DrawLine(VectorLine line) { }
	public static void DrawLine3D(VectorLine line) { }
}
