/*
 * Moves the shot between clocks. SetPoint starts it at the current clock, takes the hand's
 * direction and hides that clock, and Update then moves it in a straight line. Touching a clock
 * makes it current for both Pont and LevelControl, scores a point, lowers the remaining count and
 * hides the shot. Leaving the view ends the game.
 */
using UnityEngine;

public class Pont : MonoBehaviour
{
    public float speed = 5f;
    [HideInInspector]
    public ClockControl currenClock;

    
    private Vector3 _axis;

    private Transform _transform;

    public LevelControl control;
    private Vector3 beforeClock;
    public SoundManager soungMana;


    // Animator score
    public Animator longScore;
    public Animator quickScore;

    private void Awake()
    {
        _transform = transform;
    }

    private void OnEnable()
    {
        soungMana.PlayAudio(soungMana.gameData.pointClip);
    }

    // Update is called once per frame
    void Update()
    {
        PointMove();
        CheckPoint();
    }

    public void SetPoint ()
    {
        _transform.position = currenClock.transform.position;
        // The direction is fixed here, so later hand rotation does not change the flight.
        _axis  = currenClock.clockData.kim.transform.up;
        beforeClock = currenClock.gameObject.transform.position;
        currenClock.DestroyClock();

    }

    // Move Point
    private void PointMove ()
    {
        _transform.Translate(_axis * speed * Time.deltaTime);
    }

    // check touch
    private void OnTriggerEnter2D(Collider2D coll)
    {
        soungMana.PlayAudio(soungMana.gameData.clockClip);
        currenClock = coll.gameObject.GetComponent<ClockControl>();
        control.currenClock = currenClock;
        currenClock.StartClock();

        control.AddScore(1);

        // Decremented before the win check, which treats one remaining clock as cleared.
        control.CountClock--;
        control.CheckWinGame();
        _transform.gameObject.SetActive(false);
    }

    // Check Point game over , not touch clock
    private void CheckPoint ()
    {
        // Half-width is orthographic size times aspect, e.g. 5 * 1920/1080 ≈ 8.9. Both bounds are
        // measured from the world origin.
        if ((Mathf.Abs(_transform.position.x) > Camera.main.orthographicSize * Screen.width / Screen.height) 
            || Mathf.Abs(_transform.position.y) > Camera.main.orthographicSize)
        {
            control.LoadGameOver();
            gameObject.SetActive(false);
        }
    }
}
