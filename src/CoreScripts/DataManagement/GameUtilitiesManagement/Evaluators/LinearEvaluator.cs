/*
 * Evaluates the line through (Xa, Ya) and (Xb, Yb), with the slope computed once and the result
 * clamped to 0..1: for (0,0) and (2,1), x=1 gives 0.5 and x=5 gives 2.5, which is clamped to 1.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    public class LinearEvaluator : EvaluatorBase
    {
        private readonly float _dyOverDx;

        public LinearEvaluator() : this(Vector2.zero, Vector2.one)
        {
        }

        public LinearEvaluator(Vector2 ptA, Vector2 ptB) : base(ptA, ptB)
        {
            _dyOverDx = (Yb - Ya) / (Xb - Xa);
        }

        public override float Evaluate(float x)
        {
            var y = Mathf.Clamp01(Ya + _dyOverDx * (x - Xa));
            return y;
        }
    }
}
