/*
 * Opens the start menu: the button starts locked, a click locks it again and asks the linked
 * ARStartPanel to show its buttons after 0.1 s, and Enable unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARBodySelectionBtn : MonoBehaviour
{
    private Button selectionBtn;
    public ARStartPanel panel;

    void Start()
    {
        selectionBtn = GetComponent<Button>();
        selectionBtn.onClick.AddListener(()=>OnSelectionClick());
        // Stays unclickable until Enable is called.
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
