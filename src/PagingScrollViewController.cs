/*
 * Turns a ScrollRect whose content is laid out by a GridLayoutGroup into a horizontal pager that
 * rests on one cell at a time. Update watches the view size and re-pads the grid so a single cell
 * sits centred. When a mostly horizontal drag ends, the nearest page is picked, or the next page
 * in the drag direction if the drag stayed on the last page. LateUpdate then eases the content
 * there over 0.3 seconds. The chosen index is kept in m_prevPageIndex and passed to pageControl,
 * and SetChapterByPage resets both to the first page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 스테이지 선택 페이지의 ScrollView paging controller.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class PagingScrollViewController : ViewController, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private PageControl pageControl;

	private ScrollRect cachedScrollRect;
	private bool m_isAnimating;

	private Vector2 m_destPosition;
	private Vector2 m_initialPosition;
	private AnimationCurve m_animationCurve;

	// 마지막으로 맞춘 페이지
	private int m_prevPageIndex;

	/// <summary>
	/// Holds the size the padding was last computed for; it starts as a zero rect, so the first
	/// Update with a real size runs UpdateView.
	/// </summary>
	private Rect m_currentViewRect;

	// Update is called once per frame
	void Update ()
    {
        if (CachedRectTransform.rect.width != m_currentViewRect.width || 
			CachedRectTransform.rect.height != m_currentViewRect.height)
        {
            UpdateView ();
        }
	}

	// 한 페이지가 가운데 오도록 grid padding 설정
	void UpdateView()
    {
        m_currentViewRect = CachedRectTransform.rect;
        GridLayoutGroup grid = CachedScrollRect.content.GetComponent<GridLayoutGroup> ();

        // Example: a view 800 wide and a cell 600 wide give 100 padding on each side, so a cell
        // whose left edge is at content x = 0 sits centred.
        int horizontalPadding = Mathf.RoundToInt ((m_currentViewRect.width - grid.cellSize.x) / 2);
        int verticalPadding = Mathf.RoundToInt ((m_currentViewRect.height - grid.cellSize.y) / 2);

        grid.padding = new RectOffset (horizontalPadding, horizontalPadding, verticalPadding, verticalPadding);
    }

    /// <summary>
    /// Looked up once and cached; RequireComponent keeps a ScrollRect on this object.
    /// </summary>
    public ScrollRect CachedScrollRect
    {
        get
        {
            if (cachedScrollRect == null)
            {
                cachedScrollRect = GetComponent<ScrollRect> ();
            }

            return cachedScrollRect;
        }
    }


    /// <summary>
    /// These hold the pointer movement of the drag's first frame. OnEndDrag adds the last frame's
    /// movement to tell a horizontal swipe from a vertical one.
    /// </summary>
    float deltaX = 0;
    float deltaY = 0;
    public void OnBeginDrag(PointerEventData eventData){
        // Starting a drag cancels any running snap, so LateUpdate stops moving the content under
        // the finger.
        m_isAnimating = false;
        deltaX = eventData.delta.x;
        deltaY = eventData.delta.y;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        float tempDeltaX = deltaX + eventData.delta.x;
        float tempDeltaY = deltaY + eventData.delta.y;

        // When a drag is mostly vertical, it returns before StopMovement, so the ScrollRect keeps
        // its own motion and the page does not change.
        if(Mathf.Abs(tempDeltaX) < Mathf.Abs(tempDeltaY)){
            return;
        }

        GridLayoutGroup grid = CachedScrollRect.content.GetComponent<GridLayoutGroup>();

        CachedScrollRect.StopMovement ();

        // The value is negative because later pages move the content left. With cell 600 and
        // spacing 20 it is -620 per page, so a content x of -700 gives 700/620 ≈ 1.13, which
        // rounds to page 1.
        float offsetPerPage =  -(grid.cellSize.x + grid.spacing.x);
        int currentNumber = Mathf.RoundToInt (CachedScrollRect.content.anchoredPosition.x / offsetPerPage);
        // If the drag still ends nearest the page last settled on, a final frame that moved 4
        // units or more counts as a flick. The content is nudged by that movement and the page
        // steps against it, so a delta.x of -10 gives Sign(10) = +1, which is the next page.
        if (currentNumber == m_prevPageIndex)
        {
            if (Mathf.Abs (eventData.delta.x) >= 4.0f)
            {
                CachedScrollRect.content.anchoredPosition += new Vector2(eventData.delta.x, 0.0f);
                currentNumber += (int)Mathf.Sign (-eventData.delta.x);
            }
        }
        // Keeps the page within 0 to childCount - 1 of the grid, so a flick past either end
        // settles on the first or last page.
        if (currentNumber < 0)
        {
            currentNumber = 0;
        }
        else if(currentNumber > grid.transform.childCount - 1)
        {
            currentNumber = grid.transform.childCount - 1;
        }

        m_prevPageIndex = currentNumber;

        float destXPosition = currentNumber * offsetPerPage;

        m_destPosition = new Vector2 (destXPosition, CachedScrollRect.content.anchoredPosition.y);
        m_initialPosition = CachedScrollRect.content.anchoredPosition;

        // The keys use absolute Time.time, so LateUpdate can evaluate the curve with Time.time
        // directly. The curve goes from 0 to 1 over 0.3 s, leaving the start with slope 1 and
        // arriving at the end with slope 0, so the motion slows into the page.
        Keyframe key0 = new Keyframe (Time.time, 0.0f, 0.0f, 1.0f);
        Keyframe key1 = new Keyframe (Time.time + 0.3f, 1.0f, 0.0f, 0.0f);

        m_animationCurve = new AnimationCurve (key0, key1);
        m_isAnimating = true;

        pageControl.SetCurrentPage (currentNumber);
    }

    void LateUpdate()
    {
        if (m_isAnimating)
        {
            // After the last key's time, the content is set exactly to the destination, so no
            // rounding gap from the curve remains.
            if (Time.time >= m_animationCurve.keys[m_animationCurve.length - 1].time)
            {
                CachedScrollRect.content.anchoredPosition = m_destPosition;
                m_isAnimating = false;
            }
            else
            {
                // The curve's 0-to-1 value scales the straight path from the start position to the
                // target. At 0.5, for example, the content is halfway.
                Vector2 newPosition = m_initialPosition + (m_destPosition - m_initialPosition) * m_animationCurve.Evaluate (Time.time);
                CachedScrollRect.content.anchoredPosition = newPosition;
            }
        }
    }

    // 챕터 선택 시 (Start 보다 먼저 불릴 수 있다) 페이지 수를 맞추고 첫 페이지로
    public void SetChapterByPage(int _nChapter)
    {
        // Pads the grid now, because this can run before any Update has set the padding for the
        // current view size.
        UpdateView ();
        CachedScrollRect.StopMovement ();
        m_isAnimating = false;
        m_prevPageIndex = 0;
        CachedScrollRect.content.anchoredPosition = new Vector2 (0.0f, CachedScrollRect.content.anchoredPosition.y);

        // The page count is the number of direct children of the content, one page per cell.
        pageControl.SetNumberOfPage (CachedScrollRect.content.childCount);
        pageControl.SetCurrentPage (0);
    }
}
