/*
 * Merges every mesh under this object into one mesh per material name when the object starts.
 * Start gathers the MeshFilters and puts a CombineInstance for each into a bucket keyed by its
 * renderer's material name. It then destroys the originals and builds a "Combine" child that holds
 * one section object per name, each with the merged mesh and that material.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineMeshes : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MeshFilter[] meshArray = gameObject.GetComponentsInChildren<MeshFilter>();

        Dictionary<string, Material> dictMaterialName = new Dictionary<string, Material>();
        Dictionary<string, List<CombineInstance>> combineInstanceArray = new Dictionary<string, List<CombineInstance>>();

        for (int i = 0; i < meshArray.Length; i++)
        {
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshArray[i].sharedMesh;
            // This is a world-space matrix, so the combine step bakes each piece's placement into
            // the merged vertices.
            combineInstance.transform = meshArray[i].transform.localToWorldMatrix;
            MeshRenderer renderer = meshArray[i].GetComponent<MeshRenderer>();
            Material mat = renderer.sharedMaterial;
            // Grouping is by name, so two distinct materials that share a name fall into one
            // bucket and render with whichever material was met first.
            if (!dictMaterialName.ContainsKey(mat.name))
            {
                dictMaterialName.Add(mat.name,mat);
            }

            if (combineInstanceArray.ContainsKey(mat.name))
            {
                combineInstanceArray[mat.name].Add(combineInstance);
            }
            else
            {
                List<CombineInstance> listCombineInstance = new List<CombineInstance>();
                listCombineInstance.Add(combineInstance);
                combineInstanceArray[mat.name] = listCombineInstance;
            }

            // Child objects are removed whole; on this object only the renderer and filter go, so
            // the script itself survives. Destroy takes effect at the end of the frame, so
            // sharedMesh is still readable inside this loop.
            if (meshArray[i].gameObject != gameObject)
            {
                Destroy(meshArray[i].gameObject);
            }
            else
            {
                Destroy(renderer);
                Destroy(meshArray[i]);
            }

        }

        // This object is created after the scan, so the new objects are never picked up as
        // sources.
        GameObject go = new GameObject("Combine");
        go.transform.parent = transform;

        foreach (KeyValuePair<string,Material> kvp in dictMaterialName)
        {
            GameObject sectionObj = new GameObject(kvp.Key);
            sectionObj.transform.parent = go.transform;
            MeshFilter filter = sectionObj.AddComponent<MeshFilter>();

            filter.mesh = new Mesh();
            // Both flags are true: submeshes are merged into one, and each instance's transform
            // matrix is applied.
            filter.mesh.CombineMeshes(combineInstanceArray[kvp.Key].ToArray(), true, true);
            MeshRenderer render = sectionObj.AddComponent<MeshRenderer>();
            render.sharedMaterial = kvp.Value;
            render.castShadows = false;
            render.receiveShadows = true;
        }
    }
}
