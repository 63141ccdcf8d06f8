using UnityEngine;

// 네비게이션 화살표 깜박이게 하기 페이
public class BlinkObject : MonoBehaviour
{
    public GameObject flashing_Label;
    public float interval; // How often it will flash

    /// <summary>
    /// Toggles this object, not flashing_Label; interval must be positive or InvokeRepeating will
    /// not repeat.
    /// </summary>
    void Start()
    {
        InvokeRepeating("FlashLabel", 0.0f, interval);
    }

    void FlashLabel()
    {
        // Disabling the object does not stop InvokeRepeating, so the toggle keeps running.
        if (gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
