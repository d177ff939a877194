/*
 * Main menu that wires its anatomy and quiz buttons to load the scenes at build indexes 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : BtnMenu {


    public Button btnAnatomy;
    public Button btnQuiz;
    public Button btnScan;

    void Awake() {

        // Listeners are added only when both buttons are assigned in the Inspector.
        if (btnAnatomy && btnQuiz ) {


            btnAnatomy.onClick.AddListener(() => {
                StartAnatomy();
            });

            btnQuiz.onClick.AddListener(() => {
                StartQuiz();
            });

        }
    }
	
	void StartAnatomy() {

        SceneManager.LoadScene(1);

    }

    void StartQuiz() {

        SceneManager.LoadScene(2);

    }

}
