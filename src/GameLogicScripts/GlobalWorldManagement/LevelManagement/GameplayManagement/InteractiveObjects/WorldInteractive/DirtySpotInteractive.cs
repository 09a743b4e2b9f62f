/*
 * Represents a dirt spot removed by a timed cleaning interaction. StartInteract resets the timer
 * and stores the tool coefficient, and Interact counts down and reports progress. FinishInteract
 * then publishes DestroyDirtySpot carrying the spot and destroys it. The save data is handled by
 * the Data part of this partial class.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public partial class DirtySpotInteractive : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public float InteractTime = 2.0f;

        private string _roomId;
        private float _timer;
        private float _toolCoefficient = 1;
        private Material _targetMaterial;
        private bool _isInteractNow;
        private DirtySpotSaveModel _saveModel;
        
        public int InteractiveType
        {
            get { return 16; }
        }
        
        public string Hint
        {
            get { return "ui-hint_clean_up"; }
        }

        private void Start()
        {
            // Reading renderer.material gives this spot its own material instance, so changes to
            // it do not affect other spots.
            _targetMaterial = GetComponent<MeshRenderer>().material;
        }

        /// <summary>
        /// Start interact with object
        /// </summary>
        public void StartInteract(float coefficient = 1.0f, int interactionType = 0, ItemBase data = null)
        {
            _isInteractNow = true;
            _timer = InteractTime;
            // A coefficient above 1 shortens the cleaning; 2 halves it.
            _toolCoefficient = coefficient;
        }

        /// <summary>
        /// Finish interact
        /// </summary>
        public void FinishInteract()
        {
            _isInteractNow = false;
            // Publishing before Destroy lets listeners receive the spot while it is still live.
            EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, "DestroyDirtySpot", this));
            Destroy(gameObject);
        }

        public void CancelInteract()
        {
            if (_isInteractNow)
            {
                _isInteractNow = false;
            }
        }

        /// <summary>
        /// Interact
        /// </summary>
        /// <param name="deltaTime">Delta time in seconds</param>
        /// <returns>Completion progress, 1 or more when finished</returns>
        public float Interact(float deltaTime)
        {
            // With InteractTime 2 and coefficient 1, a 0.5 second step leaves 1.5 and reports 0.25
            // progress.
            _timer -= deltaTime * _toolCoefficient;
            
            var complete = 1 - _timer / InteractTime;

            // Clamping happens after progress is computed, so the final step may return more than
            // 1.
            if (_timer <= 0)
            {
                _timer = 0;
            }
            else
            {
                DoFade(complete);
            }

            return complete;
        }

        private void DoFade(float percent)
        {
        }
    }
}
