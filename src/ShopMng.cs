/*
 * Runs the shop screen: it fills each shop item's price label for the device language, shows the
 * user's hint count and forwards purchase buttons to PluginMgr. InitShopLayer runs both label
 * refreshes, and hint purchases register RefHintText with PluginMgr as the in-app delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMng : MonoBehaviour
{
    public PluginMgr pluginMgr;

    public Text HintCntText;

    public GameObject ShopContent;
    
    private static ShopMng _instance = null;
    /// <summary>
    /// Finds the scene's ShopMng on first access and caches it; logs an error and returns null if
    /// there is none.
    /// </summary>
    public static ShopMng Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof (ShopMng)) as ShopMng;
                if (_instance == null)
                {
                    Debug.LogError("not UserMng Create");
                }
                
            }
            return _instance;
        }
    }
    void Start()
    {

    }

    void Update()
    {
    }

    public void InitShopLayer()
    {
        LanguageByShopPrice();
        RefHintText();
    }
    /// <summary>
    /// Prices follow child order under ShopContent: Korean systems get won prices and every other
    /// language gets dollar prices, while children after the fourth keep their text. Each child
    /// needs a PriceText child with a Text.
    /// </summary>
    public void LanguageByShopPrice()
    {
        int nChildCnt = 0;

        foreach(Transform BlockSkinchild in ShopContent.transform)
        {
            Text priceText = BlockSkinchild.transform.Find("PriceText").GetComponent<Text>();

            switch(Application.systemLanguage)
            {
                    // 한국어
                case SystemLanguage.Korean:
                    if(nChildCnt == 0)
                        priceText.text = "KRW 2,200";
                    
                    else if(nChildCnt == 1)
                        priceText.text = "KRW 1,100";
                    
                    else if(nChildCnt == 2)
                        priceText.text = "KRW 5,500";
                    
                    else if(nChildCnt == 3)
                        priceText.text = "KRW 11,000";     
                        
                        
                break;
                    
                    
                    // 기타(영어)
                default:
                    if(nChildCnt == 0)
                        priceText.text = "$ 1.99";
                    
                    else if(nChildCnt == 1)
                        priceText.text = "$ 0.99";
                    
                    else if(nChildCnt == 2)
                        priceText.text = "$ 4.49";
                    
                    else if(nChildCnt == 3)
                        priceText.text = "$ 8.99";
                    
                break;
            }
            
            nChildCnt+=1;
        }

    }

    public void RefHintText()
    {
        UserMng.Instance.GetUserHintCnt();
        HintCntText.text = UserMng.Instance.GetUserHintCnt().ToString();
    }

    /// <summary>
    /// Item 0 returns without buying when m_bIsDeleteAds is 1; items 1 to 3 start the purchase and
    /// then register RefHintText; any other number does nothing.
    /// </summary>
    public void onClick_Inapp(int inappNum)
    {
            switch (inappNum)
            {
                case 0:
                    if(UserMng.Instance.m_bIsDeleteAds == 1)
                        return;
                    
                    pluginMgr.onClickInApp01();
                break;
                case 1:
                    pluginMgr.onClickInApp02();
                    PluginMgr.DelegateInapp callhint01 = RefHintText;
                    PluginMgr.Instance.SetDelegateInapp(callhint01);
                break;
                case 2:
                    pluginMgr.onClickInApp03();
                    PluginMgr.DelegateInapp callhint02 = RefHintText;
                    PluginMgr.Instance.SetDelegateInapp(callhint02);
                break;
                case 3:
                    pluginMgr.onClickInApp04();
                    PluginMgr.DelegateInapp callhint03 = RefHintText;
                    PluginMgr.Instance.SetDelegateInapp(callhint03);
                break;
            }
    }


}
