/*
 * One bar of icons, one for each mod that draws one, in the top right corner. A mod calls Draw from
 * its OnGUI each frame; the bar itself is drawn by an IconBarHost object that the first Draw
 * creates, and a click on an icon reaches its mod through the next Draw's return value. An icon not
 * drawn for two frames drops out of the bar.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnTogetherMods.Shared
{
    internal static class IconBar
    {
        public enum State { Dim, Idle, Open }

        public enum Click { None, Left, Right }

        private const float Size = 40f;
        private const float Gap = 6f;
        private const float Margin = 16f;

        private sealed class Entry
        {
            public int Order;
            public Texture2D Icon;
            public State State;
            public string Tip;
            public int Frame;
            public Click Clicked;
        }

        private static readonly Dictionary<string, Entry> Entries = new Dictionary<string, Entry>();
        private static GameObject _host;
        // An open window's icon shows pressed. Made in OnGUI, where the skin can be read.
        private static GUIStyle _openStyle;

        public static Click Draw(string id, int order, Texture2D icon, State state, string title, KeyCode key, string note)
        {
            if (_host == null)
            {
                _host = new GameObject("OnTogetherMods IconBar");
                Object.DontDestroyOnLoad(_host);
                _host.AddComponent<IconBarHost>();
            }
            if (!Entries.TryGetValue(id, out var entry)) Entries[id] = entry = new Entry();
            entry.Order = order;
            entry.Icon = icon;
            entry.State = state;
            entry.Tip = title + (key != KeyCode.None ? " (" + key + ")" : "") + (note != null ? ": " + note : "");
            entry.Frame = Time.frameCount;

            var click = entry.Clicked;
            entry.Clicked = Click.None;
            return click;
        }

        internal static void HostGUI(GameObject host)
        {
            if (host != _host || PanelStack.Hidden) return;
            var saved = PanelStack.Begin(out var screenWidth);
            try
            {
                var shown = Entries.Values.Where(e => Time.frameCount - e.Frame <= 2).OrderBy(e => e.Order).ToList();
                var x = screenWidth - Margin - shown.Count * (Size + Gap) + Gap;
                foreach (var entry in shown)
                {
                    var colour = GUI.color;
                    if (entry.State == State.Dim) GUI.color = new Color(1f, 1f, 1f, 0.5f);
                    if (_openStyle == null) _openStyle = new GUIStyle(GUI.skin.button) { normal = GUI.skin.button.onNormal };
                    var style = entry.State == State.Open ? _openStyle : GUI.skin.button;
                    if (GUI.Button(new Rect(x, Margin, Size, Size), new GUIContent(entry.Icon, entry.Tip), style))
                        entry.Clicked = Event.current.button == 1 ? Click.Right : Click.Left;
                    GUI.color = colour;
                    x += Size + Gap;
                }
            }
            finally { PanelStack.End(saved); }
        }

        /// <summary>The next Draw makes a new host.</summary>
        internal static void HostDestroyed() => _host = null;
    }

    /// <summary>The bar's icon for each choice of the Icon setting. Until there is art for them,
    /// each is a blank placeholder.</summary>
    internal static class Icon
    {
        private static readonly Dictionary<string, Texture2D> Made = new Dictionary<string, Texture2D>();

        public static Texture2D For(string setting)
        {
            var name = string.IsNullOrEmpty(setting) ? "Default" : setting;
            if (!Made.TryGetValue(name, out var icon) || icon == null)
                Made[name] = icon = new Texture2D(32, 32) { name = name };
            return icon;
        }
    }
}
