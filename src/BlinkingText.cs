using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 타이틀 '클릭해주세요!' 글씨 깜박이 페이

public class BlinkingText : MonoBehaviour
{
    private Text flashingText;
    // 켜질 때마다 깜박임을 다시 시작한다 (꺼지면 코루틴이 멈추므로)
    void OnEnable()
    {
        flashingText = GetComponent<Text>();
        StartCoroutine(BlinkText());
    }

    /// <summary>
    /// Loops forever at one-second cycles, half blank and half showing the prompt; it stops only
    /// when the object is disabled or destroyed.
    /// </summary>
    public IEnumerator BlinkText()
    {
        while (true)
        {
            flashingText.text = "";
            yield return new WaitForSeconds(0.5f);
            flashingText.text = "Touch the Screen";
            yield return new WaitForSeconds(0.5f);
        }
    }
}
