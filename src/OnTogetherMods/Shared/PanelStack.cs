/*
 * The mods' panels stack down the right side of the screen under the icon bar, in the order each
 * asks for. They are laid out on a screen 1080 units high, whatever its real size: Begin scales the
 * GUI to that and End puts it back. A panel not placed for two frames gives its room up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnTogetherMods.Shared
{
    internal static class PanelStack
    {
        private const float Height = 1080f;
        private const float Top = 72f;
        private const float Margin = 16f;
        private const float Gap = 8f;

        private sealed class Panel
        {
            public int Order;
            public Vector2 Size;
            public int Frame;
        }

        private static readonly Dictionary<string, Panel> Panels = new Dictionary<string, Panel>();

        /// <summary>True while the game's HUD is hidden, when no panel shows.</summary>
        public static bool Hidden => Hud.Hidden;

        public static Rect Place(string id, int order, Vector2 size)
        {
            if (!Panels.TryGetValue(id, out var panel)) Panels[id] = panel = new Panel();
            panel.Order = order;
            panel.Size = size;
            panel.Frame = Time.frameCount;

            var width = Screen.width * Height / Screen.height;
            var y = Top;
            foreach (var other in Panels.Values.Where(p => p != panel && Time.frameCount - p.Frame <= 2 && p.Order < order))
                y += other.Size.y + Gap;
            return new Rect(width - Margin - size.x, y, size.x, size.y);
        }

        public static Matrix4x4 Begin(out float screenWidth)
        {
            var saved = GUI.matrix;
            var scale = Screen.height / Height;
            GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1f));
            screenWidth = Screen.width / scale;
            return saved;
        }

        public static void End(Matrix4x4 saved) => GUI.matrix = saved;
    }
}
