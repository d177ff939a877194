/*
 * Counts a quiz down from 90 seconds, redrawing the label every frame from a coroutine and showing
 * the failure panel when it reaches zero. Penalties from BodyQuiz add to the elapsed time and play
 * a rising, fading red label. StartClock resets the state before starting the coroutine; StopClock
 * ends the loop on its next frame.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections;


public class QuizClock : MonoBehaviour
{
    public TextMeshProUGUI label;
    public TextMeshProUGUI penaltylabel;

    RectTransform pLabelRect;

    public QuizResult quizResult;

    public bool started { get; private set; }

    float gameTime;
    float penaltyTime;


    Vector3 position;


    void Start ()
	{
        pLabelRect = penaltylabel.GetComponent<RectTransform>();
        // Kept so each penalty animation restarts from the label's original spot.
        position = pLabelRect.anchoredPosition;
        penaltylabel.color = new Color32 (255, 0, 0, 0);

        started = false;
	}

	public void StartClock()
	{

        Reset();

        started = true;
        StartCoroutine (Clock());

        penaltylabel.text = $"-{BodyQuiz.instance.timePenaltyValue} seconden";

	}

    public void Reset()
    {

        started = false;
        gameTime = 90;
        penaltyTime = 0;
        label.text = "1:30.0";
    }

	public void StopClock()
	{
		started = false;
	}

    public void ReduceTime()
    {

        penaltyTime += BodyQuiz.instance.timePenaltyValue;


        penaltylabel.color = new Color32(255, 0, 0, 255);
        pLabelRect.anchoredPosition3D = position;
        pLabelRect.DOAnchorPosY(position.y + 25, 2);
        penaltylabel.DOColor(new Color32(255, 0, 0, 0), 2);


    }

    IEnumerator Clock()
    {

        float gameStartTime = Time.time;
        float secs = 100;

        while (started)
        {
                
            secs = (Time.time - gameStartTime) + penaltyTime;
            // Example: 20 s elapsed plus a 10 s penalty leaves 60, so mins is 1 and secs drops to
            // 0, shown as 1:00.
            secs = gameTime - secs;

            int mins = (int)(secs / 60);

            if (mins > 0)
            {
                secs -= mins * 60;
            }

            // The tenths digit comes from remaining time without the penalty; for example, 69.37 s
            // gives 693.7 % 10, floored to 3.
            label.text = $"{mins:0}:{Mathf.FloorToInt(secs):00},{Mathf.FloorToInt((gameTime - (Time.time - gameStartTime)) * 1000 / 100 % 10):0}";

            if (mins <= 0 && secs <= 0 )
            {

                label.text = "0:00.0";
                BodyQuiz.instance.startPanel.ShowFailed();

                break;

            }

            yield return null;

        }

        started = false;

    }

}
