/*
 * Shows the chapter lock while levelUnlock is below the chapter's first level, so chapter 3 needs
 * 41.
 */
using UnityEngine;

public class ChapterControl : MonoBehaviour
{
    public int chapter = 1;
    public GameObject Lock;
    public GameManagerData gameData; 

    private void OnEnable()
    {
        Lock.SetActive((gameData.levelUnlock < (chapter - 1) * 20 + 1));
    }
}
