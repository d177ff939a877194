/*
 * Casts a ray from this transform each frame to find where it points and which Interactable it is
 * over, and sends Hover, Blur and Scan calls to that object. Update first runs UpdateLine, which
 * sets the ray length Distance from the selected body type, then UpdatePointerStatus, whose
 * raycast reuses that length. The hovered object is kept in currentInteractable between frames.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace PRIRONO
{
	public class Pointer : MonoBehaviour
	{
		#region Variables and Components
		[SerializeField]
		private LineRenderer lineRenderer;
		[SerializeField]
		private TextMeshProUGUI controllerLabel;

		/// <summary>
		/// Invoked at the end of every Update with the ray end point and the hovered Interactable,
		/// which is null when nothing is hovered.
		/// </summary>
		public UnityAction<Vector3, Interactable> OnPointerUpdate;

		private Transform currentOrigin;
		private Interactable currentInteractable;
		public float Distance = 8f;
		[SerializeField]
		private LayerMask EverythingMask = 0;
		[SerializeField]
		private LayerMask IneractableMask = 0;

		private Interactable scanningForInteractable;
		public static Vector3 hitPosition;
		private Vector3 hitNormal;
		#endregion

		/************************************************************/
		#region Unity Methods
		private void Awake()
		{

		}

		void Start()
		{
			currentOrigin = this.transform;
			lineRenderer.enabled = false;
		}
		void Update()
		{
			// Order matters: UpdateLine sets Distance, which the interactable raycast below uses
			// as its length.
			Vector3 p = UpdateLine();
			scanningForInteractable = UpdatePointerStatus();

			if (scanningForInteractable == null || scanningForInteractable != currentInteractable)
			{
				// Blurs the previous object as soon as the ray leaves it or moves to another,
				// before the new one gets Hover.
				if (currentInteractable != null && currentInteractable != scanningForInteractable)
				{
					currentInteractable.Blur();
					currentInteractable = null;
				}
			}
			if (scanningForInteractable != null)
			{
				if (scanningForInteractable != currentInteractable)
				{
					currentInteractable = scanningForInteractable;
					currentInteractable.Hover();
				}
				currentInteractable.Scan(p);
			}
			if (OnPointerUpdate != null)
				OnPointerUpdate(p, currentInteractable);
		}
		#endregion

		/************************************************************/
		#region Public Methods

		#endregion

		/************************************************************/
		#region Private Methods
		private Vector3 UpdateLine()
		{
			if (EditorModels.instance.selectedBodyType == BodyTypes.skeleton || EditorModels.instance.selectedBodyType == BodyTypes.muscle)
			{
				var headPos = this.transform.position + this.transform.forward * 10;
				// Zeroing z projects the point 10 units ahead onto the z = 0 plane; from (0,0,-5)
				// facing +z that point is (0,0,0), giving Distance 5.
				headPos.z = 0;
				Distance = Vector3.Distance(this.transform.position, headPos);

				//HIT 
				var hit = CreateRayCast(EverythingMask);

				if (!currentOrigin)
				{
					return Vector3.zero;
				}

				Vector3 endPosition = currentOrigin.position + (currentOrigin.forward * Distance);
				if (hit.collider != null)
				{
					endPosition = hit.point;
					hitNormal = hit.normal;
				}
				return endPosition;
			}
			else
			{
				// For other body types the ray length is zero, so neither raycast can hit and
				// nothing gets hovered.
				Distance = 0;
				return transform.position;
			}
		}

		private Interactable UpdatePointerStatus()
		{
			var hit = CreateRayCast(IneractableMask);
			if (hit.collider)
			{
				return hit.collider.gameObject.GetComponent<Interactable>();
			}
			else
			{
				return null;
			}
		}

		private RaycastHit CreateRayCast(int layer)
		{
			RaycastHit hit;
			if (currentOrigin)
			{
				Ray ray = new Ray(currentOrigin.position, currentOrigin.forward);
				Physics.Raycast(ray, out hit, Distance, layer);
				return hit;
			}
			else
			{
				return new RaycastHit();
			}
		}

		private void SetLineColor()
		{
			if (!lineRenderer)
			{
				return;
			}

			Color endColor = Color.white;
			endColor.a = 0;
			lineRenderer.endColor = endColor;
		}

		private void ProcessTouchPadDown()
		{
			if (!currentInteractable)
			{
				return;
			}

			currentInteractable.TriggerPressed();
		}

		private void ProcessTouchPadUp()
		{
		}
		#endregion
	}
}
