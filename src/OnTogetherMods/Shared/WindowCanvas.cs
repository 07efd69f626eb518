/*
 * A mod window's background and its rich-text lines (names with their colours and tags), drawn on
 * a screen canvas with TextMesh Pro, since the immediate-mode GUI can't show those tags. Called from
 * OnGUI with rects in GUI coordinates; each pass starts with Back and reuses the same text objects,
 * and LateUpdate hides whatever the last pass didn't draw.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OnTogetherMods.Shared
{
    internal sealed class WindowCanvas
    {
        private static readonly Color Background = new Color(0.08f, 0.09f, 0.12f, 0.92f);

        private readonly string _name;
        private readonly TextAlignmentOptions _alignment;
        private readonly float _fontSize;
        private GameObject _root;
        private Image _back;
        private readonly List<TextMeshProUGUI> _lines = new List<TextMeshProUGUI>();
        private int _used;
        private int _drawnFrame = -100;

        public WindowCanvas(string name, TextAlignmentOptions alignment = TextAlignmentOptions.MidlineLeft, float fontSize = 15f)
        {
            _name = name;
            _alignment = alignment;
            _fontSize = fontSize;
        }

        public void Back(Rect rect)
        {
            Make();
            _used = 0;
            Place(_back.gameObject, rect);
            _drawnFrame = Time.frameCount;
        }

        public void Name(Rect rect, string text, Color colour)
        {
            Make();
            var shown = Line(_used++);
            shown.text = text;
            shown.color = colour;
            shown.fontSize = _fontSize * GUI.matrix.m11;
            Place(shown.gameObject, rect);
            _drawnFrame = Time.frameCount;
        }

        /// <summary>The size text takes at this canvas's font size, in GUI units.</summary>
        public Vector2 Measure(string text)
        {
            Make();
            var line = Line(0);
            var shownSize = line.fontSize;
            line.fontSize = _fontSize;
            var size = line.GetPreferredValues(text);
            line.fontSize = shownSize;
            return size;
        }

        public void LateUpdate()
        {
            if (_root == null) return;
            // Nothing drawn in the last frame's OnGUI: all of it goes.
            var drawn = Time.frameCount - _drawnFrame <= 1;
            if (!drawn) _used = 0;
            _back.gameObject.SetActive(drawn);
            for (var i = 0; i < _lines.Count; i++) _lines[i].gameObject.SetActive(i < _used);
        }

        public void Destroy()
        {
            if (_root != null) Object.Destroy(_root);
            _root = null;
            _lines.Clear();
        }

        private void Make()
        {
            if (_root != null) return;
            _back = Overlay(_name, 29000, Background, false);
            _root = _back.transform.parent.gameObject;
        }

        /// <summary>A screen canvas of its own with one plain image on it, which catches clicks
        /// when raycast is on.</summary>
        internal static Image Overlay(string name, int order, Color colour, bool raycast)
        {
            var root = new GameObject(name);
            Object.DontDestroyOnLoad(root);
            var canvas = root.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = order;
            var item = new GameObject("Image");
            item.transform.SetParent(root.transform, false);
            var image = item.AddComponent<Image>();
            image.color = colour;
            image.raycastTarget = raycast;
            return image;
        }

        private TextMeshProUGUI Line(int i)
        {
            while (_lines.Count <= i)
            {
                var line = new GameObject("Line");
                line.transform.SetParent(_root.transform, false);
                var tmp = line.AddComponent<TextMeshProUGUI>();
                tmp.alignment = _alignment;
                tmp.richText = true;
                tmp.enableWordWrapping = false;
                tmp.overflowMode = TextOverflowModes.Ellipsis;
                tmp.raycastTarget = false;
                _lines.Add(tmp);
            }
            return _lines[i];
        }

        // From GUI coordinates to the screen's pixels.
        private static void Place(GameObject item, Rect rect)
        {
            var m = GUI.matrix;
            PlaceOnScreen((RectTransform)item.transform, new Rect(rect.x * m.m00 + m.m03, rect.y * m.m11 + m.m13, rect.width * m.m00, rect.height * m.m11));
            if (!item.activeSelf) item.SetActive(true);
        }

        /// <summary>Puts an item on a rect in screen pixels from the top left.</summary>
        internal static void PlaceOnScreen(RectTransform place, Rect screen)
        {
            place.anchorMin = place.anchorMax = place.pivot = new Vector2(0f, 1f);
            place.anchoredPosition = new Vector2(screen.x, -screen.y);
            place.sizeDelta = screen.size;
        }
    }
}
