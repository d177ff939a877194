/*
 * A single sliding button in the start menu: it moves along x between its Awake position and
 * endPositionX, and reports clicks to ARStartPanel with its bodyType. Unlike the body-part button,
 * every Show also tells EditorModels to disable its models. The button can only be clicked once a
 * Show slide has finished.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ARStartPanelButton : MonoBehaviour
{
    private Button button;
    private TextMeshProUGUI label;
    public string buttonLabel;
    public float endPositionX;

    private float startPosition;

    private RectTransform rect;
    public BodyTypes bodyType;
    private ARStartPanel startPanel;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);

        // Captured before any tween moves the rect; Hide always returns here.
        startPosition = rect.anchoredPosition.x;
    }

    public void Init(ARStartPanel startPanel)
    {
        this.startPanel = startPanel;
    }

    private void OnButtonClick()
    {
        startPanel.OnButtonClick(bodyType);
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
        // Locked immediately so nothing can be clicked during the slide-out.
        button.interactable = false;
        rect.DOAnchorPosX(startPosition, .5f).SetDelay(delay).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public void Show(float delay, Action callback)
    {
        // Runs immediately, before the delay, and once per button, so one ShowButtons call
        // triggers it five times.
        EditorModels.instance.DisableModels();

        rect.DOAnchorPosX(endPositionX, .5f).SetDelay(delay).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            button.interactable = true;

            if (callback != null) callback();
        });
    }
}
