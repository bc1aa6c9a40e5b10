using UnityEngine;

/// <summary>
/// A ribbon mesh drawn along a row of points (the trails of moves, brush strokes and skill
/// links). Slot i has a centre (positions[i]) and a width change (sizes[i], added to startWidth)
/// and owns the two edge vertices 2i and 2i+1 with their colours and uvs. Subclasses fill the
/// arrays and commit them to the mesh; the material uses the shader at shaderPath.
/// </summary>
public class TrailEffect : MonoBehaviour
{
	public const int PointCount = 23;

	public float startWidth = 16f;

	protected Vector2[] positions;
	protected float[] sizes;
	protected Color[] colors;
	protected Vector2[] uv;
	protected Mesh mesh;
	protected Material material;
	private Vector3[] vertices;

	protected virtual string shaderPath { get { return string.Empty; } }

	public GameObject cacheGameObject { get { return gameObject; } }

	// Creates the mesh, its renderer and material once (again when force is set).
	protected void Initialize(bool force)
	{
		if (mesh != null && !force)
		{
			return;
		}
		positions = new Vector2[PointCount];
		sizes = new float[PointCount];
		colors = new Color[PointCount * 2];
		uv = new Vector2[PointCount * 2];
		vertices = new Vector3[PointCount * 2];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = Color.white;
		}
		int[] triangles = new int[(PointCount - 1) * 6];
		for (int i = 0; i < PointCount - 1; i++)
		{
			int v = i * 2;
			int t = i * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 1;
			triangles[t + 2] = v + 2;
			triangles[t + 3] = v + 2;
			triangles[t + 4] = v + 1;
			triangles[t + 5] = v + 3;
		}
		mesh = new Mesh();
		mesh.MarkDynamic();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		MeshFilter filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
		filter.mesh = mesh;
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
		material = new Material(Shader.Find(shaderPath));
		meshRenderer.sharedMaterial = material;
	}

	// Works out the edge vertices from the points (each edge is half the width to the side of
	// the line's direction); commit puts them into the mesh.
	protected void TransformMesh(bool commit)
	{
		for (int i = 0; i < PointCount; i++)
		{
			Vector2 direction = i + 1 < PointCount ? positions[i] - positions[i + 1] : positions[i - 1] - positions[i];
			if (direction.sqrMagnitude < 1e-6f)
			{
				direction = Vector2.right;
			}
			direction.Normalize();
			Vector2 side = new Vector2(-direction.y, direction.x) * ((startWidth + sizes[i]) * 0.5f);
			vertices[i * 2] = positions[i] + side;
			vertices[i * 2 + 1] = positions[i] - side;
		}
		if (commit)
		{
			mesh.vertices = vertices;
		}
	}

	protected void CommitMesh()
	{
		TransformMesh(true);
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.RecalculateBounds();
	}

	protected void CommitColors()
	{
		mesh.colors = colors;
	}

	protected void CommitUV()
	{
		mesh.uv = uv;
	}

	protected virtual void OnDestroy()
	{
		if (mesh != null)
		{
			Destroy(mesh);
		}
		if (material != null)
		{
			Destroy(material);
		}
	}
}
