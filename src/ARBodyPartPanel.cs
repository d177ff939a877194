/*
 * Runs a three-button body-part menu (leg, arm, torso) whose buttons slide in and out with
 * DOTween. Start links the buttons and the selection button back to this panel and hides the panel
 * image and message. ShowButtons fades the panel in and slides the buttons out one after another.
 * A click slides them back, asks BodyAR to select the model for the clicked body type, and then
 * fades the panel out before unlocking the selection button and BtnMenu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ARBodyPartPanel : MonoBehaviour
{
    public ARBodyPartPanelButton legBtn;
    public ARBodyPartPanelButton armBtn;
    public ARBodyPartPanelButton torsoBtn;

    public TextMeshProUGUI messagelabel;
    public ARBodySelectionBtn startSelectionButton;
    public ARBodyPartSelectionBtn selectionButton;

    private Image  panel;
    public  Image  backgroundPanel;
    private bool   intro = true;

    private void Start()
    {
        panel = GetComponent<Image>();

        // Gives the selection button its back-reference, so its click can call ShowButtons here.
        selectionButton.panel = this;

        legBtn.Init(this);
        armBtn.Init(this);
        torsoBtn.Init(this);   

        // The panel starts hidden, and IsPanelVisible reads this same enabled flag.
        panel.enabled = messagelabel.enabled = false;
    }

    public bool IsPanelVisible()
    {
        return panel.enabled;
    }

    public void OnButtonClick(BodyTypes bodyType)
    {
        backgroundPanel.enabled =messagelabel.enabled = true;
        selectionButton.enabled = false;

        // Each slide lasts 0.5 s, so the torso (0.1 s delay) finishes at 0.6 s, before the arm at
        // 0.7 s and the leg at 0.8 s; the model selection hangs on the torso's completion.
        legBtn.Hide(0.3f);
        armBtn.Hide(0.2f);
        torsoBtn.Hide(0.1f, () =>
        {
            BodyAR.instance.OnSelectModelClick(bodyType);
            HidePanel();
        });
    }

    public void HidePanel()
    {
        messagelabel.enabled = backgroundPanel.enabled = false;
        startSelectionButton.enabled = selectionButton.enabled = true;

        // Only alpha drops to 0 and the tint stays the same; the image is disabled only after the
        // 0.5 s fade, inside OnComplete.
        panel.DOColor(new Color32(153, 206, 221, 0), .5f).OnComplete(() =>
        {
            selectionButton.Enable();

            BtnMenu.instance.Enable();

            panel.enabled = false;
        });
    }

    public void ShowButtons(float delay)
    {
        // OnStart fires only after the delay, so the image, label and background turn on when the
        // fade actually begins, and the buttons then add their own 0.1–0.3 s delays.
        panel.DOColor(new Color32(153, 206, 221, 100), .5f).SetDelay(delay).OnStart(() =>
        {
            panel.enabled = messagelabel.enabled = backgroundPanel.enabled = true;

            legBtn.Show(.1f);
            armBtn.Show(.2f);
            torsoBtn.Show(.3f);
        });
    }
}
