using UnityEngine;

// Game data kept in one asset: progress, colors, level times, scores and sound
public class GameManagerData : ScriptableObject
{
    public int levelUnlock = 1;
    public int currenLevel = 1;

    // One background color per level, in turn
    public Color[] BackGround =
    {
        new Color(0.16f, 0.5f, 0.73f),
        new Color(0.75f, 0.22f, 0.17f),
        new Color(0.15f, 0.68f, 0.38f),
        new Color(0.56f, 0.27f, 0.68f)
    };
    public Color Clock = new Color(1f, 1f, 1f);
    public Color ActiveClock = new Color(1f, 0.8f, 0.2f);

    // Level button colors
    public Color colorUiLock = new Color(0.5f, 0.5f, 0.5f);
    public Color colorUiUnlock = new Color(1f, 1f, 1f);
    public Color colorUiActive = new Color(1f, 0.8f, 0.2f);
    public float Alpha = 0.3f;

    // Seconds to play each level, one per file in Resources
    public float[] timeLevel = { 20f, 25f, 30f };

    public int highScore;
    public int star;
    public bool sound = true;
    public AudioClip pointClip;
    public AudioClip clockClip;
}
