/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects 
{
    public class TestPrefabManager : MonoBehaviour
    {
	
    }
}
