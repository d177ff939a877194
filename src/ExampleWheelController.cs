/*
 * Spins a rigidbody wheel with the Up and Down arrow keys and feeds its spin into a motion blur
 * material. Torque is applied around the local x axis as acceleration, and the x angular velocity,
 * divided by 100 and clamped, becomes the shader's motion amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        /// <summary>
        /// The shader property ID is looked up once and reused every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised to 100 rad/s so sustained torque can keep building spin.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f, 0f, 0f) * acceleration, ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f, 0f, 0f) * acceleration, ForceMode.Acceleration);

        // Send the wheel velocity to the motion blur material
        float speed = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            // Example: an x angular velocity of -20 gives 0.2, and -40 gives 0.4, which clamps to
            // 0.25. Accessing material gives this renderer its own material instance.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(speed, -0.25f, 0.25f));
        }
    }
}
