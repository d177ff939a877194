/*
 * Plays a VideoClip on a panel that slides in from the right, with replay and close buttons. Init
 * stores the clip and a completion callback and starts a coroutine that adds VideoPlayer, RawImage
 * and AudioSource components, waits for preparation, then plays and fades the buttons in. Closing
 * slides the panel out, stops playback, removes the added components after a delay and runs the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;
using System;
using DG.Tweening;


public class VideoScreen : MonoBehaviour
{
	public static VideoScreen instance;

	public Button btnReplay;
	public Button btnClose;

	private CanvasGroup btnCanvasGroup;

	private RawImage image;
	private VideoPlayer videoPlayer;
	private VideoSource videoSource;
	private AudioSource audioSource;
	private VideoClip videoToPlay;

	private Action callback;


	private float posX;

	private RectTransform rect;
	#region Unity Methods
	void Awake()
	{
		// Only the first instance is stored in the static field; later copies still run but are
		// not reachable through it.
		if (instance == null)
		{
			instance = this;
		}



		btnCanvasGroup = btnClose.transform.parent.GetComponent<CanvasGroup>();

		btnClose.onClick.AddListener(OnCloseClick);
		btnReplay.onClick.AddListener(OnReplayClick);

		rect = GetComponent<RectTransform>();

		// Parks the panel 10 units past the screen width so it stays off-screen until Show.
		rect.anchoredPosition = new Vector2(Screen.width + 10, rect.anchoredPosition.y);
		posX = 0.5f;
	}

	#endregion

	/************************************************************/
	#region Public Methods
	public void Init(VideoClip clip, Action callback)
	{

		videoToPlay = clip;
		this.callback = callback;

		StartCoroutine(InitAndPlayVideo());

	}

	private IEnumerator InitAndPlayVideo()
	{
		videoPlayer = this.gameObject.AddComponent<VideoPlayer>();
		image = this.gameObject.AddComponent<RawImage>();
		audioSource = this.gameObject.AddComponent<AudioSource>();

		// The buttons start invisible but clickable; the fade at the end reveals them one second
		// after playback starts.
		btnCanvasGroup.alpha = 0;
		btnCanvasGroup.interactable = true;
		videoPlayer.playOnAwake = false;
		audioSource.playOnAwake = false;

		audioSource.Pause();

		image.enabled = false;

		videoPlayer.source = VideoSource.VideoClip;
		videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

		videoPlayer.EnableAudioTrack(0, true);
		// Audio track 0 goes into the added AudioSource, which waits until the video is prepared
		// so sound and picture start together.
		videoPlayer.SetTargetAudioSource(0, audioSource);
		videoPlayer.clip = videoToPlay;
		videoPlayer.Prepare();

		WaitForSeconds waitTime = new WaitForSeconds(1);

		// Waits a second at a time until the clip is prepared, so playback starts at most one second
		// after it is ready.
		while (!videoPlayer.isPrepared)
		{
			Debug.Log("Preparing Video");
			yield return waitTime;
		}

		Debug.Log("Done Preparing Video");
		image.texture = videoPlayer.texture;

		videoPlayer.Play();
		image.enabled = true;

		audioSource.Play();

		btnCanvasGroup.DOFade(1, 0.5f).SetDelay(1.0f);
	}

	public void Show()
	{
		rect.DOAnchorPosX(posX, 0.5f);
	}
	public void Hide()
	{
		rect.DOAnchorPosX(Screen.width + 10, 0.5f);
	}
	#endregion

	/************************************************************/
	#region Private Methods

	void OnCloseClick()
	{
		Hide();
		btnCanvasGroup.interactable = false;

		videoPlayer.Stop();
		audioSource.Stop();
		// The zero-length fade serves as a timer: when it completes after its delay, the added
		// components are destroyed and the callback runs, leaving the slide-out time to play.
		btnCanvasGroup.DOFade(0, 0).SetDelay(1).OnComplete(() =>
				{
					Destroy(videoPlayer);
					Destroy(audioSource);
					Destroy(image);

					if (callback != null)
						callback();

				}).SetDelay(0.5f);
	}

	void OnReplayClick()
	{
		// Stopping first makes Play restart the clip from the beginning instead of resuming.
		videoPlayer.Stop();
		audioSource.Stop();
		videoPlayer.Play();
		audioSource.Play();
	}
	#endregion

}
