/*
 * A single sliding button in the body-part menu: it moves along x between the position it had at
 * Awake and endPositionX, and reports clicks to its panel along with its bodyType. The button can
 * only be clicked while it sits at the end of a finished Show slide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ARBodyPartPanelButton : MonoBehaviour
{
    private Button button;
    private TextMeshProUGUI label;
    public string buttonLabel;
    public float endPositionX;

    private float startPosition;

    private RectTransform rect;
    public BodyTypes bodyType;
    private ARBodyPartPanel bodyPartPanel;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);

        // Captured before any tween moves the rect; every Hide slides back to this x.
        startPosition = rect.anchoredPosition.x;
    }

    /// <summary>
    /// Must be called before the first click, otherwise bodyPartPanel is null;
    /// ARBodyPartPanel.Start does this.
    /// </summary>
    public void Init(ARBodyPartPanel bodyPartPanel)
    {
        this.bodyPartPanel = bodyPartPanel;
    }

    private void OnButtonClick()
    {
        bodyPartPanel.OnButtonClick(bodyType);
    }

    public void Hide(float delay)
    {
        Hide(delay, null);
    }

    public void Show(float delay)
    {
        Show(delay, null);
    }

    public void Hide(float delay, Action callback)
    {
        // Locked at once, so a second click is ignored during the slide-out; only Show's
        // completion unlocks it again.
        button.interactable = false;
        rect.DOAnchorPosX(startPosition, .5f).SetDelay(delay).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public void Show(float delay, Action callback)
    {
        rect.DOAnchorPosX(endPositionX, .5f).SetDelay(delay).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // Unlocked only after the 0.5 s slide ends, so the button never takes a click while it
            // is still moving.
            button.interactable = true;

            if (callback != null) callback();
        });
    }
}
