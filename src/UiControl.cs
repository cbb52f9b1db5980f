/*
 * Switches the canvas between the home, level menu, play and result panels and fills the result
 * texts from LevelControl and GameManagerData. Each way into play sets the level object active
 * before calling LoadScene, RestartScene or SuvivalGame. That way the level's Awake and OnEnable
 * have already run, and its coroutines can start, since StartCoroutine does nothing on an inactive
 * object.
 */
using System;
using UnityEngine;

// Screens of the game: home, level menu, play and result
public class UiControl : MonoBehaviour
{
    public SpriteRenderer backGround;
    public UiDataBase uiData;
    public GameManagerData gameData;
    public LevelControl levelControl;
    public GameObject levelMenu;

    public void LoadGamePlay()
    {
        uiData.TitGameHome.SetActive(false);
        levelMenu.SetActive(false);
        uiData.Gameover.SetActive(false);
        // Background colors repeat across levels: with four colors, level 5 takes index (5 − 1) %
        // 4 = 0, the first color again.
        backGround.color = gameData.BackGround[(gameData.currenLevel - 1) % gameData.BackGround.Length];
        levelControl.gameObject.SetActive(true);
        levelControl.LoadScene();
        uiData.Star.text = gameData.star.ToString();
    }

    public void WinGame()
    {
        levelControl.gameObject.SetActive(false);
        // Unlocks a level only when the finished level is the furthest reached. With levelUnlock
        // 3, finishing level 3 makes it 4, while replaying level 2 leaves it at 3.
        if (gameData.levelUnlock <= gameData.currenLevel)
        {
            gameData.levelUnlock = gameData.currenLevel + 1;
        }
        uiData.Gameover.SetActive(true);
        uiData.ScoreOver.text = levelControl.score.ToString();
        uiData.StarOver.text = levelControl.star.ToString();
        uiData.BestOver.text = gameData.highScore.ToString();
        // Next is shown only while another level time exists. With three times, level 2 shows it
        // and level 3 does not, which keeps ButtonNext from going past the last level.
        uiData.imaNext.gameObject.SetActive(gameData.currenLevel < gameData.timeLevel.Length);
    }

    public void GameOver()
    {
        uiData.Gameover.SetActive(true);
        uiData.ScoreOver.text = levelControl.score.ToString();
        uiData.StarOver.text = "0";
        // LevelControl keeps a survival high score only after this call
        uiData.BestOver.text = (levelControl.suvival ? Math.Max(gameData.highScore, levelControl.score) : gameData.highScore).ToString();
        uiData.imaNext.gameObject.SetActive(false);
    }

    public void ButtonLevelMenu()
    {
        uiData.TitGameHome.SetActive(false);
        uiData.Gameover.SetActive(false);
        levelMenu.SetActive(true);
    }

    public void ButtonRestart()
    {
        uiData.Gameover.SetActive(false);
        levelControl.gameObject.SetActive(true);
        // LevelControl's suvival flag picks the mode, so Restart after a survival run starts
        // survival again instead of a level.
        if (levelControl.suvival)
        {
            levelControl.SuvivalGame();
        }
        else
        {
            levelControl.RestartScene();
        }
    }

    public void ButtonNext()
    {
        gameData.currenLevel++;
        LoadGamePlay();
    }

    public void ButtonSuvival()
    {
        uiData.TitGameHome.SetActive(false);
        levelControl.gameObject.SetActive(true);
        levelControl.SuvivalGame();
    }

    public void ButtonSound()
    {
        gameData.sound = !gameData.sound;
        uiData.SoundButton.sprite = gameData.sound ? uiData.Sound : uiData.UnSound;
    }
}
