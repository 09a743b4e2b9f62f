using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    /// <summary>
    /// A curve defined by two points, A and B. The points are kept as given, so subclasses that
    /// clamp x between Xa and Xb expect Xa &lt;= Xb.
    /// </summary>
    public abstract class EvaluatorBase : IEvaluator
    {
        protected EvaluatorBase(Vector2 ptA, Vector2 ptB)
        {
            Xa = ptA.x;
            Ya = ptA.y;
            Xb = ptB.x;
            Yb = ptB.y;
        }

        public float Xa { get; private set; }
        public float Ya { get; private set; }
        public float Xb { get; private set; }
        public float Yb { get; private set; }

        public abstract float Evaluate(float x);
    }
}
