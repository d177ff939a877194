using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using Lean.Touch;
using DG.Tweening.Core;

using UnityEngine.SceneManagement;

/// <summary>
/// Drives one quiz round: the model choice, the label draw, the countdown, and checking answers.
/// Only the first instance in the scene is stored in instance.
/// </summary>
public class BodyQuiz : MonoBehaviour
{
    public enum BodyType { skeleton, muscle, none}
    public static BodyQuiz instance;
    [SerializeField] public RectTransform modelGUI;
    [SerializeField] public Button randomizeButton;
    [SerializeField] public Button ResetCamera;
    [SerializeField] public TextMeshProUGUI partToFindLabel;
    [SerializeField] public TextMeshProUGUI searchTimeLabel;

    public JSONLabelData labelStructure { get; protected set; }
    public List<JSONLabel> randomizedLabels;

    public int timePenaltyValue { get; private set; }
    /// <summary>
    /// The mesh the user has pressed.
    /// </summary>
    public EditorBodyPart partPressed { get; set; }
    public BodyType selectedBodyType { get; protected set; }
    public Dice dice;
    public QuizStartPanel startPanel;
    public QuizClock clock;
    public JSONLabel randomLabel;
    public LeanCameraMove leanCamMove;
    public LeanCameraZoom leanCamZoom;
    public Transform camProxy;
    private Vector3 leanCamPos;
    public CameraModeButton cameraModeButton;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        selectedBodyType = BodyType.none;
        leanCamPos = leanCamMove.transform.position;
        startPanel.ShowButtons(3f);
        clock.Reset();
        timePenaltyValue = 10;
        searchTimeLabel.enabled = false;
    }

    /// <summary>
    /// Index 0 is the skeleton and 1 is the muscles; any other index is ignored. Picking the model
    /// that is already loaded does not reload it; it clears the selection and draws the next label
    /// from the remaining shuffled list.
    /// </summary>
    public void OnSelectModelClick(int modelIndex)
    {
        switch (modelIndex)
        {
            case 0: /// clicked skeleton
                if (selectedBodyType == BodyType.skeleton)
                {
                    EditorModels.instance.UnSelectAllParts();
                    FindRandomLabel();
                }
                else
                {
                    // LoadData must run before ActivateModel because it fills labelStructure,
                    // which ActivateModel receives.
                    LoadData("skeleton");
                    selectedBodyType = BodyType.skeleton;
                    EditorModels.instance.ActivateModel(BodyTypes.skeleton, labelStructure, ViewMode.bodyquiz);
                }
                break;
            case 1:
                if (selectedBodyType == BodyType.muscle)
                {
                    EditorModels.instance.UnSelectAllParts();
                    FindRandomLabel();
                }
                else
                {
                    LoadData("muscles");
                    selectedBodyType = BodyType.muscle;
                    EditorModels.instance.ActivateModel(BodyTypes.muscle, labelStructure, ViewMode.bodyquiz);
                }
                break;
            default:
                break;
        }
    }

    private void LoadData(string filename)
    {
        // If the resource is missing, loader is null and reading loader.text throws.
        TextAsset loader = Resources.Load<TextAsset>(string.Format("body/{0}", filename));
        labelStructure = JsonUtility.FromJson<JSONLabelData>(loader.text);
        labelStructure.RemoveUnusedLabels();

        List<JSONLabel> tempRandomList = new List<JSONLabel>();
        randomizedLabels = new List<JSONLabel>();

        for (int i = 0; i < labelStructure.label.Length; i++)
        {
            if (!labelStructure.label[i].advanced)
            {
                tempRandomList.Add(labelStructure.label[i]);
            }
            else
            {
                // Advanced labels are included only if AdvancedModus is on at load time. Toggling
                // it later has no effect until a model is loaded again.
                if (startPanel.AdvancedModus)
                {
                    tempRandomList.Add(labelStructure.label[i]);
                }
            }
        }

        Debug.LogFormat("There are {0} labels used", tempRandomList.Count);

        // Seeds with the milliseconds since startup, so 2.5 s gives 2500.
        Random.InitState(Mathf.RoundToInt(Time.time * 1000));
        // Draws without replacement. This yields a random order and uses each label once.
        while (tempRandomList.Count > 1)
        {
            int rdnIndex = Random.Range(0, tempRandomList.Count);
            randomizedLabels.Add(tempRandomList[rdnIndex]);
            tempRandomList.RemoveAt(rdnIndex);
        }
        // An empty label list throws here, because the loop leaves exactly one element only when
        // there was at least one.
        randomizedLabels.Add(tempRandomList[0]);
        FindRandomLabel();
    }

    public void OnResetCameraClick()
    {
        /// Reset the camera?
        leanCamMove.transform.parent.DOLocalRotateQuaternion(Quaternion.identity, 1.0f);
        leanCamMove.transform.parent.DOMove(new Vector3(0, 1.5f, 0), 1f);
        leanCamMove.transform.DOLocalMove(new Vector3(0, 0, -13f), 1f);
        float camZoom = leanCamMove.GetComponent<LeanCameraZoom>().Zoom;
        // Animates the zoom from its current value to 19 over one second. Each step writes the
        // value back to the component.
        DOTween.To(() => camZoom, x => camZoom = x, 19f, 1.0f).OnUpdate(() => leanCamMove.GetComponent<LeanCameraZoom>().Zoom = camZoom);
    }

    public void FindRandomLabel()
    {
        // Once every label of the loaded model has been drawn, its labels are loaded and shuffled again, and
        // LoadData draws from them.
        if (randomizedLabels.Count == 0 && selectedBodyType != BodyType.none)
        {
            LoadData(selectedBodyType == BodyType.skeleton ? "skeleton" : "muscles");
            return;
        }

        /// Show and animate the dice
        dice.ShowAndPlay();
        /// Hide the result panel
        clock.quizResult.ShowResult(QuizResultType.start);

        /// Animate the first step
        /// Randomize the list a couple of times
        /// show the random list and pick one as the end result
        float countDown = 4f;
        // The tween runs index from the last entry down to 0 with OutQuad, so the shown names
        // change more slowly towards the end. It always finishes on 0, so the label drawn is the
        // front of the list.
        int index = randomizedLabels.Count - 1;
        /// Do the animation for the random labels
        Tween t = DOTween.To(() => index, x => index = x, 0, countDown).SetEase(Ease.OutQuad).OnUpdate(() =>
        {   
            partToFindLabel.text = string.Format("{0}", randomizedLabels[index].text);               
        }).OnComplete(() =>
        {
            randomLabel = randomizedLabels[index];
            randomizedLabels.RemoveAt(index);
            dice.Hide();
        });
        /// Show the count down
        StartCoroutine(ShowCountDown(t, countDown));
    }

    public bool SwipeAction()
    {
      return true;
    }

    IEnumerator ShowCountDown(Tween tween, float time)
    {
        WaitForSeconds wfs = new WaitForSeconds(1f);
        searchTimeLabel.enabled = true;
        // Restores full alpha first, because the previous countdown left the label faded to 0.
        searchTimeLabel.DOFade(1f, 0);

        // Shows 4, 3, 2, 1 at one second each. This matches the 4 s draw tween, so "Start!"
        // appears as the draw ends.
        for (int i = 4; i > 0; i--)
        {
            searchTimeLabel.text = string.Format("{0:0}", i);
            yield return wfs;
        }
        searchTimeLabel.DOFade(0f, 0.5f).SetDelay(0.4f);
        searchTimeLabel.text = "Start!";
        yield return new WaitForSeconds(1f);
        searchTimeLabel.enabled = false;
        // Hide the start panel
        startPanel.HidePanel();
        ///Start the clock!
        clock.StartClock();
    }

    public bool CheckSelectedPart(string label)
    {
        /// Selected the good part?
        bool correctPart = false;
        /// Found a correct part!
        if (label.Equals(randomLabel.text))
        {
            correctPart = true;
            /// Animate the result panel
            clock.quizResult.ShowResult(QuizResultType.correct);
            // Stop the clock
            clock.StopClock();
            /// Show the success panel
            startPanel.ShowSuccess();
        }
        else
        {
            /// Animate the result panel
            clock.quizResult.ShowResult(QuizResultType.incorrect);
            /// Give time penalty
            clock.ReduceTime();
        }
        return correctPart;
    }
}
