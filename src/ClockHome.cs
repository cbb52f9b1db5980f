using UnityEngine;

public class ClockHome : MonoBehaviour
{
    public float speed = 120f;
    // Update is called once per frame
    void Update()
    {
        // Decorative spin, frame-rate independent: 120 gives one full turn every 3 seconds.
        gameObject.transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
    }
}
