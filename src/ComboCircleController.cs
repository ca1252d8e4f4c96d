/*
 * Sets a radial Image's fill from combo progress and fades it in or out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboCircleController : MonoBehaviour
{
    Image circle;
    void Start()
    {
        circle = GetComponent<Image>();
    }

    public void SetCombo(float progress)
    {
        // The check covers calls made before Start has found the Image.
        if (circle)
        {
            circle.fillAmount = progress;
        }
    }

    public void Show()
    {
        LeanTween.cancel(circle.gameObject);
        LeanTween.alpha(circle.rectTransform, 1, .25f);
    }
    public void Hide()
    {
        LeanTween.cancel(circle.gameObject);
        LeanTween.alpha(circle.rectTransform, 0, .25f);
    }
}
