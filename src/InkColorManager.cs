using UnityEngine;

/// <summary>
/// Lazily created singleton for the ink colour the player chose (Black by default).
/// </summary>
public class InkColorManager
{
    private const string KEY_INK_COLOR = "ink_color";

    /// <summary>
    /// The colour of each InkColorType, by its value.
    /// </summary>
    private static readonly Color[] INK_COLORS = new Color[]
    {
        Color.black,
        Color.red,
        Color.blue,
        new Color(1f, 0.5f, 0f, 1f),
        Color.green,
        new Color(0.5f, 0f, 0.5f, 1f)
    };

    private static InkColorManager instance;

    public static InkColorManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InkColorManager();
            }

            return instance;
        }
    }

    public Color LineColor
    {
        get { return INK_COLORS[CPlayerPrefs.GetInt(KEY_INK_COLOR, (int)InkColorType.Black)]; }
    }
}
