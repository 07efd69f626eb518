/*
 * Stand-in for the Name Designer mod's side of its link (see SessionNameLink): it puts its two
 * delegates in AppDomain data, and while open draws a small box beside the asking panel with a
 * few colours; a click hands the name back in that colour through write, if it fits the limit.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NameDesignerStandIn
{
    private static readonly string[] Colours = { "Gold", "#FFD24A", "Mint", "#7CF2C2", "Rose", "#FF8FB1" };

    public static bool Open;

    public static void Install()
    {
        Action open = () => Open = !Open;
        Action<Rect, Func<string>, Action<string>, int> box = Box;
        AppDomain.CurrentDomain.SetData("OnTogetherMods.NameDesigner.Link", new object[] { open, box });
    }

    private static void Box(Rect panel, Func<string> read, Action<string> write, int limit)
    {
        if (!Open) return;
        var area = new Rect(panel.x - 180f, panel.y, 170f, 40f + Colours.Length / 2 * 32f);
        GUI.Box(area, "Name Designer");
        var plain = Regex.Replace(read() ?? "", "<[^<>]*>", "");
        for (var i = 0; i < Colours.Length; i += 2)
            if (GUI.Button(new Rect(area.x + 10f, area.y + 34f + i / 2 * 32f, 150f, 28f), Colours[i]) && plain.Length <= limit)
                write("<color=" + Colours[i + 1] + ">" + plain + "</color>");
    }
}
