/*
 * Configures one level button in the level menu. Awake derives its level number from the chapter
 * and the button's position among its siblings. OnEnable styles it as unlocked, next to play or
 * locked by comparing with levelUnlock. ButtonLevel stores the level as current and asks UiControl
 * to load gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
// data level Ui
public class LevelUiData
{
    public GameManagerData data;
    public Image levelIma;
    public Image StarBackGround;
    public Image starIma;
    public Text textLevel;
    public Button button;

    public void LockLevel ()
    {
        // Disabling the Button component blocks clicks while the image stays visible.
        button.enabled = false;
        levelIma.color = data.colorUiLock;
    }
    public void UnLockLevel()
    {
        button.enabled = true;
        levelIma.color = data.colorUiUnlock;
    }
    
    public void ActiveLevel()
    {
        button.enabled = true;
        levelIma.color = data.colorUiActive;
    }
}

// level ui Script
public class LevelUi : MonoBehaviour
{
    [HideInInspector]
    public int level;
    public LevelUiData uiData;
    public UiControl uiControl;
    public int chapter;


    private void Awake()
    {
        // Ten levels per chapter, numbered by sibling order: chapter 2, index 3 gives 14.
        level = (chapter - 1) * 10 + transform.GetSiblingIndex() + 1;

        // Update text level
        uiData.textLevel.text = level.ToString();
    }

    private void OnEnable()
    {
        // Update blur level ui
        uiData.textLevel.color = uiControl.backGround.color;

        // Levels below levelUnlock show their star background, the equal level is the active one,
        // and higher levels are locked and faded to gameData.Alpha.
        if (level < uiData.data.levelUnlock)
        {
            // level is unlock
            uiData.UnLockLevel();
            uiData.StarBackGround.gameObject.SetActive(true);
            uiData.starIma.color = uiControl.gameData.Clock;
            uiData.StarBackGround.color = uiControl.backGround.color;
        } else if (level == uiData.data.levelUnlock)
        {
            // level will be unlock
            uiData.ActiveLevel();
            uiData.StarBackGround.gameObject.SetActive(false);
        } else {
            // not level unlock
            uiData.LockLevel();
            uiData.StarBackGround.gameObject.SetActive(false);
            uiData.textLevel.color = new Vector4(uiData.textLevel.color.r,
                                                uiData.textLevel.color.g,
                                                uiData.textLevel.color.b,
                                                uiControl.gameData.Alpha);
        }
    }

    public void ButtonLevel()
    {
        // currenLevel is the value LevelControl.LoadScene reads to choose the layout and time.
        uiData.data.currenLevel = level;
        uiControl.LoadGamePlay();
    }
}
