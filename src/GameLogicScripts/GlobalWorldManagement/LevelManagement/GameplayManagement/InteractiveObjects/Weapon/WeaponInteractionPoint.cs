/*
 * Unity component for a weapon contact point, holding Inspector-assigned blood and sawdust
 * particle systems and an Emit method that takes an effect type name.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.Weapon
{
    public class WeaponInteractionPoint : MonoBehaviour
    {
        public ParticleSystem BloodFxParticleGen;
        public ParticleSystem SawdustFxParticleGen;

        public void Emit(string emitType)
        {
        }
    }
}
