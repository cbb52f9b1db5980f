/*
 * Animates a clock whose hand spins at a random speed and direction. ColorClockData switches the
 * hand sprite, the inner clock's visibility and the colors between an idle look and a started
 * look. Restart and RandomSuvival reset a clock to idle with a new angle and speed. StartClock
 * fires the animator's "start" trigger, and DestroyClock only deactivates the object so it can be
 * reused.
 */
using UnityEngine;



// Cai dong ho
[System.Serializable]
public class ColorClockData
{
    public GameManagerData colorData;
    public Sprite[] spriteTarget = new Sprite[2];
    public SpriteRenderer clock;
    public SpriteRenderer kim;
    public SpriteRenderer intClock;
    public SpriteRenderer center;
    public void DeActiveLock()
    {
        kim.sprite = spriteTarget[0];
        // Background colors cycle by level. With 5 colors, level 7 uses index (7-1)%5 = 1.
        SetColors(colorData.BackGround[(colorData.currenLevel-1) % colorData.BackGround.Length],colorData.Clock);
        intClock.gameObject.SetActive(false);
    }
    public void ActiveLock()
    {
        kim.sprite = spriteTarget[1];
        intClock.gameObject.SetActive(true); 
        SetColors(colorData.Clock,colorData.ActiveClock);
    }
    public void SetColors(Color backGroundColor,Color clockColor)
    {
        clock.color = clockColor;
        kim.color = backGroundColor;
        intClock.color = backGroundColor;
        center.color = backGroundColor;
    }
}

public class ClockControl : MonoBehaviour
{
    public ColorClockData clockData;
    public float speed = 4f;
    public Vector2 randomSpeed;
    public Vector2 randomScale;
    public Vector3 scaleBegin;
    private float _speed;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update()
    {
        RotateHand();
    }

    public void Restart()
    {
        RandomAngle();
        clockData.DeActiveLock();
    }
    private void RandomAngle()
    {
        // Only z changes: a whole degree from 0 to 359, since the integer Random.Range excludes
        // its max.
        clockData.kim.transform.eulerAngles = new Vector3(clockData.kim.transform.eulerAngles.x,
                                                        clockData.kim.transform.eulerAngles.y,
                                                        Random.Range(0, 360));
        // Sign picks the direction at random. For example, speed 4 with randomSpeed (10, 20) gives
        // ±40 to ±80 degrees per second.
        _speed = speed * Mathf.Sign(Random.value -0.5f)*Random.Range(randomSpeed.x, randomSpeed.y);
    }

    private void RandomScale()
    {
        float rd = Random.Range(randomScale.x, randomScale.y);
        // One factor scales x and y alike; z stays at scaleBegin.z.
        transform.localScale = new Vector3(rd*scaleBegin.x,
                                        rd*scaleBegin.y,
                                        scaleBegin.z);
    }

    public void RandomSuvival(float deltaCenter,SpriteRenderer backGroundColor)
    {
        // The same offset goes to x and y, so the shift is diagonal, at most deltaCenter either
        // way.
        float rd = Random.Range(-deltaCenter, deltaCenter);
        transform.position = new Vector3(transform.position.x + rd,
                                        transform.position.y + rd,
                                        transform.position.z);
        RandomScale();
        RandomAngle();
        clockData.DeActiveLock();
        // Replaces DeActiveLock's palette color with the background renderer's color.
        clockData.SetColors(backGroundColor.color,clockData.colorData.Clock);
    }

    private void RotateHand()
    {
        // Turns the hand _speed*deltaTime degrees per frame, so the rate does not depend on frame
        // rate. _speed stays 0 until RandomAngle runs.
        clockData.kim.transform.Rotate(clockData.kim.transform.forward*_speed*Time.deltaTime);
    }

    public void DestroyClock()
    {
        gameObject.SetActive(false);
    }

    public void StartClock()
    {
        animator.SetTrigger("start");
        clockData.ActiveLock();
    }
}
