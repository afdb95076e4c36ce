/*
 * Hides and shows mesh renderers as colliders tagged Navigation enter and leave this object's
 * trigger. Start moves each tagged collider up one level and deactivates its former parent, so the
 * collider stays active while that branch is hidden. The trigger callbacks then toggle the first
 * mesh renderer found under the collider's new parent.
 */
using UnityEngine;

public class SphereCulling : OmniverseEntity {
    // Use this for initialization
    private void Start() {
        var l_gameObjects = GameObject.FindGameObjectsWithTag("Navigation");

        foreach (var t_object in l_gameObjects) {
            if (t_object.collider == null) continue;

            var l_renderer = t_object.transform.parent;
            if (l_renderer == null) continue;
            if (l_renderer.parent == null) continue;

            // The collider is moved out first so that deactivating its old parent does not also
            // disable it.
            t_object.transform.parent = l_renderer.parent;
            l_renderer.gameObject.SetActive(false);
        }
    }

    // Triger
    private void OnTriggerEnter(Collider p_collider) {
        SetVisibility(p_collider, true);
    }

    private void OnTriggerExit(Collider p_collider) {
        SetVisibility(p_collider, false);
    }

    private void SetVisibility(Collider p_collider, bool p_visible) {
        // Collider
        if (p_collider.tag == "Navigation") {
            DebugLog(collider.name);

            var t_parent = p_collider.transform.parent;
            if (t_parent == null) return;

            // Passing true includes inactive children, which is required because Start deactivated
            // these renderers.
            var t_renderers = t_parent.GetComponentsInChildren<MeshRenderer>(true);
            if (t_renderers.Length == 0) return;
            // Only the first renderer found is toggled; any others stay as they are.
            var t_renderer = t_renderers[0];

            t_renderer.gameObject.SetActive(p_visible);
        }
    }
}
