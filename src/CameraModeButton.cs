/*
 * Cycles the camera control mode on each click, swapping the button sprite and toggling the
 * BodyQuiz lean camera mover to match the new mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CameraModeButton : MonoBehaviour {

    /// <summary>
    /// Public, so the starting mode can be set in the Inspector; none is handled like move on the
    /// first click.
    /// </summary>
    public CameraMode mode;

    public Sprite rotate;
    public Sprite move;

    Image sprite;
    Button button;

	void Start () {

		button = transform.GetComponent<Button> ();

		button.onClick.AddListener (OnClick);
		sprite = transform.GetComponent<Image> ();

	}

    void OnClick()
    {

        // Goes from none to rotate, then switches between rotate and move.
        if (mode == CameraMode.none || mode == CameraMode.move)
        {

            mode = CameraMode.rotate;

            sprite.sprite = rotate;

            BodyQuiz.instance.leanCamMove.enabled = false;

        }
        else if (mode == CameraMode.rotate)
        {

            mode = CameraMode.move;

            sprite.sprite = move;

            BodyQuiz.instance.leanCamMove.enabled = true;

            // Leaving rotate clears the EditorModels rotating flag so it isn't left set while in
            // move mode.
            EditorModels.instance.isRotating = false;

        }

    }

}
