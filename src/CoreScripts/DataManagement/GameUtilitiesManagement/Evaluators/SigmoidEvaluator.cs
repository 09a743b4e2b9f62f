using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    public class SigmoidEvaluator : EvaluatorBase
    {
        // Steepness at exactly -1 or 1 divides by zero, so it is kept just inside.
        private const float MinK = -0.9999f;
        private const float MaxK = 0.9999f;

        private readonly float _k;
        private readonly float _dy;

        public SigmoidEvaluator(Vector2 ptA, Vector2 ptB, float steepness) : base(ptA, ptB)
        {
            // Steepness 0 gives the straight line from A to B. Negative values give an S shape
            // that is flat near A and B and steep in the middle; positive values give the opposite
            // shape, steep near A and B and flat in the middle.
            _k = Mathf.Clamp(steepness, MinK, MaxK);
            _dy = Yb - Ya;
        }

        public override float Evaluate(float x)
        {
            // x is clamped to the A..B span and mapped to t in -1..1. The curve
            // s = t(1 - k) / (k - 2k|t| + 1) keeps s(-1) = -1, s(0) = 0 and s(1) = 1, so A and B are
            // always hit exactly. For example, A(0,1), B(1,0.5) and k = -0.539 give 1 at x = 0,
            // 0.75 at x = 0.5 and 0.5 at x = 1.
            var xclamped = Mathf.Clamp(x, Xa, Xb);
            var t = 2f * (xclamped - Xa) / (Xb - Xa) - 1f;
            var s = t * (1f - _k) / (_k - 2f * _k * Mathf.Abs(t) + 1f);
            var y = Ya + _dy * (s + 1f) * 0.5f;
            return y;
        }
    }
}
