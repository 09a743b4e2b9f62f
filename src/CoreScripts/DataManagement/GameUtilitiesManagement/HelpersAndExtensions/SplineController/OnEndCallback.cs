/*
 * Declares a delegate type that takes no parameters and returns void.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.SplineController
{
    public delegate void OnEndCallback();
}
