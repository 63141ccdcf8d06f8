/*
 * Alternates a pair of buttons in and out on each tap. One tap fades in the Regame and Edit
 * buttons and slides them down. The next tap fades them out and slides them back up. Both buttons
 * need a TargetTransMove component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabBtnController : MonoBehaviour
{
    public GameObject TabLayer;
    public Button RegameBtn;
    public Button EditBtn;
    public GameObject FadeButtonControllerObj;
    private Fade fadeBtnControll;
    private bool m_bIsTab;
    // Start is called before the first frame update
    void Start()
    {
        // The Fade component is looked up only once, here in Start.
        fadeBtnControll = FadeButtonControllerObj.GetComponent<Fade>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onClickTapBtn()
    {
        // TabLayer is activated on every tap, including the taps that hide the buttons.
        TabLayer.gameObject.SetActive(true);

        // The flag starts false, so the first tap takes the fade-in, move-down branch.
        m_bIsTab = !m_bIsTab;

        if(m_bIsTab)
        {
            fadeBtnControll.FadeInBtn(RegameBtn);
            fadeBtnControll.FadeInBtn(EditBtn);
            TargetTransMove scriptRegameBtn = RegameBtn.GetComponent<TargetTransMove>();
            TargetTransMove scriptEditBtn = EditBtn.GetComponent<TargetTransMove>();
            scriptRegameBtn.MoveStart(RegameBtn.gameObject, true);
            scriptEditBtn.MoveStart(EditBtn.gameObject, true);
        }
        else
        {
            fadeBtnControll.FadeOutBtn(RegameBtn);
            fadeBtnControll.FadeOutBtn(EditBtn);
            TargetTransMove scriptRegameBtn = RegameBtn.GetComponent<TargetTransMove>();
            TargetTransMove scriptEditBtn = EditBtn.GetComponent<TargetTransMove>();
            scriptRegameBtn.MoveStart(RegameBtn.gameObject, false);
            scriptEditBtn.MoveStart(EditBtn.gameObject, false);
        }

    }

}
