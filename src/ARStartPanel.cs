/*
 * Runs the five-button start menu (skeleton, muscle, heart, respiratory, nervous system) with the
 * same slide-and-fade pattern as the body-part menu, and adds the rotation slider. ShowButtons
 * hides the slider and slides the buttons out one after another. A click slides them back, selects
 * the model through BodyAR and fades the panel out. Only when that fade finishes do BtnMenu and
 * the slider come back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ARStartPanel : MonoBehaviour
{
    public ARStartPanelButton skeletonBtn;
    public ARStartPanelButton muscleBtn;
    public ARStartPanelButton hartBtn;
    public ARStartPanelButton respiratoryBtn;
    public ARStartPanelButton nervoussystemBtn;

    public TextMeshProUGUI messagelabel;
    public ARBodySlider bodySlider;

    private Image  panel;
    public  Image  backgroundPanel;
    private bool   intro = true;

    private void Start()
    {
        panel = GetComponent<Image>();

        skeletonBtn.Init(this);
        muscleBtn.Init(this);
        hartBtn.Init(this);
        nervoussystemBtn.Init(this);
        respiratoryBtn.Init(this);
    }

    public bool IsPanelVisible()
    {
        return panel.enabled;
    }

    public void OnButtonClick(BodyTypes bodyType)
    {
        // The message label is left as it is here; HidePanel turns it off.
        backgroundPanel.enabled = true;

        skeletonBtn.Hide(.5f);
        muscleBtn.Hide(.4f);
        hartBtn.Hide(.3f);
        respiratoryBtn.Hide(.2f);
        // With 0.5 s slides, the nervous-system button (0.1 s delay) finishes first at 0.6 s, so
        // model selection and the fade-out start while the others are still moving.
        nervoussystemBtn.Hide(.1f, () =>
        {
            BodyAR.instance.OnSelectModelClick(bodyType);
            HidePanel();
        });
    }

    public void HidePanel()
    {
        messagelabel.enabled = backgroundPanel.enabled = false;

        // The slider appears only once the 0.5 s fade has ended and the panel image is off.
        panel.DOColor(new Color32(153, 206, 221, 0), .5f).OnComplete(() =>
        {
            BtnMenu.instance.Enable();

            panel.enabled = false;
            bodySlider.Show();
        });
    }

    public void ShowButtons(float delay)
    {
        panel.DOColor(new Color32(153, 206, 221, 100), .5f).SetDelay(delay).OnStart(() =>
        {
            panel.enabled = messagelabel.enabled = backgroundPanel.enabled = true;

            skeletonBtn.Show(.1f);
            muscleBtn.Show(.2f);
            hartBtn.Show(.3f);
            respiratoryBtn.Show(.4f);
            nervoussystemBtn.Show(.5f);

            // Runs inside OnStart, so the slider leaves only when the fade-in actually starts,
            // after the delay.
            bodySlider.Hide();
        });
    }
}
