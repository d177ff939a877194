using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// This is the Editors models
/// </summary>
public class EditorModels : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this only when no instance is set yet, so a later EditorModels never replaces
    /// the first one.
    /// </summary>
    public static EditorModels instance;

    //Templates
    public Transform genericBody;
    public Transform muscles;
    public Transform muscles_collisions;
    public Transform skeleton;
    public Transform skeleton_collisions;
    public Transform nervousSystem;
    public Transform cardio;
    public Transform respiratory;

    public Transform label3d;
    private List<Vector3> objPoints = new List<Vector3>();

    public Transform selectedModel { get; protected set; }
    public Transform collisionTree { get; protected set; }

    public EditorBodyPart selectedPart { get; protected set; }
    public List<EditorBodyPart> bodyParts { get; protected set; }

    //Materials
    public Material selectedMaterial;
    public Material baseMaterial;
    public Material selectedMaterialCorrect;
    public Material selectedMaterialInCorrect;

    //A storage deck to find out what collision bounds have 
    //already been assigned.
    bool[] used;

    //Raycast for interactions with model
    RaycastHit hitInfo;

    //The last selected part
    int partSelectionIndex = -1;

    //The models current view Mode
    public ViewMode viewMode { get; protected set; }

    //If the model is rotating or not
    public bool isRotating { get; set; }
    private bool startRotate;
    private float touchMoveLength;

    public ExtremityTypes selectedExtremity;

    public BodyTypes selectedBodyType = BodyTypes.none;
    public System.Action<BodyTypes, ExtremityTypes> hideFromSelectedPart = (a,b) =>{ };
    public Action showCompletedBody = () => { };

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// I set all the models to false on start
    /// </summary>
    void Start()
    {
        // Created in Start, so ActivateModel with processModel true must not run before Start.
        bodyParts = new List<EditorBodyPart>();

        muscles.gameObject.SetActive(false);
        muscles_collisions.gameObject.SetActive(false);
        skeleton.gameObject.SetActive(false);
        skeleton_collisions.gameObject.SetActive(false);
        cardio.gameObject.SetActive(false);
        nervousSystem.gameObject.SetActive(false);
        respiratory.gameObject.SetActive(false);
    }

    public void DisableModels()
    {
        muscles.gameObject.SetActive(false);
        respiratory.gameObject.SetActive(false);
        skeleton.gameObject.SetActive(false);
        nervousSystem.gameObject.SetActive(false);
        cardio.gameObject.SetActive(false); 
        // genericBody may be left unassigned; both places that toggle it check for that first.
        if (genericBody)
        {
            genericBody.gameObject.SetActive(true);
        }
    }

    public void ActivateModel(BodyTypes bodytype, ViewMode viewMode)
    {
        ActivateModel(bodytype, null, viewMode, true);
    }
    
    public void ActivateModel(BodyTypes bodytype,JSONLabelData labelStructure, ViewMode viewMode)
    {
        ActivateModel(bodytype, labelStructure, viewMode, true);
    }
    //Dependant on what is selected a different model will be activated
    public void ActivateModel(BodyTypes bodytype,JSONLabelData labelStructure, ViewMode viewMode, bool processModel)
    {
        this.viewMode = viewMode;

        if (genericBody)
        {
            genericBody.gameObject.SetActive(false);
        }
        // Hides the previous model first, so only one model is active after switching.
        if (selectedModel != null)
        {
            selectedModel.gameObject.SetActive(false);
        }
        
        selectedBodyType = bodytype;
        

        switch (bodytype)
        {
            case BodyTypes.skeleton:
                collisionTree = skeleton_collisions;
                selectedModel = skeleton;

                if (processModel)
                {
                    ProcessModel(labelStructure);

                }
                break;
            case BodyTypes.muscle:
                collisionTree = muscles_collisions;
                selectedModel = muscles;

                if (processModel)
                {
                    ProcessModel(labelStructure);

                }
                break;
            case BodyTypes.nervoussystem:
                // These three types have no collision tree and are never processed, so bodyParts
                // keeps whatever the last processed model left in it.
                collisionTree = null;
                selectedModel = nervousSystem;
                break;
            case BodyTypes.cardiovascular:
                collisionTree = null;
                selectedModel = cardio;
                break;
            case BodyTypes.respiratory:
                collisionTree = null;
                selectedModel = respiratory;
                break;
        }

        // A body type not listed in the switch leaves selectedModel as it was before.
        selectedModel.gameObject.SetActive(true);
        // Set to -1 so the first Next selects child 0, and the first Previous (index -2) wraps to
        // the last child in SetBoneMaterial.
        partSelectionIndex = -1;
    }

    public void ActivateBodyPart(ExtremityTypes extremity)
    {
        if (viewMode == ViewMode.augmentedReality)
        {
            selectedExtremity = extremity;
            // The body type passed in comes from BodyAR, not from this class's selectedBodyType.
            hideFromSelectedPart(BodyAR.instance.selectedBodyType,extremity);
            if (extremity == ExtremityTypes.torso)
            {
                // Only these four extremities move the model; any other value only sets
                // selectedExtremity and calls the hide callback.
                selectedModel.DOMove(new Vector3(0, -1.45f, 0), 0.1f, false);
            }
            else if (extremity == ExtremityTypes.rightLeg)
            {
                selectedModel.DOMove(new Vector3(0.3f, 0, 0), 0.1f, false);
            }
            else if (extremity == ExtremityTypes.leftArm)
            {
                selectedModel.DOMove(new Vector3(-0.5f, -1.45f, 0), 0.1f, false);
            }
            else if (extremity == ExtremityTypes.fullbody)
            {
                selectedModel.DOMove(Vector3.zero, 0.1f, false); 
            }
        }
    }

    public IEnumerator ResetModel()
    {
        // The rotation tween is not awaited, so parts are deselected as soon as it starts. Every
        // child of selectedModel must have an EditorBodyPart.
        yield return new WaitForSeconds(2f);
        transform.DORotateQuaternion(Quaternion.identity, 1f);
        for (int i = 0; i < selectedModel.childCount; i++)
        {
            selectedModel.GetChild(i).GetComponent<EditorBodyPart>().DeSelect();
        }
    }

    void Update()
    {
        //Handles the touch rotational movement
        if(viewMode == ViewMode.bodyquiz && BodyQuiz.instance.cameraModeButton.mode == CameraMode.rotate)
        {
            //Get the touch control
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);

				Ray ray = Camera.main.ScreenPointToRay(touch.position);

				// Only a single touch whose ray hits layer 10 within 50 units starts or continues
				// rotation.
				if (Input.touchCount == 1 && Physics.Raycast(ray, 50f, 1 << 10))
				{
					if (touch.phase == TouchPhase.Began)
					{
						touchMoveLength = 0f;
					}

					//Track the movement
					if (touch.phase == TouchPhase.Moved)
					{
						// The sum is signed, so only a net rightward drag of more than 5 pixels
						// sets isRotating.
						touchMoveLength += touch.deltaPosition.x;

						// 0.35 degrees per pixel around world Y, reversed. For example, a 100
						// pixel drag to the right turns the model 35 degrees the other way.
						transform.Rotate(0f, -touch.deltaPosition.x * 0.35f, 0f, Space.World);

						//only take effect if movement was big enough (otherwise we would rotate also on short taps)
						if (touchMoveLength > 5f)
						{
							isRotating = true;
						}
					}
				}

				//reset the touch status
				if (touch.phase == TouchPhase.Ended)
				{
					// This is checked outside the raycast, so lifting the finger anywhere clears
					// the rotating state.
					touchMoveLength = 0f;
					isRotating = false;
				}

            }
        }

        else if (viewMode == ViewMode.augmentedReality)
        {
            // The number keys repeat ActivateBodyPart's moves but leave selectedExtremity
            // unchanged.
            if(Input.GetKeyUp(KeyCode.Alpha1))
            {
                hideFromSelectedPart(BodyAR.instance.selectedBodyType,ExtremityTypes.torso);
                selectedModel.DOMove(new Vector3(0, -1.45f, 0), 0.1f, false);
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                 hideFromSelectedPart(BodyAR.instance.selectedBodyType, ExtremityTypes.rightLeg);
                 selectedModel.DOMove(new Vector3(0.3f, 0, 0), 0.1f, false);
            }
            else if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                hideFromSelectedPart(BodyAR.instance.selectedBodyType, ExtremityTypes.leftArm);
                 selectedModel.DOMove(new Vector3(-0.5f, -1.45f, 0), 0.1f, false);
            }
            else if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                 hideFromSelectedPart(BodyAR.instance.selectedBodyType, ExtremityTypes.fullbody);
                 selectedModel.DOMove(Vector3.zero, 0.1f, false);
            }
        }
    }

    //Matches the object parts to the body transform (Clips the objects runtime mesh sections)
    //And matches label structures if it is a quiz
    void ProcessModel(JSONLabelData labelStructure)
    {
        //Data and collision detection
        used = new bool[selectedModel.childCount];
        //Double check the list is empty
        for (int i = 0; i < bodyParts.Count; i++)
        {
            // Old parts are removed before the list is cleared, so they do not stay alive without
            // being tracked.
            bodyParts[i].Remove();
        }
        bodyParts.Clear();
        objPoints.Clear();

        //Need to activate the collision tree before the meshes can be resolved.
        collisionTree.gameObject.SetActive(true);
            // used is indexed by collision-tree child but sized by selectedModel.childCount, so
            // the collision tree must not have more children than the model.
            for (int i = 0; i < selectedModel.childCount; i++)
            {
                // Every child needs an EditorBodyPart. bodyParts[i] stays the same as child i, and
                // SelectPart relies on that.
                bodyParts.Add(selectedModel.GetChild(i).GetComponent<EditorBodyPart>());
                objPoints.Add(bodyParts[i].center);
                // Greedy matching in child order. Earlier parts take their nearest mesh first, and
                // once the meshes run out, later parts get null.
                bodyParts[i].SetMesh(GetMesh(objPoints[i]));
            }

        // Taken from child 0 only, so all parts are assumed to share one base material.
        baseMaterial = selectedModel.GetChild(0).GetComponent<MeshRenderer>().material;

        MatchLabelsAndBones(labelStructure);
        // Hidden again once the meshes and labels have been resolved from it.
        collisionTree.gameObject.SetActive(false);
    }

    //Selects a part on in the quiz mode
    void SelectPart()
    {
        // Must run first, because it wraps partSelectionIndex into range before bodyParts is
        // indexed.
        SetBoneMaterial();
        selectedPart = bodyParts[partSelectionIndex];
        selectedPart.Select(false);
        if (viewMode == ViewMode.editor)
        {
            // The entry label is updated only in editor mode.
            EditorUI.instance.SetEntrylabel(partSelectionIndex, bodyParts.Count);
        }
    }

    public void UnSelectAllParts()
    {
        for (int i = 0; i < bodyParts.Count; i++)
        {
            bodyParts[i].DeSelect();
        }
    }

    //Sets the current selection bone material to selected material
    void SetBoneMaterial()
    {
        if (partSelectionIndex < 0)
        {
            // The index wraps at both ends. With 20 children, Previous from 0 goes to 19, and Next
            // from 19 goes to 20, which becomes 0.
            partSelectionIndex = selectedModel.childCount - 1;
        }
        else if (partSelectionIndex == selectedModel.childCount)
        {
            partSelectionIndex = 0;
        }

        selectedModel.GetChild(partSelectionIndex).GetComponent<MeshRenderer>().material = selectedMaterial; 
    }


    //Instead of loading and rendering hundreds of models this is a more viable alternative
    //The internal mesh of the selected part is resolved from the high-fidelity collision models
    //Compared against the transform position. This returns the mesh of the closest unused collision model.
    Mesh GetMesh(Vector3 position)
    {
        // A collision mesh 1000 units or more away never matches, and the method returns null.
        float currentMin = 1000;
        int closestObject = -1;
        for (int i = 0; i < collisionTree.childCount; i++)
        {
            if(used[i])
            {
                
                continue;
            }
            Vector3 objCenter = collisionTree.GetChild(i).GetComponent<MeshRenderer>().bounds.center;
            float distance = Vector3.Distance(objCenter,position);

            if (distance < currentMin)
            {
                closestObject = i;
                currentMin = distance;
            }
        }

        if (closestObject >= 0)
        {
            used[closestObject] = true;
            return collisionTree.GetChild(closestObject).GetComponent<MeshFilter>().sharedMesh;
        }
        return null;
    }

    //Sorts through every label structure on the model and sorts it into the closest body part
    void MatchLabelsAndBones(JSONLabelData labelStructure)
    {
        //Label detection
        bool[] labelUsed = new bool[selectedModel.childCount];
        // A label 100 units or more from every free part is dropped. Each part takes at most one
        // label, and labels claim parts in array order.
        float currentMin = 100;
        int closestPart;
        Vector3 labelTarget = Vector3.zero;

        //If this data is avaiable put it into the body parts
        if (labelStructure != null)
        {       
            for (int i = 0; i < labelStructure.label.Length; i++)
            {
                closestPart = -1;
                currentMin = 100; 

                for(int j = 0; j < bodyParts.Count; j++)
                {
                    if(labelUsed[j])
                    {
                        continue;
                    }
                    
                    float distance = Vector3.Distance(bodyParts[j].center, labelStructure.label[i].GetObjectTarget());

                    if (distance < currentMin)
                    {
                        closestPart = j;
                        currentMin = distance;
                    }
                }

                if(closestPart >= 0)
                {
                    bodyParts[closestPart].InitLabelData(labelStructure.label[i],viewMode);
                    labelUsed[closestPart] = true;
                }
            }
        }
    }

    #region MENUACTIONS
    //When the next button is clicked in the body quiz
    public void NextBoneClick()
    {
        // The old part is deselected before the index moves, so only one part is shown as
        // selected.
        if (selectedPart != null)
        {
            selectedPart.DeSelect();
        }
        partSelectionIndex++;
        
        SelectPart();
    }

    public void PreviousBoneClick()
    {
        if (selectedPart != null)
        {
            selectedPart.DeSelect();
        }

        partSelectionIndex--;

        SelectPart();
    }
    #endregion
}
