/*
 * Forwards Unity's per-object GUI and destroy callbacks to the shared IconBar, passing the host's
 * GameObject when drawing.
 */
using UnityEngine;

namespace OnTogetherMods.Shared
{
    // Draws the icon bar from its host object's OnGUI, and tells the bar when that object goes away.
    internal sealed class IconBarHost : MonoBehaviour
    {
        private void OnGUI() => IconBar.HostGUI(gameObject);

        private void OnDestroy() => IconBar.HostDestroyed();
    }
}
