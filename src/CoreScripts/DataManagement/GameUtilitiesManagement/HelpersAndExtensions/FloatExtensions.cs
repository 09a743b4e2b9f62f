/*
 * Tests whether a float lies between min and max, including both ends by default or excluding them
 * when excludeEndpoints is true.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    public static class FloatExtensions
    {
        public static bool InRange(this float value, float min, float max, bool excludeEndpoints = false)
        {
            return excludeEndpoints ? value > min && value < max : value >= min && value <= max;
        }
    }
}
