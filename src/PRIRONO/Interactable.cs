using UnityEngine;

namespace PRIRONO
{
    /// <summary>
    /// Base of a interactable object within the Small hand project
    /// 
    /// This script defines the ways that a player can interact with the object
    /// 
    /// </summary>
    public abstract class Interactable : MonoBehaviour
    {
        #region Fields

        /// <summary>Primary interaction type of the interactable</summary>
        [SerializeField]
        public InteractionType interactionType;

        #endregion

        #region Methods

        /// <summary>
        /// Reaction to an input detected on the trigger
        /// </summary>
        public abstract void TriggerPressed();

        /// <summary>
        /// Called when the pointer or ray leaves the object, undoing what Hover did.
        /// </summary>
        public abstract void Blur();

        /// <summary>
        /// Reaction for a raycast collider hover
        /// </summary>
        public abstract void Hover();

        /// <summary>
        /// Reaction to a scan at the given hit point
        /// </summary>
        public abstract void Scan(Vector3 hitPoint);

        /// <summary>
        /// Puts every interactable on layer 9, presumably so raycasts can filter for it; overrides
        /// must call base.Awake to keep this.
        /// </summary>
        protected virtual void Awake() {

            gameObject.layer = 9;

        }
        #endregion
    }
}
