using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ViewController : MonoBehaviour
{
	private RectTransform cachedRectTransform;

    /// <summary>
    /// Fetched once on first access and cached. RequireComponent keeps a RectTransform on the
    /// object.
    /// </summary>
    public RectTransform CachedRectTransform
    {
		get
        {
            if (cachedRectTransform == null)
            {
                cachedRectTransform = GetComponent<RectTransform> ();
            }

            return cachedRectTransform;
        }
    }
	// Use this for initialization
	void Start ()
    {		
	}
	
	// Update is called once per frame
	void Update ()
    {		
	}
}
