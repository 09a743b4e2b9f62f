/*
 * Evaluates a power curve from (Xa, Ya) to (Xb, Yb): x is clamped to [Xa, Xb], normalized to 0..1,
 * raised to the exponent, then scaled by Yb - Ya and offset by Ya.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    public class PowerEvaluator : EvaluatorBase
    {
        private const float MinP = 0f;
        private const float MaxP = 10000f;

        private readonly float _p;
        private readonly float _dy;

        public PowerEvaluator() : this(Vector2.zero, Vector2.one, 2f)
        {
        }

        public PowerEvaluator(Vector2 ptA, Vector2 ptB, float power = 2f) : base(ptA, ptB)
        {
            // The exponent is kept in 0..10000; with the default of 2 and points (0,0),(1,1),
            // x=0.5 maps to 0.25.
            _p = Mathf.Clamp(power, MinP, MaxP);
            _dy = Yb - Ya;
        }

        public override float Evaluate(float x)
        {
            var xclamped = Mathf.Clamp(x, Xa, Xb);
            var y = _dy * Mathf.Pow((xclamped - Xa) / (Xb - Xa), _p) + Ya;
            return y;
        }
    }
}
