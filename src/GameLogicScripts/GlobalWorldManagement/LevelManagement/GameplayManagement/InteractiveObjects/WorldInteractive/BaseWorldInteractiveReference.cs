/*
 * Forwards each interaction call and property to the IBaseWorldInteractiveObject found on
 * ReferenceObject, so one object's interaction is handled by another object's component.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public class BaseWorldInteractiveReference : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public GameObject ReferenceObject;
        private IBaseWorldInteractiveObject _referenceObject;

        public int InteractiveType
        {
            get { return _referenceObject.InteractiveType; }
        }

        public string Hint
        {
            get { return _referenceObject.Hint; }
        }

        private void Awake()
        {
            // Resolved once in Awake. ReferenceObject must be assigned and carry the interface by
            // then, or each forwarded member dereferences null.
            _referenceObject = ReferenceObject.GetComponent<IBaseWorldInteractiveObject>();
        }

        public void StartInteract(float coefficient = 1.0f, int interactionType = 0, ItemBase data = null)
        {
            _referenceObject.StartInteract(coefficient, interactionType, data);
        }

        public void FinishInteract()
        {
            _referenceObject.FinishInteract();
        }

        public void CancelInteract()
        {
            _referenceObject.CancelInteract();
        }

        public float Interact(float deltaTime)
        {
            return _referenceObject.Interact(deltaTime);
        }
    }
}
