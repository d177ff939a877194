using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

//All labels will have variables across the entire application
//The label data, if the camera is in view,  highlighted object
//A reference to the object and lastly if it was in the spatial awareness mesh.
public class Label3D : MonoBehaviour
{
    public BoxCollider bCollider {get; private set;}
    public EditorBodyPart part {get; private set;}

    bool isDragging = false;

    //Position Variables
    Vector3 pos;
    RectTransform rect;
    Transform sphere;
    TextMeshPro label;
    LineRenderer line;

    //Materials
    public Material selectedMaterial;
    public Material defaultMaterial;
    MeshRenderer mRenderer;

    public bool hidden {get; set;} //Variables to store states

    void Awake()
    {
        // Taken once in Awake; the field is public and can be replaced afterwards.
        myCam = Camera.main;
       
    }

     /// <summary>
     /// Init must run before the first Update, which reads line and part. Child 0 holds the
     /// collider, renderer and line, and its own child 0 holds the text.
     /// </summary>
     public Label3D Init(Vector3 position, EditorBodyPart part, Vector3 partPosition)
    {
        //Assign objects and components
        sphere = transform.GetChild(0);
        label = sphere.GetChild(0).GetComponent<TextMeshPro>();
        bCollider = sphere.GetComponent<BoxCollider>();
        rect = GetComponent<RectTransform>();
        mRenderer = sphere.GetComponent<MeshRenderer>();
        line = sphere.GetComponent<LineRenderer>();

        //Position in the menu
        rect.anchoredPosition3D = position;

        line.useWorldSpace = true;
        // This is only the starting end; when not dragging, Update resets both ends every frame.
        line.SetPosition(1, partPosition);


        this.part = part;
        label.text = part.labelData.text;

        // Starts as true. Only HideFromView sets it, and ShowFromView does not clear it.
        hidden = true;

        if (part.viewMode == ViewMode.augmentedReality || part.viewMode == ViewMode.editor)
        {
            HideFromView();
        }

        gameObject.layer = 11;

        return this;
    }

    public void SetPosition(Vector3 position)
    {
        transform.localPosition = position;
    }
    //In Augmented reality mode the spatial awareness mesh can cross between the label, If it does we hide the label
    IEnumerator showhide()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        while (true)
        {
            HideFromView();

            if (!hidden)
            {
                ShowFromView();
            }
            yield return wfs;
        }
    }

    public Camera myCam;

    void Update()
    {
        if (isDragging)
        {
            // While dragging, the label follows the pointer on the plane of its rect, and facing
            // the camera and updating the line both pause.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, Input.mousePosition, myCam, out pos);
            transform.position = pos;
        }
        else
        {
            transform.LookAt(myCam.transform);
            line.SetPosition(0, transform.position);
            line.SetPosition(1, part.GetCenter()); 
        }
    }

    private void OnTriggerEnter(Collider info)
    {
        ShowFromView();
    }

    private void OnTriggerExit(Collider info)
    {
        HideFromView();
    }
    void CameraInView()
    {
        if (part.viewMode == ViewMode.augmentedReality)
        {
            //Raycast to see if there is collisions between us and the camera
            if (!Physics.Raycast(transform.position, myCam.transform.position - (transform.position)))
            {
                ShowFromView();
            }
            //There was a collision
            else
            {
                HideFromView();
            }
        }
    }

    private void OnMouseDown()
    {
        if (part.viewMode == ViewMode.editor)
        {
            isDragging = true;
            // Camera movement is off during the drag so the same pointer motion does not also move
            // the view. OnMouseUp turns it back on.
            EditorUI.instance.leanCamMove.enabled = false;
        }
    }

    void OnMouseUp()
    {
        if (part.viewMode == ViewMode.editor)
        {
            isDragging = false;
            // The local position is saved only on release, so positions in the middle of a drag
            // are never stored.
            part.SaveLabelPosition(transform.localPosition);
            EditorUI.instance.leanCamMove.enabled = true;
        }
        else if (part.viewMode == ViewMode.augmentedReality)
        {
            part.HighLight();
        }
    }

	public void SetText(string value)
    {
        label.text = value;
    }

    public void ShowLabel(bool value)
    {
        label.enabled = value;
    }

    /// <summary>
    /// Changes only colour and material. Visibility is handled by ShowFromView and HideFromView.
    /// </summary>
    public void Show()
    {
        label.color = Color.white;
        mRenderer.material = selectedMaterial; 
    }

    public void Hide()
    {
        label.color = Color.grey;
        mRenderer.material = defaultMaterial;
    }

    public void HideFromView()
    {
        hidden = true;
        sphere.gameObject.SetActive(false);
    }

    public void ShowFromView()
    {
        sphere.gameObject.SetActive(true);
    }
}
