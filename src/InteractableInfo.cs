/*
 * Keeps the first instance to run Awake as a static singleton, through which callers set or clear
 * one TextMeshPro label's text.
 */
using TMPro;
using UnityEngine;

public class InteractableInfo : MonoBehaviour
{
    // Singleton
    public static InteractableInfo instance;

    [SerializeField] private TextMeshProUGUI label;

    private void Awake() {
        if (instance == null)
        {
            instance = this;
        }
    }
    
    public void SetLabel(string label)
    {
        this.label.text = label;
    }

    public void ClearLabel()
    {
        label.text = string.Empty;
    }
}
