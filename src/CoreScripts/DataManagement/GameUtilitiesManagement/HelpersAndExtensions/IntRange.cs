/*
 * Holds a mutable pair of integer bounds, Min and Max.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    public class IntRange
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
