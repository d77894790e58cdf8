/*
 * Checks that MeshMorpher writes into the object's mesh a blend of two of its target meshes,
 * picked by Animation values used as indices.
 */
using UnityEngine;
using Xunit;

public class SwakoTests
{
    [Fact]
    public void MeshMorpherBlendsFromOneTargetTowardAnother()
    {
        GameObject face = new GameObject("swak");
        face.AddComponent<MeshFilter>().mesh = new Mesh();
        MeshMorpher morpher = face.AddComponent<MeshMorpher>();
        morpher.targets = new[]
        {
            new Mesh { vertices = new[] { new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f) } },
            new Mesh { vertices = new[] { new Vector3(0f, 4f, 0f), new Vector3(2f, 2f, 0f) } }
        };

        // At 0.25, (0,0,0) to (0,4,0) gives (0,1,0) and (2,0,0) to (2,2,0) gives (2,0.5,0).
        morpher.SetMorph((int)Animation.Idle1, (int)Animation.Idle2, 0.25f);

        Assert.Equal(new[] { new Vector3(0f, 1f, 0f), new Vector3(2f, 0.5f, 0f) }, face.GetComponent<MeshFilter>().mesh.vertices);
    }
}
