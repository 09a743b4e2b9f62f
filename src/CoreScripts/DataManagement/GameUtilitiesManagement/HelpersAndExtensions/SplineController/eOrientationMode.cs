/*
 * Two-value enum in which NODE is 0, and so the default, and TANGENT is 1.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.SplineController
{
    public enum eOrientationMode { NODE, TANGENT }
}
