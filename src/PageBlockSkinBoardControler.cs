/*
 * Shows the children of BlockSetObj that UserMng reports as owned for a skin set, and hides the
 * rest. A child's position in the hierarchy is the block index passed to UserMng. Owned children
 * get a Spine skin and animation, both named with one-based two-digit numbers.
 */
using UnityEngine;

public class PageBlockSkinBoardControler : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject BlockSetObj;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void SetPageBlockSkinBoard(int _nBlockSkinSetNum)
    {
        int nBlockSkinCount = 0;
        foreach (Transform bChild in BlockSetObj.transform)
        {
            if(UserMng.Instance.GetIsRetentiveBlockSkin(_nBlockSkinSetNum,nBlockSkinCount))
            {
                bChild.gameObject.SetActive(true);
                // For set 2 and the first child, this gives "block_get_01_idle" and "face_03".
                string blockAnimationName = string.Format("block_get_{0:D2}_idle", (nBlockSkinCount+1));
                string blockSkinName = string.Format("face_{0:D2}",(_nBlockSkinSetNum+1));
                Spine.Unity.SkeletonGraphic skeletonGraphic = bChild.GetComponent<Spine.Unity.SkeletonGraphic>();
                skeletonGraphic.Skeleton.SetSkin(blockSkinName);
                // Plays on track 0 without looping.
                skeletonGraphic.AnimationState.SetAnimation (0, blockAnimationName, false);
            }
            else
            {
                bChild.gameObject.SetActive(false);
            }

            nBlockSkinCount++;
        }




    }
}
