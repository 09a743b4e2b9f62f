/*
 * Returns 1 once x / Xb reaches the clamped threshold and 0 below it, ignoring Xa and both y
 * values; with Xb=1 and threshold 0.5, x=0.5 gives 1 and x=0.49 gives 0.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    public class StepEvaluator : EvaluatorBase
    {
        private readonly float _xThreshold;

        public StepEvaluator() : this(Vector2.zero, Vector2.one, 0.5f)
        {
        }

        public StepEvaluator(Vector2 ptA, Vector2 ptB, float xThreshold) : base(ptA, ptB)
        {
            _xThreshold = Mathf.Clamp01(xThreshold);
        }

        public override float Evaluate(float x)
        {
            var y = x / Xb >= _xThreshold ? 1f : 0f;
            return y;
        }
    }
}
