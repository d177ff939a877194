using System;
using DG.Tweening;
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	public static ScreenFader instance;

	private CanvasGroup canvasGroup;

	private void Awake()
	{
		// The first fader to wake keeps the shared slot.
		if (ScreenFader.instance == null)
		{
			ScreenFader.instance = this;
		}
	}

	public void Start()
	{
	}

	public void Show(Action callback)
	{
		this.canvasGroup = base.gameObject.AddComponent<CanvasGroup>();
		this.canvasGroup.alpha = 0f;
		this.canvasGroup.DOFade(1f, 1f).SetDelay(1f).OnComplete(delegate
		{
			UnityEngine.Object.Destroy(this.canvasGroup);
			this.canvasGroup = null;
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void Hide(Action callback)
	{
		if (this.canvasGroup == null)
		{
			// A new CanvasGroup starts fully opaque, so this fade runs from 1 to 0.
			this.canvasGroup = base.gameObject.AddComponent<CanvasGroup>();
		}
		this.canvasGroup.DOFade(0f, 0.5f).OnComplete(delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}
}
