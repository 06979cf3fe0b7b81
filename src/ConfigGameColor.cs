using UnityEngine;

/// <summary>
/// Hair colours by the colour popup's index, 1 to 35. The table was made for this build: the game's
/// own colours are not in the files. Any other index, the multicolour one included, draws white.
/// </summary>
public class ConfigGameColor
{
    public static readonly ConfigGameColor Instance = new ConfigGameColor();

    private static readonly Color32[] hairColors =
    {
        new Color32(255, 201, 26, 255), new Color32(250, 224, 150, 255), new Color32(230, 190, 110, 255), new Color32(200, 150, 80, 255), new Color32(160, 100, 50, 255),
        new Color32(120, 70, 35, 255), new Color32(80, 45, 25, 255), new Color32(40, 30, 25, 255), new Color32(20, 20, 25, 255), new Color32(140, 140, 150, 255),
        new Color32(235, 235, 240, 255), new Color32(200, 80, 40, 255), new Color32(230, 110, 50, 255), new Color32(180, 40, 40, 255), new Color32(220, 30, 60, 255),
        new Color32(255, 105, 150, 255), new Color32(255, 170, 200, 255), new Color32(240, 60, 160, 255), new Color32(190, 90, 220, 255), new Color32(130, 60, 200, 255),
        new Color32(200, 170, 240, 255), new Color32(70, 80, 200, 255), new Color32(60, 150, 240, 255), new Color32(140, 210, 250, 255), new Color32(40, 190, 200, 255),
        new Color32(60, 200, 150, 255), new Color32(60, 160, 70, 255), new Color32(160, 210, 60, 255), new Color32(250, 240, 90, 255), new Color32(255, 150, 40, 255),
        new Color32(255, 120, 100, 255), new Color32(250, 200, 170, 255), new Color32(120, 30, 60, 255), new Color32(40, 50, 90, 255), new Color32(100, 60, 120, 255),
    };

    public Color GetHairColor(int index)
    {
        if (index >= 1 && index <= hairColors.Length)
        {
            return hairColors[index - 1];
        }
        return Color.white;
    }
}
