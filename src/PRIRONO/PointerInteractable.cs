/*
 * Highlights an object while the pointer is over it by swapping in highlightMaterial and showing
 * its name through InteractableInfo, then restores both on Blur. isHovering gates TriggerPressed,
 * which only sets clicked.
 */
using UnityEngine;
using DG.Tweening;

namespace PRIRONO
{
	public class PointerInteractable : Interactable
	{

		#region Private Variables
		private Vector3 startingPosition;
		public bool isHovering;
		public bool clicked = false;
		private float baseYPostion;
		#endregion

		#region Public Variables

		#endregion

		private Material regularMaterial;
		[SerializeField]
		private Material highlightMaterial;
		[SerializeField]
		private bool isSelectable;
		private MeshRenderer mRenderer;
		/************************************************************/
		#region Unity Methods

		protected override void Awake()
		{
			base.Awake();
			mRenderer = GetComponent<MeshRenderer>();
			// Kept so Blur can put back the material the object started with.
			regularMaterial = mRenderer.material;

			// Without its MeshCollider a non-selectable object cannot be hit by raycasts, so it
			// never receives Hover.
			if (!isSelectable)
			{
				Destroy(GetComponent<MeshCollider>());
			}
		}

		void Start()
		{
			startingPosition = transform.position;
		}

		void OnDestroy()
		{

		}
		public override void Scan(Vector3 hitPoint)
		{

		}

		void Update()
		{


		}



		#endregion

		/************************************************************/
		#region Public Methods

		public override void Hover()
		{
			// The guard keeps repeated Hover calls from reapplying the material and label.
			if (!isHovering)
			{
				isHovering = true;
				mRenderer.material = highlightMaterial;
				InteractableInfo.instance.SetLabel(gameObject.name);
			}
		}

		void OnTriggerReleased()
		{
			if (clicked)
			{
				// Tweens back over 0.1 s to the position recorded in Start.
				transform.DOMove(startingPosition, 0.1f);
				clicked = false;
			}

		}

		public override void TriggerPressed()
		{
			if (!isHovering)
				return;

			clicked = true;
		}

		public override void Blur()
		{
			isHovering = false;
			mRenderer.material = regularMaterial;
			InteractableInfo.instance.ClearLabel();
		}
		#endregion

		/************************************************************/
	}
}
