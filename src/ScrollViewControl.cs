/*
 * Pages the level menu content horizontally in steps of 800 units. Enabling it jumps to the page
 * holding the current level. Releasing a press snaps to a page edge, one page further for a
 * leftward swipe, and the snap eases in each frame until it is within 0.1 units.
 */
using UnityEngine;

public class ScrollViewControl : MonoBehaviour
{
    public GameManagerData gameData;
    public float speedScroll = 0.2f;
    private RectTransform _rectTran;
    private Vector3 positionBegin;
    private float beginMouse;

    private Vector3 newPosition;
    private int pageWidth = 800;
    private bool move;

    // Initial
    private void Awake()
    {
        _rectTran = gameObject.GetComponent<RectTransform>();
    }

    // Active 
    private void OnEnable()
    {
        // Pages are 800 units wide and 20 levels each: level 20 stays on the first page, level 45 scrolls to -1600, the third.
        _rectTran.localPosition = new Vector3((-(gameData.currenLevel - 1) / 20) * pageWidth,
                                                _rectTran.localPosition.y,
                                                _rectTran.localPosition.z);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            beginMouse = Input.mousePosition.x;
            // A new press cancels any running snap so it does not fight the drag.
            move = false;
        }

        // Snapping only happens strictly between 0 and -3200. A release at either end computes no
        // new target.
        if (Input.GetMouseButtonUp(0) && _rectTran.localPosition.x < 0 && _rectTran.localPosition.x > -pageWidth * 4)
        {
            if (Input.mousePosition.x < beginMouse)
            {
                // Division truncates toward zero: at -900 a left swipe gives ((int)-1.125 - 1) *
                // 800 = -1600, while any other release gives -800.
                newPosition = new Vector3(( (int)(_rectTran.localPosition.x / pageWidth) -1) * pageWidth, _rectTran.localPosition.y, _rectTran.localPosition.z);
            } else
            {
                newPosition = new Vector3(((int)(_rectTran.localPosition.x / pageWidth)) * pageWidth, _rectTran.localPosition.y, _rectTran.localPosition.z);
            }
            move = true;
        }

        if (move)
        {
            MoveLerp();
        }
    }

    private void MoveLerp()
    {
        if (Mathf.Abs(newPosition.x - _rectTran.localPosition.x) > 0.1f)
        {
            // Moves a fixed fraction of the remaining gap each frame, so the motion slows near the
            // target.
            _rectTran.localPosition = Vector3.Lerp(_rectTran.localPosition, newPosition, speedScroll * Time.deltaTime);
        } else
        {
            move = false;
        }
        
    }
}
