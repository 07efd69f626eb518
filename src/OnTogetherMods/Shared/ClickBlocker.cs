/*
 * An invisible screen object under a mod's window that catches the clicks the game's own UI would
 * otherwise take there. It follows the window's screen rect and is shown only while the window is.
 */
using UnityEngine;

namespace OnTogetherMods.Shared
{
    internal sealed class ClickBlocker
    {
        private readonly string _name;
        private GameObject _canvas;
        private RectTransform _block;

        public ClickBlocker(string name) { _name = name; }

        public void Update(bool wanted, Rect screenRect)
        {
            if (_canvas == null)
            {
                if (!wanted) return;
                Make();
            }
            if (_canvas.activeSelf != wanted) _canvas.SetActive(wanted);
            if (wanted) WindowCanvas.PlaceOnScreen(_block, screenRect);
        }

        private void Make()
        {
            var image = WindowCanvas.Overlay(_name, 30000, Color.clear, true);
            _block = (RectTransform)image.transform;
            _canvas = _block.parent.gameObject;
        }

        public void Destroy()
        {
            if (_canvas != null) Object.Destroy(_canvas);
            _canvas = null;
        }

        /// <summary>Whether the pointer is inside a rect given in screen pixels from the top left.</summary>
        public static bool MouseIn(Rect screenRect)
        {
            var mouse = Input.mousePosition;
            return screenRect.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }
    }
}
