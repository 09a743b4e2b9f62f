namespace CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators
{
    /// <summary>
    /// Maps an input value to an output value along a curve.
    /// </summary>
    public interface IEvaluator
    {
        float Evaluate(float x);
    }
}
