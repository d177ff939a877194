/*
 * Start and result panel for the quiz. The model buttons slide in from the sides, and picking one
 * slides them out before BodyQuiz selects the model and resets the camera, while an EditorModels
 * coroutine resets the model. ShowFailed and ShowSuccess fade the panel in with a message and
 * bring the buttons back after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;


public class QuizStartPanel : MonoBehaviour {

    public Button skeletonBtn;
    public Button muscleBtn;
    public TextMeshProUGUI messagelabel;

    [SerializeField]
    private Toggle AdvancedToggle;

    Image panel;

    public bool AdvancedModus
    {
        get { return AdvancedToggle.isOn; }
    }


    RectTransform skeletonRect;
    RectTransform muscleRect;
    RectTransform AdvancedToggleRect;

    Color32 panelColor = new Color32(191, 191, 221, 100);

    bool intro = true;

	void Start () {

        skeletonBtn.onClick.AddListener(() => {
            OnModelSelectClick(0);
        });

        muscleBtn.onClick.AddListener(() => {
            OnModelSelectClick(1);
        });
            
        panel = GetComponent<Image> ();

        skeletonRect = skeletonBtn.GetComponent<RectTransform> ();
		muscleRect = muscleBtn.GetComponent<RectTransform> ();
        AdvancedToggleRect = AdvancedToggle.GetComponent<RectTransform> ();

		// Zero-length tweens park the buttons and toggle off to the sides at once; ShowButtons
		// later slides them to -50, 50 and -6.
		skeletonRect.DOAnchorPosX (-275, 0);
		muscleRect.DOAnchorPosX (275, 0);
		AdvancedToggleRect.DOAnchorPosX (300, 0);

		messagelabel.text = "Welkom!";

	}

    void OnModelSelectClick(int index) {

        // Both buttons are disabled so a second pick can't start during the 0.5 s slide-out;
        // ShowButtons turns them back on.
        skeletonBtn.interactable = false;
        muscleBtn.interactable = false;

        skeletonRect.DOAnchorPosX(-275f, 0.5f);
        AdvancedToggleRect.DOAnchorPosX(300, 0);

        // The selection runs when this tween completes, so BodyQuiz is called after the buttons
        // have left; index 0 is the skeleton button and 1 the muscle button.
        muscleRect.DOAnchorPosX(275f, 0.5f).OnComplete(() => {

            BodyQuiz.instance.OnSelectModelClick(index);
            BodyQuiz.instance.OnResetCameraClick();

            StartCoroutine(EditorModels.instance.ResetModel());


        });


    }

    public void HidePanel(){

        panel.DOColor(new Color32(191, 191, 191, 0), 0.5f);

    }

    public void ShowFailed(){

        intro = true;
        panel.enabled = true;

        panel.DOColor(panelColor, 0.5f).OnComplete(()=> {

            messagelabel.enabled = true;
            messagelabel.text = "Helaas";

        });

        // Example: the message appears after the 0.5 s fade, then at 5 s ShowButtons starts and,
        // since intro is true, hides it again.
        ShowButtons (5);
		    
	}

    public void ShowSuccess(){

        intro = true;
        panel.enabled = true;

        panel.DOColor(panelColor, 0.5f).OnComplete(()=> {

            messagelabel.enabled = true;
            messagelabel.text = "Goed gedaan!";

        });

        ShowButtons (5);

    }

	public void ShowButtons(float delay)
	{
		
		// Enabling the panel when the tween starts lets the delayed fade-in show even if the panel
		// image was disabled.
		panel.DOColor (panelColor, 0.5f).SetDelay (delay).OnStart(()=> {

            if (intro)
            {
                messagelabel.enabled = false;
            }

            panel.enabled = true;

        });
			
		skeletonRect.DOAnchorPosX (-50, 0.5f).SetDelay (delay).OnComplete (() => {

			skeletonBtn.interactable = true;
			muscleBtn.interactable = true;

		});


		muscleRect.DOAnchorPosX (50, 0.5f).SetDelay (delay);
		AdvancedToggleRect.DOAnchorPosX (-6, 0.5f).SetDelay (delay);

	}


}
