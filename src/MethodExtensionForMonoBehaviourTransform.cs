/*
 * Lets any component fetch a sibling component of type T, attaching one when none exists.
 */
using UnityEngine;

public static class MethodExtensionForMonoBehaviourTransform {
    public static T GetOrAddComponent<T>(this Component child) where T : Component {
        T result = child.GetComponent<T>();
        if (result == null) {
            result = child.gameObject.AddComponent<T>();
        }
        return result;
    }

}
