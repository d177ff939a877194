/*
 * Button behaviour that loads the scene at build index 0 when clicked; Enable turns the button
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BtnMenu : MonoBehaviour {

    public static BtnMenu instance;

    Button button;

    void Awake() {

        // Only the first instance to wake becomes the shared instance; later ones leave it
        // unchanged.
        if (instance == null)
        {
            instance = this;
        }

        button = GetComponent<Button>();

        button.onClick.AddListener(OnClick);

    }

	void Start () {

	}

    void OnClick() {

            SceneManager.LoadScene(0);

    }

    public void Enable()
    {
        button.interactable = true;
    }

}
