/*
 * A selectable mesh part of a body model. Awake caches its renderer, collider, world-space bounds
 * center and original parent, and seeds a JSONLabel aimed at that center. Start subscribes to
 * EditorModels' filter event to show or hide the part by body type and extremity. Selection swaps
 * materials and shows the lazily created 3D label. In bodyquiz mode, a mouse release over the last
 * hovered part asks BodyQuiz whether it is correct, colours the part accordingly and plays a
 * wobble. The label text, positions and flags live in labelData, which InitLabelData may replace.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EditorBodyPart : MonoBehaviour
{
    [SerializeField] private ExtremityTypes partOfExtremity;

    [SerializeField] private BodyTypes bodyType;

    public bool selected { get; protected set; }
    public Vector3 center { get; protected set; }
    public JSONLabel labelData { get; protected set; }
    public ViewMode viewMode { get; protected set; }

    private MeshRenderer mRenderer;
    private MeshCollider meshCollider;
    private Label3D label3d;
    private GameObject cube;
    private GameObject wobblePivot;

    private Transform parentTransform;

    private void Awake()
    {
        mRenderer = GetComponent<MeshRenderer>();
        meshCollider = GetComponent<MeshCollider>();

        // The renderer bounds are an axis-aligned box in world space, so this center is where the
        // object sits at Awake.
        center = mRenderer.bounds.center;
        labelData = new JSONLabel();
        labelData.objectTarget.SetPosition(center.x, center.y, center.z);

        // Kept so the wobble pivot can be inserted and later removed without changing where the
        // part sits in the hierarchy.
        parentTransform = transform.parent;
    }

    private void Start()
    {
        // An extremity of none is always hidden. Another body type or fullbody shows the part.
        // Otherwise it is shown only when the extremity matches.
        EditorModels.instance.hideFromSelectedPart += (BodyTypes bodyType, ExtremityTypes extremity)=> {
            if (this.partOfExtremity == ExtremityTypes.none) {
                gameObject.SetActive(false);
                return;
            }
            
            if (bodyType != this.bodyType || extremity == ExtremityTypes.fullbody) {
                gameObject.SetActive(true);
                return;
            }

            // Reaching this point means bodyType matches and the extremity is not fullbody, so
            // this hides the part whenever the extremity is not its own. Example: a matching body
            // type with another extremity hides it, a matching extremity shows it at the next
            // check, and a different body type has already returned shown above.
            if (bodyType != this.bodyType || extremity != this.partOfExtremity) {
                gameObject.SetActive(false);
            }

            if (extremity == this.partOfExtremity) {
                gameObject.SetActive(true);
            }
        };
    }

    public void InitLabelData(JSONLabel data, ViewMode mode)
    {
        // Replaces the JSONLabel created in Awake, including the target position set there.
        labelData = data;
        viewMode = mode;
        gameObject.name = data.text;
    }

    private void OnMouseOver()
    {
        if (viewMode == ViewMode.bodyquiz)
        {
            // Called every frame while hovered, so partPressed holds the last part under the
            // pointer.
            BodyQuiz.instance.partPressed = this;
        }
    }

    private void OnMouseUp()
    {
        // Releases over UI under pointer id 0 are ignored.
        if (EventSystem.current.IsPointerOverGameObject(0)) return;

        if (viewMode == ViewMode.bodyquiz)
        {
            // A release that ends a camera pan or zoom does not count as a pick.
            if (BodyQuiz.instance.leanCamMove.hasMoved || BodyQuiz.instance.leanCamZoom.hasZoomed) return;

            // Accepts the pick only if this part was the last one hovered, the model is not
            // rotating, the camera is not panning and the quiz clock is running.
            if (EditorModels.instance.isRotating == false && BodyQuiz.instance.partPressed == this && BodyQuiz.instance.leanCamMove.IsPanning() == false && BodyQuiz.instance.clock.started == true)
            {
                // A part that is already selected cannot be answered again; CheckSelectedPart
                // decides correct or incorrect from the label text.
                if (!selected)
                    Select(BodyQuiz.instance.CheckSelectedPart(labelData.text));

                // Cleared after any accepted release, whether or not a selection happened.
                BodyQuiz.instance.partPressed = null;
            }
        }
    }

    public void Remove()
    {
        if (label3d != null)
        {
            Destroy(label3d.gameObject);
            label3d = null;
        }
    }

    public Vector3 GetCenter()
    {
        Bounds b = mRenderer.bounds;
        // Reads the bounds again, so the result follows any move and also refreshes the cached
        // center.
        return center = b.center;
    }

    private void Add3DLabel()
    {
        if (label3d == null)
        {
            center = mRenderer.bounds.center;
            // Created once as a child of this part; later calls do nothing while label3d exists.
            var go = Instantiate(EditorModels.instance.label3d, transform);
            label3d = go.GetComponent<Label3D>().Init(new Vector3(-.8f, 3.5f, 0f), this, center);

            // In bodyquiz mode the label stays hidden until Select shows it.
            if (viewMode != ViewMode.bodyquiz)
            {
                label3d.Show();
            }
        }
    }

    private void SetLabelPosition(Vector3 position)
    {
        if (label3d != null)
        {
            label3d.transform.position = position;
        }
    }

    public void SetMesh(Mesh mesh)
    {
        meshCollider.sharedMesh = mesh;
    }

    public void Select(bool value)
    {
        if (viewMode == ViewMode.bodyquiz)
        {
            // In the quiz, value carries correctness: true gives the correct material and false
            // the incorrect one.
            if (value == true) mRenderer.material = EditorModels.instance.selectedMaterialCorrect;
            else mRenderer.material = EditorModels.instance.selectedMaterialInCorrect;
        }
        else
        {
            mRenderer.material = EditorModels.instance.selectedMaterial;
        }

        // Set to true even for a wrong answer, so the part cannot be picked twice.
        selected = true;

        if (label3d)
        {
            label3d.Show();
        }

        if (viewMode == ViewMode.bodyquiz)
        {
            AddWobbleEffect();
        }
    }

    private void AddWobbleEffect()
    {
        // A new empty object at the bounds center becomes the pivot, so the punch scales the part
        // around its center rather than its own origin.
        wobblePivot = new GameObject();
        wobblePivot.transform.position = center;

        // SetParent keeps world position by default, so the part does not jump when moved under
        // the pivot or when the pivot moves under the original parent.
        transform.SetParent(wobblePivot.transform);

        wobblePivot.transform.SetParent(parentTransform);

        // Punches the scale by 5% over 1.5 s with 10 vibrations and elasticity 10.
        wobblePivot.transform.DOPunchScale(Vector3.one * 0.05f, 1.5f, 10, 10f);
    }

    public void DeSelect()
    {
        mRenderer.material = EditorModels.instance.baseMaterial;
        selected = false;

        if (label3d)
        {
            label3d.Hide();
        }

        if (wobblePivot != null)
        {
            // The part is reparented first, so destroying the pivot does not destroy the part with
            // it.
            transform.SetParent(parentTransform);
            Destroy(wobblePivot);
        }
    }

    public void HighLight()
    {
        // A toggle: each call flips selected and switches between the selected and base materials.
        // The label must already exist, for example from SetLabel.
        selected = !selected;
        label3d.ShowLabel(selected);
        mRenderer.material = selected ? EditorModels.instance.selectedMaterial : EditorModels.instance.baseMaterial;
    }

    public void SetLabel(string text) {
        // An empty string changes nothing; a null string throws at Length.
        if (text.Length > 0) {
            labelData.text = text;

            // The first non-empty text creates the label and shows it in every mode, including the
            // quiz.
            if (label3d == null)
            {
                Add3DLabel();
                label3d.Show();
            }

            label3d.SetText(text);
        }
    }

    public void SaveLabelPosition(Vector3 position)
    {
        labelData.SetLabelPosition(position);
    }

    public Vector3 GetLabelPosition()
    {
        return labelData.GetLabelPosition();
    }

    public void SetUsed(bool value)
    {
        labelData.used = value;
    }

    public void SetLevel(bool value)
    {
        labelData.advanced = value;
    }

    public string GetLabel()
    {
        return labelData.text;
    }
}
