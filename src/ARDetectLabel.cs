/*
 * Highlights whatever collider the camera looks at. Each frame it casts a 5-unit ray along the
 * camera's forward direction. On a hit it writes the object's name into the label, stores the hit
 * point, and moves the highlight material from the previous collider to the new one. On a miss it
 * parks the dot in front of the camera and restores the old collider's base material. FixedUpdate
 * then keeps the dot at the last hit point while a collider is being tracked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class ARDetectLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private Transform dot;
    [SerializeField] private Transform camera;
    [SerializeField] private Material baseMaterial;
    [SerializeField] private Material highlightMaterial;     // Material used when bone is highlighted.
    [SerializeField] private RectTransform dotHighlight;

    Collider boneCollider;
    Vector3 boneSelectedPosition;
    MeshRenderer boneRenderer;
    private RaycastHit hitInfo;

    void Start() {
        
    }

    void FixedUpdate() {
        // Unity's bool test is also false for a destroyed collider, so the dot is not moved onto a
        // stale point.
        if (boneCollider)
        {
            dot.position = boneSelectedPosition;
        }
    }

    // Update is called once per frame
    void Update() {
        Ray ray = new Ray(this.camera.position, this.camera.forward);

        // Hits farther than 5 units are treated as a miss.
        if (Physics.Raycast(ray, out hitInfo, 5.0f)) {
            Debug.DrawLine(this.camera.position, hitInfo.point, Color.green);
            Debug.DrawLine(this.camera.position, this.camera.position + this.camera.forward.normalized * 3, Color.green);

            label.text = string.Format("{0}", hitInfo.collider.transform.name);
            boneSelectedPosition = hitInfo.point;

            // Materials are only swapped when the target changes, so staying on one bone does not
            // reassign them every frame.
            if (boneCollider != hitInfo.collider) {
                if (boneCollider != null) {
                    boneCollider.GetComponent<MeshRenderer>().material = baseMaterial;
                }
               
                boneCollider = hitInfo.collider;
                // The hit object must carry a MeshRenderer for the material swap to work; the dot
                // grows to 0.1 over 0.2 s.
                boneCollider.GetComponent<MeshRenderer>().material = highlightMaterial;
                dot.DOScale(.1f, .2f);
            }
        } else {
            Debug.DrawLine(this.camera.position, this.camera.position + this.camera.forward.normalized * 3, Color.red);
            // At 6 units the dot sits just past the ray's 5-unit reach.
            dot.position = this.camera.position + this.camera.forward.normalized * 6;
            if (boneCollider != null) {
                boneCollider.GetComponent<MeshRenderer>().material = baseMaterial;
                // The dot shrinks back only when something was highlighted before, so a run of
                // misses does not restart the tween.
                dot.DOScale(.075f, .2f);
            }
            
            boneCollider = null;
        }
    }
}
