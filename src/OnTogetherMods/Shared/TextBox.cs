/*
 * One box of text on a background, such as a notice in the middle of the screen, drawn from OnGUI
 * on its own canvas so that rich-text names show as the game shows them.
 */
using TMPro;
using UnityEngine;

namespace OnTogetherMods.Shared
{
    internal sealed class TextBox
    {
        private const float Padding = 14f;

        private readonly WindowCanvas _canvas;

        public TextBox(string name, TextAlignmentOptions alignment)
        {
            _canvas = new WindowCanvas(name, alignment, 17f);
        }

        /// <summary>The box's size for this text, padding included, in GUI units.</summary>
        public Vector2 Measure(string text)
        {
            var size = _canvas.Measure(text);
            return new Vector2(size.x + 2 * Padding, size.y + Padding);
        }

        public void Draw(Rect rect, string text)
        {
            _canvas.Back(rect);
            _canvas.Name(new Rect(rect.x + Padding, rect.y, rect.width - 2 * Padding, rect.height), text, Color.white);
        }

        public void LateUpdate() => _canvas.LateUpdate();

        public void Destroy() => _canvas.Destroy();
    }
}
