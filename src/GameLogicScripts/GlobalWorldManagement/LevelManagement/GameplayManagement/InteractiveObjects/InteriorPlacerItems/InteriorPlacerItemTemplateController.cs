/*
 * Drives the preview of an interior item the player holds. Every 0.1 s it casts a ray of up to 5
 * units from the screen centre. If the ray hits a matching InteriorPlacer, the preview snaps onto
 * it, turns white and shows a price hint; otherwise it is laid on a grid near the hit point, turns
 * red and the hint is hidden. The placer found last is kept in _currentPlacer, and
 * PlaceInteriorItem buys and places the item only when one is set. Floor heights come from the
 * current location when the tool initializes.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.SoundManagement;
using Firebase.Analytics;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems
{
    public class InteriorPlacerItemTemplateController : ToolBaseController
    {
        #region External Data

        public Vector3 GlobalOrientation = Vector3.up;
        public MeshRenderer[] MaterialRenderer;
        #endregion

        #region Inner Data

        /// <summary>
        /// Floor heights of the current location, scanned from last to first by RoundHeightToFloor.
        /// </summary>
        private List<float> _floorsHeightData;

        /// <summary>
        /// Counts down to the next raycast, limiting raycasts to one per 0.1 s.
        /// </summary>
        private float _timer;

        private InteriorPlacer _currentPlacer;

        #endregion

        #region Behaviour Methods

        protected override void OnInitialize()
        {
            _floorsHeightData = GlobalWorldController.Instance.GameLocationManager.CurrentLocation.FloorsData;
        }

        public override void OnObjectGetFromPull()
        {
            _currentPlacer = null;
            // A pulled template starts with no target and in red, the colour used for a spot
            // without a placer.
            SetTemplateColor(Color.red);
        }

        protected override void OnManualUpdate(float deltaTime)
        {
            _timer -= deltaTime;
            if (_timer <= 0) {
                _timer = 0.1f;

                RaycastHit hit;
                // When the ray hits nothing, the preview position, colour and current placer all
                // stay as they were.
                if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out hit, 5f)) {
                    InteriorPlacer hitInteriorPlacer = hit.collider.GetComponent<InteriorPlacer>();
                    if (hitInteriorPlacer != null && hitInteriorPlacer.IsPlacerForItem(SelectedItem)) {
                        _currentPlacer = hitInteriorPlacer;

                        SetTemplateColor(Color.white);
                        CachedTransform.position = _currentPlacer.transform.position;
                        CachedTransform.eulerAngles = _currentPlacer.transform.eulerAngles;

                        ShowHint(true, $"{SelectedItem.BaseProperties.ShopPrice.Value} $");
                    } else {
                        _currentPlacer = null;

                        Vector3 point = hit.point;
                        // Snaps x and z to 0.05-unit steps: x = 1.23 leaves 1.23 % 0.05 = 0.03, so
                        // about 1.20; C# remainder keeps the sign, so negative values move toward
                        // zero.
                        point.x -= point.x % 0.05f;
                        point.z -= point.z % 0.05f;
                        // Example with floors [0, 3, 6]: a hit at y = 4.2 rounds to 3, and adding
                        // 1 gives 4.
                        point.y = RoundHeightToFloor(point.y) + 1;
                        SetTemplateColor(Color.red);
                        CachedTransform.position = point;
                        CachedTransform.up = GlobalOrientation;

                        ShowHint(false);
                    }
                }
            }
        }

        public void PlaceInteriorItem()
        {
            if (_currentPlacer == null) {
                return;
            }

            // PayPrice decides the purchase; when it returns false nothing is placed and the
            // target placer is kept.
            if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value)) {
                SoundManager.Instance.PlayGameFxForced("money");
                _currentPlacer.PlaceItemHere(SelectedItem);
                // Cleared so a repeated call does nothing until the next raycast finds a placer.
                _currentPlacer = null;

                // The analytics event is logged only when the player isn't on work.
                if (!GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController.IsOnWorkNow()) {
                    FirebaseAnalytics.LogEvent("PlaceItem",
                        new Parameter("item_name", SelectedItem.Names[0]));
                }
            }
        }

        #endregion

        #region Inner Methods

        private void SetTemplateColor(Color color)
        {
            for (int i = 0; i < MaterialRenderer.Length; i++) {
                MeshRenderer child = MaterialRenderer[i];
                Material[] childMaterials = child.materials;
                foreach (Material material in childMaterials) {
                    material.color = color;
                }
            }
        }

        private float RoundHeightToFloor(float height)
        {
            // Returns the last listed floor height strictly below the given height; if none is
            // below, the height comes back unchanged.
            for (int i = _floorsHeightData.Count - 1; i >= 0; i--) {
                if (_floorsHeightData[i] < height) {
                    return _floorsHeightData[i];
                }
            }

            return height;
        }

        #endregion
    }
}
