/*
 * Lays out this object's child buttons in a ring around its centre and handles their clicks. The
 * activation button opens the ring, and OnButtonClick handles a child's click: it updates the
 * dependency button, then closes the ring so the activation button can open it again. Awake must
 * register the children before InitButtons or TerminateButtons index them.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CircularMenu : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private Button activationBtn;
    [SerializeField] private Button dependencyBtn;
    [SerializeField] private bool showOnStart;
    [SerializeField] private bool isExtremityBtn;

    private float radius = 160f;
    private int numberOfObjects = 5;
    public float offset = -1f;
    private System.Collections.Generic.List<CircularMenuBtn> buttons = new System.Collections.Generic.List<CircularMenuBtn>();
    public Action OnShowButton = delegate { };

    private void Awake()
    {
        // Registering listeners
        activationBtn.onClick.AddListener(InitButtons);

        // The child count sets how many buttons are laid out, so each child needs a
        // CircularMenuBtn component, or the Register call below fails.
        numberOfObjects = transform.childCount;
        canvasGroup.alpha = 0f;

        //Register all the child menu buttons
        for (int i = 0; i < numberOfObjects; i++)
        {
            buttons.Add(transform.GetChild(i).GetComponent<CircularMenuBtn>());
            buttons[i].Register(this);
            buttons[i].OnClick += OnButtonClick;
        }
    }

    private void Start()
    {
        // When not shown at start, the menu is hidden and its activation button stays disabled;
        // the shown code re-enables it only in TerminateButtons.
        if (showOnStart)
            Invoke("InitButtons", 1.5f);
        else
        {
            SetActive(false);
            activationBtn.interactable = false;
        }
    }

    private void InitButtons()
    {
        SetActive(true);
        activationBtn.interactable = false;
        dependencyBtn.interactable = false;
        GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        canvasGroup.DOFade(1, 0.15f);

        //Animate the buttons
        for (int i = 0; i < numberOfObjects; i++)
        {
            // Buttons sit 2π/n radians apart, so 5 children are 72 degrees from one another, and
            // offset turns the whole ring.
            float angle = i * Mathf.PI * 2 / numberOfObjects + 360 / numberOfObjects;
            Vector2 pos = new Vector2(Mathf.Cos(angle + offset), Mathf.Sin(angle + offset)) * radius;

            buttons[i].GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f);
            // Raised once per button, so listeners get one call for each child every time the ring
            // opens.
            OnShowButton();
        }
    }

    private void TerminateButtons()
    {
        canvasGroup.DOFade(0, 0.35f);
        activationBtn.interactable = true;

        //Animate the buttons
        for (int i = 0; i < numberOfObjects; i++)
        {
            float angle = i * Mathf.PI * 2 / numberOfObjects + 360 / numberOfObjects;
            // Buttons slide out along their ring angles to 1.5 times the radius (240 units) while
            // the group fades, and the menu object is deactivated when their tweens complete.
            Vector2 pos = new Vector2(Mathf.Cos(angle + offset), Mathf.Sin(angle + offset)) * radius * 1.5f;

            buttons[i].GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f).OnComplete(() => SetActive(false));
        }
    }

    private void OnButtonClick(RadialMenuBtnTypes menuBtnType, BodyTypes bodyType, ExtremityTypes extremityType)
    {
        switch (menuBtnType)
        {
            case RadialMenuBtnTypes.backBtn:
                // An extremity menu always gets its dependency button back; any other menu gets it
                // back only while a muscle or skeleton model is selected.
                if (isExtremityBtn)
                    dependencyBtn.interactable = true;
                else
                    dependencyBtn.interactable = EditorModels.instance.selectedBodyType == BodyTypes.muscle || EditorModels.instance.selectedBodyType == BodyTypes.skeleton;
                break;

            case RadialMenuBtnTypes.bodyPart:
                EditorModels.instance.ActivateBodyPart(extremityType);
                dependencyBtn.interactable = true;
                break;

            case RadialMenuBtnTypes.bodyType:
                BodyAR.instance.OnSelectModelClick(bodyType);
                dependencyBtn.interactable = bodyType == BodyTypes.muscle || bodyType == BodyTypes.skeleton;
                break;
        }

        // Terminate the menu after pressing a button
        TerminateButtons();
    }

    //Prevent setting the object False from outside the object itself.
    private void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
