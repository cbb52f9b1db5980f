/*
 * Groups references to menu buttons, panels, the time, score and star texts, sound sprites and
 * game-over texts so they can be assigned in the Inspector.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using LitJson; // Con Json
// All all element in ui
[System.Serializable]
public class UiDataBase
{
    public Button LevelMenu;


    public GameObject Gameover;
    public GameObject TitGameHome;

    public Text TimeGame;
    public Text Score;
    public Text Star;
    public Image SoundButton;
    public Sprite Sound;
    public Sprite UnSound;
    public Button imaRestart1;
    public Button imaRestart2;

    public Button imaNext;
    public Text ScoreOver;

    public Text StarOver;
    public Text BestOver;
}
