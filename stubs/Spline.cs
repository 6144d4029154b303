// Stand-in for the spline asset that some scripts use or derive from: Spline with its SplineNode children,
// SplineAnimator, SplineInterpolator (a 4x4 coefficient matrix over four nodes) with HermiteInterpolator,
// the mesh modifiers' values, and SplineMesh's types. Positions along the spline are computed for real.
using System.Linq;
using UnityEngine;

public enum KnotParameterization { Uniform, Centripetal, Chordal }

public class SplineInterpolator
{
	// CoefficientMatrix[k * 4 + j]: weight of node k (at NodeIndices[k] from the segment's start) for t^(3-j).
	protected double[] CoefficientMatrix;
	protected int[] NodeIndices;

	public Vector3 InterpolateVector(double t, int index, bool autoClose, Vector3[] nodes, KnotParameterization knots)
	{
		Vector3 result = Vector3.zero;
		double[] powers = { t * t * t, t * t, t, 1 };
		for (int k = 0; k < 4; k++)
		{
			double w = 0;
			for (int j = 0; j < 4; j++) w += CoefficientMatrix[k * 4 + j] * powers[j];
			int i = index + NodeIndices[k];
			i = autoClose ? ((i % nodes.Length) + nodes.Length) % nodes.Length : Mathf.Clamp(i, 0, nodes.Length - 1);
			result += nodes[i] * (float)w;
		}
		return result;
	}
}

// Catmull-Rom form of the Hermite curve: passes through every node.
public class HermiteInterpolator : SplineInterpolator
{
	public HermiteInterpolator()
	{
		CoefficientMatrix = new double[] { -0.5, 1, -0.5, 0, 1.5, -2.5, 0, 1, -1.5, 2, 0.5, 0, 0.5, -0.5, 0, 0 };
		NodeIndices = new int[] { -1, 0, 1, 2 };
	}
}

public class SplineNode : MonoBehaviour
{
	public float customValue;
}

public class Spline : MonoBehaviour
{
	public bool autoClose;
	public SplineInterpolator interpolator = new HermiteInterpolator();

	public SplineNode[] SplineNodes => GetComponentsInChildren<SplineNode>(true);
	public GameObject AddSplineNode()
	{
		GameObject node = new GameObject("SplineNode" + SplineNodes.Length);
		node.AddComponent<SplineNode>();
		node.transform.SetParent(transform, false);
		return node;
	}
	public void RemoveSplineNode(SplineNode node) => Destroy(node.gameObject);

	// Finds the segment and the parameter within it for a position 0..1 along the whole spline.
	int Segment(float param, int count, out float local)
	{
		int segments = autoClose ? count : count - 1;
		float s = Mathf.Clamp01(param) * segments;
		int index = Mathf.Min((int)s, segments - 1);
		local = s - index;
		return index;
	}
	public Vector3 GetPositionOnSpline(float param)
	{
		Vector3[] points = SplineNodes.Select(n => n.transform.position).ToArray();
		if (points.Length == 0) return transform.position;
		if (points.Length == 1) return points[0];
		int index = Segment(param, points.Length, out float local);
		return interpolator.InterpolateVector(local, index, autoClose, points, KnotParameterization.Uniform);
	}
	public Quaternion GetOrientationOnSpline(float param)
	{
		const float step = 0.001f;
		Vector3 dir = GetPositionOnSpline(Mathf.Min(param + step, 1)) - GetPositionOnSpline(Mathf.Max(param - step, 0));
		return dir.sqrMagnitude < 1e-12f ? transform.rotation : Quaternion.LookRotation(dir);
	}
	public float GetCustomValueOnSpline(float param)
	{
		SplineNode[] nodes = SplineNodes;
		if (nodes.Length == 0) return 0;
		if (nodes.Length == 1) return nodes[0].customValue;
		int index = Segment(param, nodes.Length, out float local);
		float a = nodes[index].customValue, b = nodes[(index + 1) % nodes.Length].customValue;
		return a + (b - a) * local;
	}
}

public class SplineAnimator : MonoBehaviour
{
	public Spline spline;
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed = 1f;
	public float offSet;
	public float passedTime;

	void Update()
	{
		passedTime += Time.deltaTime * speed;
		float t = WrapValue(passedTime + offSet, 0, 1, wrapMode);
		transform.position = spline.GetPositionOnSpline(t);
		transform.rotation = spline.GetOrientationOnSpline(t);
	}

	protected float WrapValue(float v, float start, float end, WrapMode wMode)
	{
		switch (wMode)
		{
			case WrapMode.Loop: return Mathf.Repeat(v, end - start) + start;
			case WrapMode.PingPong: return Mathf.PingPong(v, end - start) + start;
			default: return Mathf.Clamp(v, start, end);
		}
	}
}

public class SplineMeshModifier : MonoBehaviour { }
public class SplineSineScaleModifier : SplineMeshModifier { public float offset, sinMultiplicator = 1; }
public class SplineTwistModifier : SplineMeshModifier { public float twistOffset; }

namespace SplineMesh
{
	public class Spline : MonoBehaviour { }
	public class SplineMesh : MonoBehaviour { public int segmentCount; }
}
