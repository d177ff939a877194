using Lean.Touch;
using TMPro;
using UnityEngine;

/// <summary>
/// The label editor's screen: shows which part is selected and holds the camera mover that a label drag pauses.
/// Only the first instance is stored in instance.
/// </summary>
public class EditorUI : MonoBehaviour
{
    public static EditorUI instance;

    public LeanCameraMove leanCamMove;

    [SerializeField] private TextMeshProUGUI entryLabel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Index 0 of 6 reads 1/6.
    /// </summary>
    public void SetEntrylabel(int index, int count)
    {
        entryLabel.text = string.Format("{0}/{1}", index + 1, count);
    }
}
