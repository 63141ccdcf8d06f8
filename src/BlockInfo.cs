/*
 * Per-block data holder with a group number defaulting to -1, cell coordinates, Spine animation
 * and skin names, and flags; bIsActive is set true in Awake.
 */
using UnityEngine;
using Spine.Unity;


public class BlockInfo : MonoBehaviour
{
    public int nBlockGroupNum = -1;
    public int nBlockCellX;
    public int nBlockCellY;
    public bool bIsChecked;
    public string spineAniName;
    public string spineSkinName;
    public bool bIsActive;
    public bool bIsDeploy;

    void Awake()
    {
        bIsActive = true;
    }
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
