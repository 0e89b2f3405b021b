/*
 * Turns scene fog off just before this camera renders and restores the previous setting right
 * after it, so only this camera draws without fog.
 */
using UnityEngine;

public class IgnoreFog : MonoBehaviour {

    private bool revertFogState = true;

    private void OnPreRender() {
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = false;
    }

    private void OnPostRender() {
        RenderSettings.fog = revertFogState;
    }
}
