// A plain stand-in for TextMesh Pro's UI text, so the mod can be built and run without the game.
// It holds only what the mod calls, written from those calls; the driver records each shown text
// at the end of a frame, placed by its RectTransform.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center, Left, Right, TopLeft, Top, TopRight, MidlineLeft, Midline, MidlineRight, BottomLeft, Bottom, BottomRight
    }

    public enum TextOverflowModes { Overflow, Ellipsis, Truncate }

    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;

        public Vector2 GetPreferredValues(string text) => GUIStyle.TextSize(text, fontSize, richText);

        /// <summary>The size the text wants within the given room; wrapped lines when wrapping is on.</summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            var size = GetPreferredValues(text);
            if (!enableWordWrapping || width <= 0f || size.x <= width) return size;
            return new Vector2(width, (float)System.Math.Ceiling(size.x / width) * size.y);
        }

        // Placed as the mod's canvas places it: anchored top-left, in screen pixels.
        internal override void Record(List<Drawn> into)
        {
            if (string.IsNullOrEmpty(text)) return;
            var rt = rectTransform;
            into.Add(new Drawn
            {
                Kind = "Text", Text = text, Tooltip = "", ImageName = "", Enabled = true,
                ScreenRect = new Rect(rt.anchoredPosition.x, -rt.anchoredPosition.y, rt.sizeDelta.x, rt.sizeDelta.y)
            });
        }
    }
}
