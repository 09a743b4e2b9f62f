/*
 * Holds the shared pose state of a world object (a location, a local pose and a global pose) and a
 * broadcaster through which views hear of it. The world controller and its entity manager are
 * captured at construction. The local setters derive GlobalPosition from CurrentLocation, so a
 * location must be set first, either by SetCurrentPlace or by the three-argument
 * UpdateLocalPosition. ManualUpdate runs the subclass hook and then publishes the tick, and
 * ManualDestroy only publishes a destroy event for listeners to act on.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities
{
    public class GlobalObjectController
    {
        protected GlobalWorldController _globalWorldController;
        protected GlobalEntityManager _globalEntitiesManager;

        public GlobalObjectController(GlobalWorldController globalWorldController)
        {
            _globalWorldController = globalWorldController;
            // The entity manager is read once here, so a later change to the world controller's
            // EntityManager property is not seen by this object.
            _globalEntitiesManager = _globalWorldController.EntityManager;

            ModelViewEventBroadcaster = new ModelViewEventBroadcaster();
        }

        public ModelViewEventBroadcaster ModelViewEventBroadcaster { get; private set; }
        public Vector3 GlobalPosition { get; protected set; }
        public Vector3 GlobalRotation { get; protected set; }
        public GameLocation CurrentLocation { get; protected set; }
        public Vector3 LocalPosition { get; protected set; }
        public Vector3 LocalRotation { get; protected set; }


        public void ManualDestroy()
        {
            ModelViewEventBroadcaster.Publish("on_manual_destroy");
        }

        /// <summary>
        /// Sets the global pose directly, with no location lookup. A later UpdateLocalPosition with
        /// a changed pose overwrites GlobalPosition but leaves GlobalRotation as set here.
        /// </summary>
        public void SetGlobalPosition(Vector3 globalPosition, Vector3 globalRotation)
        {
            GlobalPosition = globalPosition;
            GlobalRotation = globalRotation;
        }

        public void UpdateLocalPosition(Vector3 localPosition, Vector3 localRotation)
        {
            // prevent lot of view updates when position hadn't cheanged.
            if ((LocalPosition == localPosition) && (LocalRotation == localRotation)) return;

            // Unity's Vector3 equality is approximate, so tiny jitters are skipped as well. The
            // stored rotation is the constrained one.
            LocalPosition = localPosition;
            LocalRotation = GameHelper.ConstrainRotationTo180Deg(localRotation);

            // Only the position is mapped to global space, and GlobalRotation keeps its previous
            // value. CurrentLocation must be non-null here.
            GlobalPosition = CurrentLocation.LocalToGlobalPosition(LocalPosition);
        }

        public void UpdateLocalPosition(GameLocation gameLocation, Vector3 localPosition, Vector3 localRotation)
        {
            CurrentLocation = gameLocation;
            UpdateLocalPosition(localPosition, localRotation);
        }

        public void SetCurrentPlace(GameLocation gameLocation)
        {
            CurrentLocation = gameLocation;
        }

        public void ManualUpdate(float deltaTime)
        {
            OnManualUpdate(deltaTime);
            // The hook runs first, so subscribers see the state it produced.
            ModelViewEventBroadcaster.Publish("on_manual_update", deltaTime);
        }

        protected virtual void OnManualUpdate(float deltaTime)
        {
        }

        public GlobalWorldController GetWorldController()
        {
            return _globalWorldController;
        }
    }
}
