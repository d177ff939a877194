/*
 * Fades this object's UI in or out by tweening a CanvasGroup's alpha with DOTween, then runs an
 * optional callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	public static ScreenFader instance;

	private CanvasGroup canvasGroup;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Start()
	{
	}

	public void Show(Action callback)
	{
		canvasGroup = gameObject.AddComponent<CanvasGroup>();
		canvasGroup.alpha = 0f;
		// After a one-second delay, this fades in over one second; removing the group afterwards
		// leaves the UI fully visible.
		canvasGroup.DOFade(1f, 1f).SetDelay(1f).OnComplete(delegate
		{
			Destroy(canvasGroup);
			canvasGroup = null;
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void Hide(Action callback)
	{
		if (canvasGroup == null)
		{
			// A newly added group starts at alpha 1, so this fade runs from opaque.
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		canvasGroup.DOFade(0f, 0.5f).OnComplete(delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}
}
