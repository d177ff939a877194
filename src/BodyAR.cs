using UnityEngine;

public class BodyAR : MonoBehaviour
{
    /// <summary>
    /// The body asset from the local json file
    /// </summary>
    public JSONLabelData labelStructure { get; protected set; }

    /// <summary>
    /// The body part that is pressed by user via touch
    /// </summary>
    public EditorBodyPart partPressed { get; set; }

    /// <summary>
    /// This is the current body type that is loaded in
    /// AR
    /// </summary>
    public BodyTypes selectedBodyType { get; protected set; }

    public static BodyAR instance; // to be loaded by scripts inside editor in case other wants access to BodyAR

    void Awake()
    {
        // The first BodyAR to wake stays the shared instance; later ones never replace it.
        if (instance == null)
            instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        selectedBodyType = BodyTypes.none;
    }

    public void OnSelectModelClick(BodyTypes bodyType)
    {
        // BodyTypes.none matches no case, so nothing is activated and the slider stays hidden.
        switch (bodyType)
        {
            case BodyTypes.skeleton:
                {
                    if (selectedBodyType != BodyTypes.skeleton)
                        LoadData("skeleton");

                    EditorModels.instance.ActivateModel(bodyType, labelStructure, ViewMode.augmentedReality, 
                        selectedBodyType != BodyTypes.skeleton);
                    break;
                }

            case BodyTypes.muscle:
                {
                    // Labels are re-parsed only when switching to muscles from another type, so
                    // repeated taps keep the current labelStructure.
                    if (selectedBodyType != BodyTypes.muscle)
                        LoadData("muscles");

                    EditorModels.instance.ActivateModel(bodyType, labelStructure, ViewMode.augmentedReality, selectedBodyType != BodyTypes.muscle);
                    break;
                }

            case BodyTypes.nervoussystem:
                {
                    // These systems use the overload without label data, so labelStructure keeps
                    // whatever was last loaded.
                    EditorModels.instance.ActivateModel(bodyType, ViewMode.augmentedReality);
                    break;
                }

            case BodyTypes.respiratory:
                {
                    EditorModels.instance.ActivateModel(bodyType, ViewMode.augmentedReality);
                    break;
                }

            case BodyTypes.cardiovascular:
                {
                    EditorModels.instance.ActivateModel(bodyType, ViewMode.augmentedReality);
                    break;
                }
        }

        // Assigned only after the switch, so the comparisons above still see the previous
        // selection, and a repeated tap on the same type passes false.
        selectedBodyType = bodyType;

        // only show body slider if a body part is active
        if (selectedBodyType != BodyTypes.none)
            ARBodySlider.instance.Show();
    }

    private void LoadData(string filename)
    {
        // Reads Resources/body/<filename>; if the file is absent, textAsset is null and reading
        // its text throws.
        var textAsset = Resources.Load<TextAsset>($"body/{filename}");
        labelStructure = JsonUtility.FromJson<JSONLabelData>(textAsset.text);
        labelStructure.RemoveUnusedLabels();
    }
}
