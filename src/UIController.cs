/*
 * Sets the progress bar's fill, from 0 to 1; instance is whichever UIController woke last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController instance;
    public Image progressBar;

    void Awake()
    {
        instance = this;
    }

    public void SetProgressBar(float progress)
    {
        progressBar.fillAmount = progress;
    }
}
