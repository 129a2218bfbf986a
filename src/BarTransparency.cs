/*
 * Keeps the alpha of the top and bottom bar images in step with a slider. Start subscribes to the
 * slider. Each change stores the value in GlobalControl.Instance.currentBarTransparency, and
 * SetUITransparency then applies that shared value to both bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarTransparency : MonoBehaviour
{
    public Slider mainSlider;
    public RawImage topBar;
    public RawImage bottomBar;

    // Use this for initialization
    public void Start()
    {
        mainSlider.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
    }

    // ValueChangeCheck is called when slider changes
    public void ValueChangeCheck()
    {
        GlobalControl.Instance.currentBarTransparency = mainSlider.value;

        SetUITransparency();

    }

    public void SetUITransparency()
    {

        // Both bars read the stored global value, not the slider itself.
        topBar.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);
        bottomBar.GetComponentInChildren<CanvasRenderer>().SetAlpha(GlobalControl.Instance.currentBarTransparency);

    }

}
