/*
 * Describes how a session number is drawn over an image: the corner to use or none, the colour,
 * the font size and the text.
 */
using System.Drawing;

namespace Capture
{
    public enum SESSIONOVERLAYPOSITION
    {
        /// <summary>
        /// NONE is 0 and TOPLEFT is implicitly 1, so the values run from 0 to 4 in order.
        /// </summary>
        NONE,
        TOPLEFT,
        TOPRIGHT = 2,
        BOTTOMLEFT = 3,
        BOTTOMRIGHT = 4
    }

    public struct SESSIONOVERLAYSPEC
    {
        public SESSIONOVERLAYPOSITION Position;
        public Color OverlayColor;
        public int OverlayFontSize;
        public string SessionNumber;
    }

}
