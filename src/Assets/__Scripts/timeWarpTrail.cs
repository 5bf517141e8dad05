/*
 * Builds and then reshapes a ribbon mesh along a list of world-space points passed to
 * SetSectionPoints. The first call builds the mesh with two vertices per point, bottom and top,
 * along with UVs and triangles. Later calls only move the existing vertices, so the point count
 * must not grow until DestroyObject clears the mesh and resets the built flag.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
public class timeWarpTrail : MonoBehaviour {
	private List<Vector3> points; // the points where the vertices should be at
	
	private bool meshBuilt;
	private Mesh meshObject;

	public float heightBottom 	= 0.5f;
	public float heightTop 		= 0.7f;

	public int hideCount = 4;
		
	void UpdateMesh()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] curVertices = mesh.vertices;
		
		// The points are in world space but mesh vertices are local, so each point is converted
		// through this matrix.
		Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
		for (int i = 0; i < points.Count; i++)
		{
			if (i > 1)
			{
				// make the edge look ok at corners
				
				Vector3 mainDirection = points[i] - points[i-1];
				// The top vertex is offset along the segment direction turned 90 degrees about the
				// negative x axis. For a segment running along +z this points straight up, so the
				// top lands at heightTop, the same as for the first two points.
				Quaternion rotation90 = Quaternion.AngleAxis(90, Vector3.left);
				Vector3 newDir = rotation90 * mainDirection;
				newDir.Normalize();
				
				Vector3 top = newDir * (heightTop-heightBottom);
				
				curVertices[i*2]   = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightBottom)); // bottom
				curVertices[i*2+1] = worldToLocal.MultiplyPoint(points[i] + top + Vector3.up*(heightBottom)); // top
			}
			else
			{
				curVertices[i*2]   = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightBottom)); // bottom
				curVertices[i*2+1] = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightTop)); // top
			}
		}
		 
		meshObject.vertices = curVertices;
		meshObject.RecalculateBounds();		
	}
	
		
	public void SetSectionPoints(List<Vector3> pointsVal)
	{
		points = pointsVal;
		
		if (meshBuilt)
		{
			UpdateMesh();
		}
		else
		{
			InitialiseMesh();
		}
	}
	
	void InitialiseMesh()
	{
		meshBuilt = true;
		
		meshObject = GetComponent<MeshFilter>().mesh;
		meshObject.Clear();
		
		int numVertices = points.Count;
		Vector3[] newVertices = new Vector3[numVertices*2];
		Vector2[] newUV = new Vector2[numVertices*2];

		
		Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
		
		for(int i = 0; i < points.Count; i++)
		{
			if (i>1)
			{
				// make the edge look ok at corners
				
				Vector3 mainDirection = points[i] - points[i-1];
				Quaternion rotation90 = Quaternion.AngleAxis(90, Vector3.left);
				Vector3 newDir = rotation90 * mainDirection;
				newDir.Normalize();
				
				Vector3 top = newDir * (heightTop-heightBottom);
				
				newVertices[i*2]   = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightBottom)); // bottom
				newVertices[i*2+1] = worldToLocal.MultiplyPoint(points[i] + top + Vector3.up*(heightBottom)); // top
			}
			else
			{
				newVertices[i*2]   = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightBottom)); // bottom
				newVertices[i*2+1] = worldToLocal.MultiplyPoint(points[i] + Vector3.up*(heightTop)); // top
			}
			// U is 0 everywhere, and V runs from 0 on the bottom edge to 1 on the top edge.
			newUV[i*2]   = new Vector2(0, 0);
			newUV[i*2+1] = new Vector2(0, 1);
		}
		
		// Each pair of neighbouring points forms a quad of two triangles, so 3 points give 6
		// vertices, 2 quads and 12 indices.
		int[] newTriangles = new int[(numVertices-1)*2*3]; // square, two tris
		for(var i=0; i<newTriangles.Length/6; i++)
        {
			// Quad i joins the bottom and top of point i (2i, 2i+1) with the bottom and top of
			// point i+1 (2i+2, 2i+3).
			newTriangles[i*6+0] = i*2+0;
			newTriangles[i*6+1] = i*2+1;
			newTriangles[i*6+2] = i*2+2;
			newTriangles[i*6+3] = i*2+2;
			newTriangles[i*6+4] = i*2+1;
			newTriangles[i*6+5] = i*2+3;
        }
		
		meshObject.vertices = newVertices;
		meshObject.uv = newUV;
		meshObject.triangles = newTriangles;		
	}
	
	public void DestroyObject()
	{
		meshBuilt = false;
		meshObject.Clear();
	}
}
