/*
 * Instantiates a prefab and, when a parent is given, attaches it and resets local position,
 * rotation and scale so it sits at the parent's origin; with a null parent the copy keeps the
 * prefab's transform at the root.
 */
using UnityEngine;

public class AbUtilAddChild : MonoBehaviour
{
    /// <summary>
    /// Adds the child.
    /// </summary>
    /// <returns>The child.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="prefab">Prefab.</param>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
        }
        return go;
    }
}
