/*
 * Snaps a horizontal ScrollRect, whose content carries a GridLayoutGroup, to whole pages. When a
 * drag ends, it rounds the content's x position to a page, may step one page on a flick, and
 * clamps the page to the child count. LateUpdate then eases the content to that page over 0.3 s.
 * The page indicator and the left/right arrows are updated along with it. The grid padding is
 * recomputed whenever the view size changes, so a cell sits centred in the view. SetTargetPage
 * starts the same animation from code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// ScrollView paging controller.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ChapterPagingScrollViewController : ViewController, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private ChapterPageControl pageControl;

	private ScrollRect cachedScrollRect;
	/// <summary>
	/// Read by LateUpdate. OnBeginDrag clears it so that the easing does not fight the user's
	/// finger.
	/// </summary>
	private bool m_isAnimating;

	private Vector2 m_destPosition;
	private Vector2 m_initialPosition;
	/// <summary>
	/// Its keys use absolute Time.time values, so a curve is only valid for the animation it was
	/// built for.
	/// </summary>
	private AnimationCurve m_animationCurve;

	/// <summary>
	/// The page last snapped to. OnEndDrag compares against it to spot drags that did not cross
	/// half a page.
	/// </summary>
	private int m_prevPageIndex;

	/// <summary>
	/// The rect size last laid out. Update compares against it to detect a resize.
	/// </summary>
	private Rect m_currentViewRect;

    public GameObject PageArrow_Right;
    public GameObject PageArrow_Left;

	// Use this for initialization
	void Start ()
    {
        UpdateView ();
        // Exactly two pages are set up, and the arrows start with only the right one visible.
        pageControl.SetNumberOfPage(2);
        pageControl.SetCurrentPage(0);

        PageArrow_Right.SetActive(true);
        PageArrow_Left.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
    {
        if (CachedRectTransform.rect.width != m_currentViewRect.width || 
			CachedRectTransform.rect.height != m_currentViewRect.height)
        {
            UpdateView ();
        }
	}

	void UpdateView()
    {
        m_currentViewRect = CachedRectTransform.rect;
        GridLayoutGroup grid = CachedScrollRect.content.GetComponent<GridLayoutGroup> ();

        // The padding centres one cell. For a view 800 wide and a cell 600 wide, the padding is
        // 100 on each side.
        int horizontalPadding = Mathf.RoundToInt ((m_currentViewRect.width - grid.cellSize.x) / 2);
        int verticalPadding = Mathf.RoundToInt ((m_currentViewRect.height - grid.cellSize.y) / 2);

        grid.padding = new RectOffset (horizontalPadding, horizontalPadding, verticalPadding, verticalPadding);
    }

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


    float deltaX = 0;
    float deltaY = 0;
    /// <summary>
    /// Stores only the first frame's delta. OnEndDrag adds the last frame's delta to it to judge
    /// the drag direction.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData){
        m_isAnimating = false;
        deltaX = eventData.delta.x;
        deltaY = eventData.delta.y;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        float tempDeltaX = deltaX + eventData.delta.x;
        float tempDeltaY = deltaY + eventData.delta.y;

        // A mostly vertical drag returns before StopMovement, so the ScrollRect keeps its own
        // inertia and no snap happens.
        if(Mathf.Abs(tempDeltaX) < Mathf.Abs(tempDeltaY)){
            return;
        }

        GridLayoutGroup grid = CachedScrollRect.content.GetComponent<GridLayoutGroup>();

        CachedScrollRect.StopMovement ();

        // The offset is negative because later pages are reached by moving the content left. With
        // cell 600 and spacing 40 it is -640, so an x of -700 rounds to page 1.
        float offsetPerPage =  -(grid.cellSize.x + grid.spacing.x);
        int currentNumber = Mathf.RoundToInt (CachedScrollRect.content.anchoredPosition.x / offsetPerPage);
        // If rounding lands back on the previous page, a last-frame delta of 4 or more counts as a
        // flick. A leftward (negative) delta moves to the next page.
        if (currentNumber == m_prevPageIndex)
        {
            if (Mathf.Abs (eventData.delta.x) >= 4.0f)
            {
                CachedScrollRect.content.anchoredPosition += new Vector2(eventData.delta.x, 0.0f);
                currentNumber += (int)Mathf.Sign (-eventData.delta.x);
            }
        }
        // Clamps the page to the range from 0 up to the last child index.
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

        // Value 0 with slope 1 at the start and value 1 with slope 0 at +0.3 s. The result is
        // eased toward a stop.
        Keyframe key0 = new Keyframe (Time.time, 0.0f, 0.0f, 1.0f);
        Keyframe key1 = new Keyframe (Time.time + 0.3f, 1.0f, 0.0f, 0.0f);

        m_animationCurve = new AnimationCurve (key0, key1);
        m_isAnimating = true;

        pageControl.SetCurrentPage (currentNumber);

        // Arrow state is only defined for pages 0 and 1. Other pages leave the arrows as they
        // were.
        if(currentNumber == 0)
        {
            PageArrow_Right.SetActive(true);
            PageArrow_Left.SetActive(false);
        }
        else if(currentNumber == 1)
        {
            PageArrow_Right.SetActive(false);
            PageArrow_Left.SetActive(true);
        }
    }

    void LateUpdate()
    {
        if (m_isAnimating)
        {
            // Once the last key's time has passed, the content is placed exactly on the
            // destination. Until then it is interpolated by the curve value.
            if (Time.time >= m_animationCurve.keys[m_animationCurve.length - 1].time)
            {
                CachedScrollRect.content.anchoredPosition = m_destPosition;
                m_isAnimating = false;
            }
            else
            {
                Vector2 newPosition = m_initialPosition + (m_destPosition - m_initialPosition) * m_animationCurve.Evaluate (Time.time);
                CachedScrollRect.content.anchoredPosition = newPosition;
            }
        }
    }

     // 해당 페이지로 Indent 된 RectTramsform 주입
    public void SetTargetPage(int _nPage)
    {
        // _nPage is not clamped here. SetCurrentPage indexes the indicators with it, so it has to
        // be below the indicator count.
        CachedScrollRect.StopMovement ();

        GridLayoutGroup grid = CachedScrollRect.content.GetComponent<GridLayoutGroup>();

        float offsetPerPage =  -(grid.cellSize.x + grid.spacing.x);
        Vector2 fDestPerAnchor = new Vector2(offsetPerPage * _nPage ,CachedScrollRect.content.anchoredPosition.y);
        m_prevPageIndex = _nPage;
        float destXPosition = _nPage * offsetPerPage;
        m_destPosition = new Vector2 (destXPosition, CachedScrollRect.content.anchoredPosition.y);
        m_initialPosition = CachedScrollRect.content.anchoredPosition;

        Keyframe key0 = new Keyframe (Time.time, 0.0f, 0.0f, 1.0f);
        Keyframe key1 = new Keyframe (Time.time + 0.3f, 1.0f, 0.0f, 0.0f);

        m_animationCurve = new AnimationCurve (key0, key1);
        m_isAnimating = true;

        pageControl.SetCurrentPage (_nPage);

        if(_nPage == 0)
        {
            PageArrow_Right.SetActive(true);
            PageArrow_Left.SetActive(false);
        }
        else if (_nPage == 1)
        {
            PageArrow_Right.SetActive(false);
            PageArrow_Left.SetActive(true);
        }
    }
}
