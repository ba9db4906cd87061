/*
 * Builds a dynamic mesh of ridged ruts from a chain of ground points. Callers pass each point to
 * AddSkidMark and hand the returned slot back as lastIndex on the next call, which links the new
 * section to the one before it. Sections live in a fixed ring buffer, and each new section writes
 * one 12-vertex, 10-triangle segment into the slice of the shared arrays that its slot owns.
 * UpdateSkidmarksMesh fills those arrays and raises a flag, and LateUpdate copies them into the
 * Mesh at most once per frame. Start must run before the first AddSkidMark call, because it
 * allocates every buffer.
 */
using System;
using UnityEngine;

public class Mudmarks : MonoBehaviour
{
	/// <summary>
	/// One point of a rut: its raised position, normal, side vector, alpha byte, fluid depth and
	/// the slot of the section before it, which is -1 when the section starts a chain.
	/// </summary>
	private class MarkSection
	{
		public Vector3 Pos = Vector3.zero;

		public Vector3 Normal = Vector3.zero;

		public Vector4 Tangent = Vector4.zero;

		public Vector3 Posl = Vector3.zero;

		public Vector3 Posr = Vector3.zero;

		public byte Intensity;

		public Vector3 Right = Vector3.zero;

		public Vector3 RightNormalized = Vector3.zero;

		public int LastIndex;

		public float fluidDepth;
	}

	[SerializeField]
	private Material skidmarksMaterial;

	public int MAX_MARKS = 1024;

	public float MARK_WIDTH = 0.35f;

	public float GROUND_OFFSET = 0.02f;

	public float MIN_DISTANCE = 1f;

	/// <summary>
	/// Start sets this to MIN_DISTANCE squared, so AddSkidMark compares squared distances without a
	/// square root. Changing MIN_DISTANCE after Start has no effect.
	/// </summary>
	public float MIN_SQR_DISTANCE;

	[Space(10f)]
	public float addToTireWidth;

	public float ridgeHeightVariation;

	public float ridgeWidthVariation;

	public float outerWidthVariation;

	public float innerWidthVariation;

	public float innerHeightVariation;

	public float ridgeBaseHeight = 0.1f;

	public float outerBaseWidth = 0.7f;

	public float innerWidth = 0.1f;

	public LayerMask layerMask;

	[Space(10f)]
	public ParticleEmitter skidSmoke;

	public ParticleEmitter chunks;

	public float sizeMultiplier;

	public float energyMultiplier;

	private float[] randomNumbersSet = new float[6];

	/// <summary>
	/// Jitter table indexed by slot % 6 and profile vertex 0-5. A section gets the same offsets as
	/// the far end of one segment and the near end of the next, so neighbouring segments share
	/// their edge points.
	/// </summary>
	private float[,] randomNumbersGroup = new float[6, 6];

	/// <summary>
	/// Slot the next AddSkidMark call fills. It wraps to 0 after MAX_MARKS - 1 and overwrites the
	/// oldest section.
	/// </summary>
	private int markIndex;

	private MarkSection[] skidmarks;

	private Mesh marksMesh;

	private MeshRenderer mr;

	private MeshFilter mf;

	private Material material;

	public Color dirt;

	public Color road;

	/// <summary>
	/// Slot i owns vertices i*12 to i*12+11 and indices i*30 to i*30+29, so writing one segment
	/// never moves another.
	/// </summary>
	private Vector3[] vertices;

	private Vector3[] normals;

	private Vector4[] tangents;

	private Color32[] colors;

	private Vector2[] uvs;

	private int[] triangles;

	private bool updated;

	private bool haveSetBounds;

	private Vector3 dir;

	private Vector3 xDir;

	public void ChangeColor()
	{
	}

	protected void Start()
	{
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 6; j++)
			{
				randomNumbersGroup[i, j] = UnityEngine.Random.Range(-0.1f, 0.1f);
			}
		}
		MIN_SQR_DISTANCE = MIN_DISTANCE * MIN_DISTANCE;
		skidmarks = new MarkSection[MAX_MARKS];
		for (int k = 0; k < MAX_MARKS; k++)
		{
			skidmarks[k] = new MarkSection();
		}
		mf = GetComponent<MeshFilter>();
		mr = GetComponent<MeshRenderer>();
		if (mr == null)
		{
			mr = base.gameObject.AddComponent<MeshRenderer>();
		}
		material = mr.sharedMaterial;
		marksMesh = new Mesh();
		marksMesh.name = "skidmarks";
		marksMesh.MarkDynamic();
		if (mf == null)
		{
			mf = base.gameObject.AddComponent<MeshFilter>();
		}
		mf.sharedMesh = marksMesh;
		// With 1024 marks this comes to 12288 vertices and 30720 indices. Under Unity's 16-bit
		// index format, MAX_MARKS * 12 must stay at or below 65535.
		vertices = new Vector3[MAX_MARKS * 12];
		normals = new Vector3[MAX_MARKS * 12];
		tangents = new Vector4[MAX_MARKS * 12];
		colors = new Color32[MAX_MARKS * 12];
		uvs = new Vector2[MAX_MARKS * 12];
		triangles = new int[MAX_MARKS * 30];
		mr.castShadows = false;
		mr.receiveShadows = false;
		mr.material = skidmarksMaterial;
		mr.useLightProbes = false;
	}

	protected void LateUpdate()
	{
		if (!updated)
		{
			return;
		}
		updated = false;
		// The full arrays are assigned each time. Slots never written keep index 0 in every
		// corner, so their triangles are degenerate and draw nothing.
		marksMesh.vertices = vertices;
		marksMesh.normals = normals;
		marksMesh.tangents = tangents;
		marksMesh.triangles = triangles;
		marksMesh.colors32 = colors;
		marksMesh.uv = uvs;
		if (!haveSetBounds)
		{
			// A fixed 10000-unit box is set once in place of recomputed bounds, so the mesh is not
			// culled while the marks stay inside it.
			marksMesh.bounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(10000f, 10000f, 10000f));
			haveSetBounds = true;
		}
		mf.sharedMesh = marksMesh;
	}

	/// <summary>
	/// Returns the new slot, or -1 for negative intensity. It returns lastIndex unchanged when pos
	/// is closer than MIN_DISTANCE to that section. Pass -1 to start a chain. Intensity above 1 is
	/// clamped and then stored as a byte, so 0.5 becomes 127.
	/// </summary>
	public int AddSkidMark(Vector3 pos, float depth, Vector3 normal, float intensity, int lastIndex)
	{
		if (intensity > 1f)
		{
			intensity = 1f;
		}
		else if (intensity < 0f)
		{
			return -1;
		}
		if (lastIndex >= 0)
		{
			float sqrMagnitude = (pos - skidmarks[lastIndex].Pos).sqrMagnitude;
			if (sqrMagnitude < MIN_SQR_DISTANCE)
			{
				return lastIndex;
			}
		}
		MarkSection markSection = skidmarks[markIndex];
		markSection.Pos = pos + normal * GROUND_OFFSET;
		markSection.Normal = normal;
		markSection.Intensity = (byte)(intensity * 255f);
		markSection.LastIndex = lastIndex;
		if (lastIndex != -1)
		{
			MarkSection markSection2 = skidmarks[lastIndex];
			dir = markSection.Pos - markSection2.Pos;
			// Right is the cross product before normalizing, so its length grows with the step
			// between sections. The mesh offsets scale by that length, while Posl and Posr use the
			// unit vector.
			xDir = Vector3.Cross(dir, normal);
			Vector3 normalized = xDir.normalized;
			markSection.Right = xDir;
			markSection.RightNormalized = normalized;
			markSection.Posl = markSection.Pos + normalized * MARK_WIDTH * 0.5f;
			markSection.Posr = markSection.Pos - normalized * MARK_WIDTH * 0.5f;
			markSection.Tangent = new Vector4(xDir.x, xDir.y, xDir.z, 1f);
			markSection.fluidDepth = depth;
			// The previous section started a chain and has no direction of its own. It takes this
			// segment's side vector and tangent before the segment is built.
			if (markSection2.LastIndex == -1)
			{
				markSection2.Right = xDir;
				markSection2.RightNormalized = normalized;
				markSection2.Tangent = markSection.Tangent;
				markSection2.Posl = markSection.Pos + normalized * MARK_WIDTH * 0.5f;
				markSection2.Posr = markSection.Pos - normalized * MARK_WIDTH * 0.5f;
				markSection2.fluidDepth = depth;
			}
		}
		UpdateSkidmarksMesh();
		int result = markIndex;
		markIndex = (markIndex + 1) % MAX_MARKS;
		return result;
	}

	/// <summary>
	/// Builds the segment between the section in slot markIndex and its predecessor, and writes
	/// nothing for a chain's first section. Vertices 0-5 lie across the previous section and 6-11
	/// across the current one: outer, ridge and inner on the Posl side, then inner, ridge and outer
	/// on the Posr side.
	/// </summary>
	private void UpdateSkidmarksMesh()
	{
		MarkSection markSection = skidmarks[markIndex];
		if (markSection.LastIndex != -1)
		{
			MarkSection markSection2 = skidmarks[markSection.LastIndex];
			int num = markIndex % 6;
			int num2 = markSection.LastIndex % 6;
			// Outer points sit 0.1 below fluidDepth along the normal, ridges sit ridgeBaseHeight
			// above it, and inner points sit at it, each plus jitter. With zero variation, vertex
			// 0 lies 0.7 times Right beyond Posl.
			vertices[markIndex * 12] = markSection2.Posl + markSection2.Normal * (markSection2.fluidDepth - 0.1f) + markSection2.Right * (randomNumbersGroup[num2, 0] * outerWidthVariation + outerBaseWidth);
			vertices[markIndex * 12 + 1] = markSection2.Posl + markSection2.Normal * (randomNumbersGroup[num2, 1] * ridgeHeightVariation + ridgeBaseHeight + markSection2.fluidDepth) + markSection2.Right * (randomNumbersGroup[num2, 1] * ridgeWidthVariation + addToTireWidth);
			vertices[markIndex * 12 + 2] = markSection2.Posl + markSection2.Normal * (randomNumbersGroup[num2, 2] * innerHeightVariation + markSection2.fluidDepth) + markSection2.Right * (randomNumbersGroup[num2, 2] * innerWidthVariation - innerWidth);
			vertices[markIndex * 12 + 3] = markSection2.Posr + markSection2.Normal * (randomNumbersGroup[num2, 3] * innerHeightVariation + markSection2.fluidDepth) + markSection2.Right * (randomNumbersGroup[num2, 3] * innerWidthVariation + innerWidth);
			vertices[markIndex * 12 + 4] = markSection2.Posr + markSection2.Normal * (randomNumbersGroup[num2, 4] * ridgeHeightVariation + ridgeBaseHeight + markSection2.fluidDepth) + markSection2.Right * (randomNumbersGroup[num2, 4] * ridgeWidthVariation - addToTireWidth);
			vertices[markIndex * 12 + 5] = markSection2.Posr + markSection2.Normal * (markSection2.fluidDepth - 0.1f) + markSection2.Right * (randomNumbersGroup[num2, 5] * outerWidthVariation - outerBaseWidth);
			vertices[markIndex * 12 + 6] = markSection.Posl + markSection.Normal * (markSection.fluidDepth - 0.1f) + markSection.Right * (randomNumbersGroup[num, 0] * outerWidthVariation + outerBaseWidth);
			vertices[markIndex * 12 + 7] = markSection.Posl + markSection.Normal * (randomNumbersGroup[num, 1] * ridgeHeightVariation + ridgeBaseHeight + markSection.fluidDepth) + markSection.Right * (randomNumbersGroup[num, 1] * ridgeWidthVariation + addToTireWidth);
			vertices[markIndex * 12 + 8] = markSection.Posl + markSection.Normal * (randomNumbersGroup[num, 2] * innerHeightVariation + markSection.fluidDepth) + markSection.Right * (randomNumbersGroup[num, 2] * innerWidthVariation - innerWidth);
			vertices[markIndex * 12 + 9] = markSection.Posr + markSection.Normal * (randomNumbersGroup[num, 3] * innerHeightVariation + markSection.fluidDepth) + markSection.Right * (randomNumbersGroup[num, 3] * innerWidthVariation + innerWidth);
			vertices[markIndex * 12 + 10] = markSection.Posr + markSection.Normal * (randomNumbersGroup[num, 4] * ridgeHeightVariation + ridgeBaseHeight + markSection.fluidDepth) + markSection.Right * (randomNumbersGroup[num, 4] * ridgeWidthVariation - addToTireWidth);
			vertices[markIndex * 12 + 11] = markSection.Posr + markSection.Normal * (markSection.fluidDepth - 0.1f) + markSection.Right * (randomNumbersGroup[num, 5] * outerWidthVariation - outerBaseWidth);
			// Normals lean outward at outer points and inward at inner points, and ridge normals
			// add the surface normal. None are normalized.
			normals[markIndex * 12] = markSection2.Right;
			normals[markIndex * 12 + 1] = markSection2.Right + markSection2.Normal;
			normals[markIndex * 12 + 2] = -markSection2.Right;
			normals[markIndex * 12 + 3] = markSection2.Right;
			normals[markIndex * 12 + 4] = -markSection2.Right + markSection2.Normal;
			normals[markIndex * 12 + 5] = -markSection2.Right;
			normals[markIndex * 12 + 6] = markSection.Right;
			normals[markIndex * 12 + 7] = markSection.Right + markSection.Normal;
			normals[markIndex * 12 + 8] = -markSection.Right;
			normals[markIndex * 12 + 9] = markSection.Right;
			normals[markIndex * 12 + 10] = -markSection.Right + markSection.Normal;
			normals[markIndex * 12 + 11] = -markSection.Right;
			tangents[markIndex * 12] = markSection2.Tangent;
			tangents[markIndex * 12 + 1] = markSection2.Tangent;
			tangents[markIndex * 12 + 2] = markSection2.Tangent;
			tangents[markIndex * 12 + 3] = markSection2.Tangent;
			tangents[markIndex * 12 + 4] = markSection2.Tangent;
			tangents[markIndex * 12 + 5] = markSection2.Tangent;
			tangents[markIndex * 12 + 6] = markSection.Tangent;
			tangents[markIndex * 12 + 7] = markSection.Tangent;
			tangents[markIndex * 12 + 8] = markSection.Tangent;
			tangents[markIndex * 12 + 9] = markSection.Tangent;
			tangents[markIndex * 12 + 10] = markSection.Tangent;
			tangents[markIndex * 12 + 11] = markSection.Tangent;
			colors[markIndex * 12] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 1] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 2] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 3] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 4] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 5] = new Color32(1, 1, 1, markSection2.Intensity);
			colors[markIndex * 12 + 6] = new Color32(1, 1, 1, markSection.Intensity);
			colors[markIndex * 12 + 7] = new Color32(1, 1, 1, markSection.Intensity);
			colors[markIndex * 12 + 8] = new Color32(1, 1, 1, markSection.Intensity);
			colors[markIndex * 12 + 9] = new Color32(1, 1, 1, markSection.Intensity);
			colors[markIndex * 12 + 10] = new Color32(1, 1, 1, markSection.Intensity);
			colors[markIndex * 12 + 11] = new Color32(1, 1, 1, markSection.Intensity);
			// U steps by 0.2 across the profile. V runs from 0 at the previous section to 1 at the
			// current one, so the texture spans one segment.
			uvs[markIndex * 12] = new Vector2(0f, 0f);
			uvs[markIndex * 12 + 1] = new Vector2(0.2f, 0f);
			uvs[markIndex * 12 + 2] = new Vector2(0.4f, 0f);
			uvs[markIndex * 12 + 3] = new Vector2(0.6f, 0f);
			uvs[markIndex * 12 + 4] = new Vector2(0.8f, 0f);
			uvs[markIndex * 12 + 5] = new Vector2(1f, 0f);
			uvs[markIndex * 12 + 6] = new Vector2(0f, 1f);
			uvs[markIndex * 12 + 7] = new Vector2(0.2f, 1f);
			uvs[markIndex * 12 + 8] = new Vector2(0.4f, 1f);
			uvs[markIndex * 12 + 9] = new Vector2(0.6f, 1f);
			uvs[markIndex * 12 + 10] = new Vector2(0.8f, 1f);
			uvs[markIndex * 12 + 11] = new Vector2(1f, 1f);
			// Each profile vertex k joins k+6 in five bands. Band k becomes triangles (k, k+6,
			// k+1) and (k+6, k+7, k+1).
			triangles[markIndex * 30] = markIndex * 12;
			triangles[markIndex * 30 + 2] = markIndex * 12 + 1;
			triangles[markIndex * 30 + 1] = markIndex * 12 + 6;
			triangles[markIndex * 30 + 3] = markIndex * 12 + 6;
			triangles[markIndex * 30 + 5] = markIndex * 12 + 1;
			triangles[markIndex * 30 + 4] = markIndex * 12 + 7;
			triangles[markIndex * 30 + 6] = markIndex * 12 + 1;
			triangles[markIndex * 30 + 8] = markIndex * 12 + 2;
			triangles[markIndex * 30 + 7] = markIndex * 12 + 7;
			triangles[markIndex * 30 + 9] = markIndex * 12 + 7;
			triangles[markIndex * 30 + 11] = markIndex * 12 + 2;
			triangles[markIndex * 30 + 10] = markIndex * 12 + 8;
			triangles[markIndex * 30 + 12] = markIndex * 12 + 2;
			triangles[markIndex * 30 + 14] = markIndex * 12 + 3;
			triangles[markIndex * 30 + 13] = markIndex * 12 + 8;
			triangles[markIndex * 30 + 15] = markIndex * 12 + 8;
			triangles[markIndex * 30 + 17] = markIndex * 12 + 3;
			triangles[markIndex * 30 + 16] = markIndex * 12 + 9;
			triangles[markIndex * 30 + 18] = markIndex * 12 + 3;
			triangles[markIndex * 30 + 20] = markIndex * 12 + 4;
			triangles[markIndex * 30 + 19] = markIndex * 12 + 9;
			triangles[markIndex * 30 + 21] = markIndex * 12 + 9;
			triangles[markIndex * 30 + 23] = markIndex * 12 + 4;
			triangles[markIndex * 30 + 22] = markIndex * 12 + 10;
			triangles[markIndex * 30 + 24] = markIndex * 12 + 4;
			triangles[markIndex * 30 + 26] = markIndex * 12 + 5;
			triangles[markIndex * 30 + 25] = markIndex * 12 + 10;
			triangles[markIndex * 30 + 27] = markIndex * 12 + 10;
			triangles[markIndex * 30 + 29] = markIndex * 12 + 5;
			triangles[markIndex * 30 + 28] = markIndex * 12 + 11;
			updated = true;
		}
	}
}
