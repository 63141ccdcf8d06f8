/*
 * Fades a UI Button in or out over half a second in a coroutine started from FadeInBtn or
 * FadeOutBtn, animating the alpha of its Image, and of its Text when bIsTextFade is set. Both
 * entry points first give the text a colour with alpha 0, which fadeButton then reads as its base
 * colour. A completed fade-out disables the button, image and text and asks AdMngScp to show its
 * in-house ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

    public bool bIsTextFade;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each frame, alpha = Lerp(a, b, counter / duration). For example, fading in over 0.5 s with
    /// counter at 0.25 gives alpha 0.5. Lerp clamps its t, so the frame that passes duration lands
    /// exactly on b.
    /// </summary>
    IEnumerator fadeButton(Button button, bool fadeIn, float duration)
    {
        float counter = 0f;

        //Set Values depending on if fadeIn or fadeOut
        float a, b;
        if (fadeIn)
        {
            a = 0f;
            b = 1f;
        }
        else
        {
            a = 1f;
            b = 0f;
        }

        Image buttonImage = button.GetComponent<Image>();
        Text buttonText = button.GetComponentInChildren<Text>();

        //Enable the button to work on Fade Finished - It is not interactible while fading
        if (!button.enabled)
            button.enabled = true;

        if (!buttonImage.enabled)
            buttonImage.enabled = true;

        if (!buttonText.enabled)
            buttonText.enabled = true;

        // Base colours are captured once, so only alpha changes during the fade.
        Color buttonColor = buttonImage.color;
        Color textColor = buttonText.color;
        ColorBlock colorBlock = button.colors;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(a, b, counter / duration);
           
            //Depending on the Transition of the button, do the right Fade
            if (button.transition == Selectable.Transition.None || button.transition == Selectable.Transition.ColorTint)
            {
                buttonImage.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alpha);

                if(bIsTextFade)
                    buttonText.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
            }
               
            else if (button.transition == Selectable.Transition.SpriteSwap)
            {
                // With SpriteSwap the four state tints are faded too. The block is assigned back
                // because ColorBlock is a struct copy.
                colorBlock.normalColor = new Color(colorBlock.normalColor.r, colorBlock.normalColor.g, colorBlock.normalColor.b, alpha);
                colorBlock.pressedColor = new Color(colorBlock.pressedColor.r, colorBlock.pressedColor.g, colorBlock.pressedColor.b, alpha);
                colorBlock.highlightedColor = new Color(colorBlock.highlightedColor.r, colorBlock.highlightedColor.g, colorBlock.highlightedColor.b, alpha);
                colorBlock.disabledColor = new Color(colorBlock.disabledColor.r, colorBlock.disabledColor.g, colorBlock.disabledColor.b, alpha);
                button.colors = colorBlock;

                buttonImage.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alpha);
                if (bIsTextFade)
                    buttonText.color = new Color(textColor.r, textColor.g, textColor.b, alpha);

            }
            else
            {
                // Other transitions, such as Animation, fade nothing and log this every frame, but
                // the disabling after a fade-out still runs.
                Debug.LogError("Button Transition Type not Supported");
            }

            yield return null;
        }

        // Disabling and the ad call happen only after a fade-out; a fade-in leaves everything
        // enabled.
        if (!fadeIn)
        {
            buttonImage.enabled = false;
            buttonText.enabled = false;
            button.enabled = false;
            AdMngScp.Instance.Show_InHousAd();
        }
           
    }

    public void FadeOutBtn(Button button)
    {
        // Grey text at alpha 0 becomes the base colour read by fadeButton. With bIsTextFade the
        // text fades from this grey at alpha 1; without it the text stays invisible.
        Color textColor = new Color(182f/255f, 182f/255f, 182f/255f, 0f );
        Text buttonText = button.GetComponentInChildren<Text>();
        buttonText.color = textColor;
        StartCoroutine(fadeButton(button, false, 0.5f));
    }

    public void FadeInBtn(Button button)
    {
        // Same as FadeOutBtn but with black text; the fade-in enables the button parts before
        // alpha rises from 0.
        Color textColor = new Color(0f, 0f, 0f, 0f);
        Text buttonText = button.GetComponentInChildren<Text>();
        buttonText.color = textColor;
        StartCoroutine(fadeButton(button, true, 0.5f));
    }
}
