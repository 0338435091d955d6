// Stand-in for the A* Pathfinding library: no graph, so a path runs straight from start to end and
// reaches the seeker's callback on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);
}

public class Path
{
	public List<Vector3> vectorPath = new List<Vector3>();
	public bool error;
	public void Claim(object owner) { }
	public void Release(object owner) { }
	public void Error() { error = true; }
}

public class ABPath : Path
{
	public Vector3 originalStartPoint, originalEndPoint;
}

public class Seeker : MonoBehaviour
{
	public Pathfinding.OnPathDelegate pathCallback;
	ABPath current;
	bool delivered = true;

	public ABPath StartPath(Vector3 start, Vector3 end)
	{
		if (!delivered) current.Error();
		current = new ABPath { originalStartPoint = start, originalEndPoint = end, vectorPath = new List<Vector3> { start, end } };
		delivered = false;
		return current;
	}
	public bool IsDone() { return delivered; }
	public Path GetCurrentPath() { return current; }

	void Update()
	{
		if (delivered) return;
		delivered = true;
		if (pathCallback != null) pathCallback(current);
	}
}

public class NavmeshController : MonoBehaviour { }

public static class AstarMath
{
	public static float Clamp01(float v) { return Mathf.Clamp01(v); }
	/// <summary>How far along a-b the point nearest to p lies, as a factor of the length of a-b.</summary>
	public static float NearestPointFactor(Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 d = b - a;
		float sqr = Vector3.Dot(d, d);
		return sqr == 0 ? 0 : Vector3.Dot(p - a, d) / sqr;
	}
}
