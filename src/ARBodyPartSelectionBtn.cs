/*
 * Opens the body-part menu: the button starts locked, a click locks it again and asks the linked
 * ARBodyPartPanel to show its buttons after 0.1 s, and Enable unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARBodyPartSelectionBtn : MonoBehaviour
{
    private Button selectionBtn;
    public ARBodyPartPanel panel;

    void Start()
    {
        selectionBtn = GetComponent<Button>();
        selectionBtn.onClick.AddListener(()=>OnSelectionClick());
        // Stays unclickable until Enable is called, which ARBodyPartPanel.HidePanel does after its
        // fade.
        selectionBtn.interactable = false;
    }

    private void OnSelectionClick()
    {
        selectionBtn.interactable = false;

        if (selectionBtn.interactable == false)
        {
            panel.ShowButtons(.1f);
        }
    }

    public void Enable()
    {
        selectionBtn.interactable = true;
    }
}
