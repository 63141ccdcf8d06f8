/*
 * Moves a target vertically at m_Speed units per second. It stops once the target's world y
 * reaches or passes an end point m_EndPositionLangthX away from where MoveStart found it.
 */
using UnityEngine;

public class TargetTransMove : MonoBehaviour
{
    // Start is called before the first frame update
    private GameObject m_TargetObj;
    public float m_Speed = 5.0f;
    public float m_EndPositionLangthX;
    private float m_EndPositionY;
    private bool m_bIsMoveDown;
    private bool m_bIsMoved;
    void Start()
    {
        
    }
    

    // Update is called once per frame
    void Update()
    {
        // Stays idle until MoveStart supplies a target, and again after ScrollEnd.
        if(!m_bIsMoved || !m_TargetObj)
            return;

        if (m_bIsMoveDown)
        {
            // Translate with no Space argument moves in the target's local axes, while the stop
            // test reads its world y.
            m_TargetObj.transform.Translate (0, -1.0f * Time.deltaTime * m_Speed, 0);
            // Stops once the target is at or past the end, so a frame's overshoot is kept.
            if(m_TargetObj.transform.position.y <= m_EndPositionY)
            {
                ScrollEnd();
            }

        }
        else
        {
            m_TargetObj.transform.Translate (0, 1.0f * Time.deltaTime * m_Speed, 0);
            if(m_TargetObj.transform.position.y >= m_EndPositionY)
            {
                ScrollEnd();
            }
        }

    }

    private void ScrollEnd(){
        m_bIsMoved = false;
    }

    public void MoveStart(GameObject _objTarget, bool _bIsMoveDown)
    {
        m_bIsMoveDown = _bIsMoveDown;
        m_TargetObj = _objTarget;

        if (m_bIsMoveDown)
        {
            // Starting at y 3 with a length of 2 gives an end of 1 when moving down. Calling this
            // again mid-move restarts from the current position.
            m_EndPositionY = m_TargetObj.transform.position.y - m_EndPositionLangthX;
        }
        else
        {
            m_EndPositionY = m_TargetObj.transform.position.y + m_EndPositionLangthX;
        }

        m_bIsMoved = true;
    }
}
