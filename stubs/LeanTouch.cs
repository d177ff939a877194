// Plain stand-in for Lean Touch's camera controls, written from what the scripts use: a one-finger drag moves the
// camera, a two-finger pinch zooms it.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanCameraMove : MonoBehaviour
    {
        // World units the camera moves for one pixel of drag.
        const float Sensitivity = 0.01f;

        public bool hasMoved { get; private set; }

        public bool IsPanning() => Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved;

        void Update()
        {
            if (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Began) hasMoved = false;
            if (!IsPanning()) return;
            Vector2 delta = Input.GetTouch(0).deltaPosition;
            transform.position = transform.position - (transform.right * delta.x + transform.up * delta.y) * Sensitivity;
            hasMoved = true;
        }
    }

    public class LeanCameraZoom : MonoBehaviour
    {
        public float Zoom = 60f;

        public bool hasZoomed { get; private set; }

        void Update()
        {
            if (Input.touchCount == 0) hasZoomed = false;
            if (Input.touchCount == 2)
            {
                UnityEngine.Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
                float now = Vector3.Distance(a.position, b.position);
                float before = Vector3.Distance((Vector3)a.position - a.deltaPosition, (Vector3)b.position - b.deltaPosition);
                if (now > 0 && before > 0 && now != before)
                {
                    Zoom *= before / now;
                    hasZoomed = true;
                }
            }
            GetComponent<Camera>().fieldOfView = Zoom;
        }
    }
}
