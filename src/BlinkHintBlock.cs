/*
 * Fades every grandchild's Spine skeleton in and out, setting a white tint whose alpha swings
 * between about 0.1 and 0.9 each frame.
 */
using UnityEngine;
using Spine.Unity;

public class BlinkHintBlock : MonoBehaviour
{
  
    private bool bBlink;
    /// <summary>
    /// Both fields start at false and 0, so the first frame flips bBlink to true and the fade
    /// begins upward.
    /// </summary>
    private float fBlinkA;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (fBlinkA >= 0.9f && bBlink == true)
        {
            bBlink = false;
        }

        if (fBlinkA <= 0.1 && bBlink == false)
        {
            bBlink = true;
        }

        if (bBlink == true)
        {
            // The step is per frame rather than per second, so one sweep from 0.1 to 0.9 takes
            // about 23 frames at any frame rate.
            fBlinkA += 0.035f;
        }
        else
        {
            fBlinkA -= 0.035f;
        }

        foreach (Transform objGroup in gameObject.transform)
        {
            foreach (Transform objBlock in objGroup.transform)
            {
                // Each child of each direct child is expected to carry a SkeletonAnimation.
                SkeletonAnimation skeAniTarget = objBlock.GetComponent<SkeletonAnimation>();

                Color fadeColor = new Color(1f, 1f, 1f, fBlinkA);

                skeAniTarget.skeleton.SetColor(fadeColor);
            }
        }
        

        
    }
}
