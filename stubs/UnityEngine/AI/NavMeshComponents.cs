// Stand-in for Unity's UnityEngine.AI.NavMeshAgent and the NavMesh components package's NavMeshModifier and NavMeshModifierVolume
// (engine not available here): data only; the modifiers list themselves while enabled, as the bakers read them.
namespace UnityEngine.AI
{
    using System.Collections.Generic;

    /// <summary>
    /// An agent that walks the navigation mesh; here it only marks its object.
    /// </summary>
    public sealed class NavMeshAgent : Behaviour
    {
    }

    public class NavMeshModifier : MonoBehaviour
    {
        private static readonly List<NavMeshModifier> Active = new List<NavMeshModifier>();

        /// <summary>
        /// Agent type ids this modifier applies to; -1 stands for all.
        /// </summary>
        public List<int> affectedAgents = new List<int> { -1 };

        public bool overrideArea;

        public int area;

        public bool ignoreFromBuild;

        /// <summary>
        /// The enabled modifiers, in the order they were enabled.
        /// </summary>
        public static List<NavMeshModifier> activeModifiers
        {
            get { return Active; }
        }

        private void OnEnable()
        {
            if (!Active.Contains(this))
                Active.Add(this);
        }

        private void OnDisable()
        {
            Active.Remove(this);
        }

        public bool AffectsAgentType(int agentTypeID)
        {
            return affectedAgents.Contains(-1) || affectedAgents.Contains(agentTypeID);
        }
    }

    public class NavMeshModifierVolume : MonoBehaviour
    {
        private static readonly List<NavMeshModifierVolume> Active = new List<NavMeshModifierVolume>();

        /// <summary>
        /// The box, in the object's own space.
        /// </summary>
        public Vector3 size = new Vector3(4f, 3f, 4f);

        public Vector3 center = new Vector3(0f, 1f, 0f);

        public int area;

        /// <summary>
        /// The enabled volumes, in the order they were enabled.
        /// </summary>
        public static List<NavMeshModifierVolume> activeModifiers
        {
            get { return Active; }
        }

        private void OnEnable()
        {
            if (!Active.Contains(this))
                Active.Add(this);
        }

        private void OnDisable()
        {
            Active.Remove(this);
        }
    }
}
