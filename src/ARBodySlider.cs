/*
 * Horizontal slider that turns the selected EditorModels model around the world up axis, using the
 * slider value directly as degrees. Show slides it up into view and resets it to 0; Hide slides it
 * down and locks it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ARBodySlider : MonoBehaviour
{
    public static ARBodySlider instance;

    Slider bodySlider;
    RectTransform rect;

    private void Awake()
    {
		// The first instance becomes the shared one; later instances keep it and still wire up
		// their own slider.
		if (instance == null) {
			instance = this;
		} 

        bodySlider = GetComponent<Slider>();
        bodySlider.onValueChanged.AddListener(OnSliderUpdate);
        rect = GetComponent<RectTransform>();
    }

    private void OnSliderUpdate(float value)
    {
        // Replaces the whole rotation each time rather than adding to it, so a value of 90 always
        // means 90° from identity.
        EditorModels.instance.selectedModel.rotation = Quaternion.AngleAxis(value, Vector3.up);
    }

    public void Show()
    {
        rect.DOAnchorPosY(60, .5f);
        // If the value changes, the listener fires and the model is set back to identity rotation.
        bodySlider.value = 0f;
        bodySlider.interactable = true;
    }

    public void Hide()
    {
        rect.DOAnchorPosY(-100, .5f);
        bodySlider.interactable = false;
    }
}
