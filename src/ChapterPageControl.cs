/*
 * Keeps a row of page-indicator toggles cloned from a hidden template, and sets a title label for
 * the selected page. SetNumberOfPage has to run before SetCurrentPage, because SetCurrentPage
 * indexes the clone list directly and throws for an index it has not created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterPageControl : MonoBehaviour
{
    public MainUIMng mainUiMng;
    public Text PageTitleText;
    [SerializeField]
    private Toggle m_indicatorBase;
    private List<Toggle> m_indicators = new List<Toggle>();


    void Awake()
    {
        // The template is only a source for clones, so it is hidden and never counted in
        // m_indicators.
        m_indicatorBase.gameObject.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetNumberOfPage(int number)
    {
        if (m_indicators.Count < number)
        {
            // Grows the list from its current count. Going from 0 to 2 creates two clones under
            // the template's parent, both switched off.
            for (int i = m_indicators.Count; i < number; i++)
            {
                Toggle t = Instantiate(m_indicatorBase);
                t.gameObject.SetActive(true);
                t.transform.SetParent(m_indicatorBase.transform.parent);
                t.transform.localPosition = m_indicatorBase.transform.localPosition;
                t.isOn = false;
                m_indicators.Add(t);
            }
        }
        else if (m_indicators.Count > number)
        {
            // Removes from the end backward so that RemoveAt never shifts an index the loop has
            // yet to visit.
            for (int i = m_indicators.Count - 1; i >= number; i--)
            {
                Destroy(m_indicators[i].gameObject);
                m_indicators.RemoveAt(i);
            }
        }
    }

    public void SetCurrentPage(int index)
    {
        int nChapterClearNum = UserMng.Instance.GetChapterClearCount(GameMng.Instance.nCurChapterNum);

        m_indicators[index].isOn = true;

        SetPageByTitleText(index);
    }

    // 하단 텍스트 Basic Saleable 변경 
    public void SetPageByTitleText(int _nPage)
    {
        // Only pages 0 and 1 have a title. Any other index leaves the text as it was.
        if(_nPage == 0)
        {
            PageTitleText.text = "Basic";
        }
        else if(_nPage == 1)
        {
            PageTitleText.text = "Special";
        }
    }
}
