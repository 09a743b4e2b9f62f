using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.Effects
{
    /// <summary>
    /// Full-screen effects of the player's view and the bullet tracer particles. Drawing is not
    /// done here, so the effects hold only their references.
    /// </summary>
    public class ScreenEffectsController : MonoBehaviour
    {
        /// <summary>
        /// Particle system for shot tracers, set on the player prefab; null when the prefab has
        /// none.
        /// </summary>
        public ParticleSystem BulletTracer;

        public void Initialize(PlayerViewController player)
        {
        }

        /// <summary>
        /// Called every frame by the player's camera effects. There is no running effect to
        /// advance, since nothing is drawn.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
        }
    }
}
