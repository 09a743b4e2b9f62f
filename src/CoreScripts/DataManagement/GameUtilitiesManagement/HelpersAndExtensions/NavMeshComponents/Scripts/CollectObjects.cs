/*
 * Enum with three values, numbered 0 to 2 in the order written.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.NavMeshComponents.Scripts
{
    public enum CollectObjects { All, Volume, Children }
}
