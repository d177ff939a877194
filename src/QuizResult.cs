using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class QuizResult : MonoBehaviour
{
    public Sprite correct;
    public Sprite incorrect;
    public Sprite neutral;
    private Image image;
    private bool blink;

	void Start ()
    {
        image = GetComponent<Image>();
	}

    /// <summary>
    /// Alternates between the incorrect and neutral sprites every half second for 3 s. For example,
    /// 1.0 s gives 2 (incorrect) and 1.3 s gives 3 (neutral). It ends on neutral, unless a correct result or
    /// StopBlinking ended it first.
    /// </summary>
    IEnumerator Blink()
    {
        float eTime = Time.time + 3.0f;
        while (blink && Time.time < eTime)
        {
            if (Mathf.RoundToInt(Time.time * 2) % 2 == 0)
            {
                image.sprite = incorrect;
            }
            else
            {
                image.sprite = neutral;
            }
            yield return null;
        }
        if (blink)
            image.sprite = neutral;
    }

    public void StopBlinking()
    {
        blink = false;
        image.sprite = neutral;
    }

    public void ShowResult(QuizResultType qType)
    {
        switch (qType)
        {
            case QuizResultType.start:
                image.sprite = neutral;
                break;
            case QuizResultType.correct:
                image.sprite = correct;
                blink = false;
                break;
            case QuizResultType.incorrect:
                image.sprite = incorrect;
                blink = true;
                // Each wrong pick starts another Blink coroutine. Runs that overlap compute the
                // same sprite from Time.time.
                StartCoroutine(Blink());
                break;
        }
    }
}
