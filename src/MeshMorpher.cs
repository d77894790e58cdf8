using UnityEngine;

/// <summary>
/// Blends the mesh of its object between morph targets, one mesh per pose, in the order of the
/// Animation enum that Swako casts to int.
/// </summary>
public class MeshMorpher : MonoBehaviour
{
	// One morph target mesh per pose, each with the same vertex count
	public Mesh[] targets;

	/// <summary>
	/// Puts the vertices of target from, moved toward target to by weight (0 keeps from, 1 gives
	/// to), in the MeshFilter's mesh.
	/// </summary>
	public void SetMorph(int from, int to, float weight)
	{
		Vector3[] source = targets[from].vertices;
		Vector3[] destination = targets[to].vertices;
		Vector3[] blended = new Vector3[source.Length];

		for(int i = 0; i < blended.Length; i++)
			blended[i] = source[i] + (destination[i] - source[i]) * weight;

		GetComponent<MeshFilter>().mesh.vertices = blended;
	}
}
