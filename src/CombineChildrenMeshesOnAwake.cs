/*
 * Merges the meshes of child MeshFilters into one new child object per distinct shared material,
 * either on Awake or when Combine is called. For each material it gathers the filters whose
 * renderer uses that material, bakes the matching submesh in world space into a fresh mesh, and
 * deactivates the source objects so they are no longer drawn.
 */
using System.Linq;
using UnityEngine;

public class CombineChildrenMeshesOnAwake : MonoBehaviour
{
    // 一つのオブジェクトに、全てのMeshが貼り付けられていないと、ドローコールが改善されないみたい。
    private void Awake()
    {
        Combine();
    }

    public void Combine()
    {
        // Flattens the material arrays of every child renderer, then uses GroupBy with First to
        // keep each material once, so each material yields exactly one combined object.
        var materials = GetComponentsInChildren<MeshRenderer>().Select(x => x.sharedMaterials)
            .SelectMany(x => x).GroupBy(x => x).Select(x => x.First()).ToArray();
        var mfs = GetComponentsInChildren<MeshFilter>();
        foreach (Material mat in materials)
        {
            // Filters without a MeshRenderer are skipped; a renderer that uses several materials
            // appears in several groups.
            var comps = mfs.Where(x => x.GetComponent<MeshRenderer>() && x.GetComponent<MeshRenderer>().sharedMaterials.Contains(mat)).ToArray();
            Combine(comps, mat);
        }
    }

    private void Combine(MeshFilter[] mfs, Material mat)
    {
        var combine = new CombineInstance[mfs.Length];
        for (int i = 0; i < mfs.Length; i++)
        {
            combine[i].mesh = mfs[i].sharedMesh;
            combine[i].transform = mfs[i].transform.localToWorldMatrix;
            // Only the submesh drawn with this material.
            combine[i].subMeshIndex = System.Array.IndexOf(mfs[i].GetComponent<MeshRenderer>().sharedMaterials, mat);
            // The same source object may be deactivated again by a later material group, which has
            // no further effect.
            mfs[i].gameObject.SetActive(false);
        }
        GameObject combineObj = new GameObject("CombinedMeshes");
        combineObj.transform.parent = transform;
        MeshFilter mf = combineObj.AddComponent<MeshFilter>();
        mf.mesh = new Mesh();
        mf.mesh.CombineMeshes(combine);
        MeshRenderer mr = combineObj.AddComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
    }
}
