/*
 * Button that disables itself when clicked and asks BodyQuiz for a random label; it stays disabled
 * until something calls Enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections;
using DG.Tweening;

public class QuizSearchButton : MonoBehaviour {

    public Sprite normal;
    public Sprite pressed;

    Button button;
    TextMeshProUGUI label;

	void Start () {

        button = transform.GetComponent<Button>();

		button.onClick.AddListener (OnClick);

        // Start both wires the click handler and makes the button interactable.
        Enable();

	}

    public void Enable()
    {
        button.interactable = true;
    }

    void OnClick()
    {

        button.interactable = false;
        StartCoroutine(Search());

    }

    IEnumerator Search() {

        BodyQuiz.instance.FindRandomLabel();
        yield return new WaitForSeconds(3);

    }


}
