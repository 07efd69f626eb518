/*
 * An invisible screen object under a mod's window that catches the clicks the game's own UI would
 * otherwise take there. It follows the window's screen rect and is shown only while the window is.
 */
using UnityEngine;
using UnityEngine.UI;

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
            if (!wanted) return;
            _block.anchoredPosition = new Vector2(screenRect.x, -screenRect.y);
            _block.sizeDelta = screenRect.size;
        }

        private void Make()
        {
            _canvas = new GameObject(_name);
            Object.DontDestroyOnLoad(_canvas);
            var canvas = _canvas.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = 30000;
            var block = new GameObject("Block");
            block.transform.SetParent(_canvas.transform, false);
            var image = block.AddComponent<Image>();
            image.color = Color.clear;
            image.raycastTarget = true;
            _block = (RectTransform)block.transform;
            _block.anchorMin = _block.anchorMax = _block.pivot = new Vector2(0f, 1f);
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
