/*
 * Two-value enum in which ONCE is 0, and so the default, and LOOP is 1.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.SplineController
{
    public enum eWrapMode { ONCE, LOOP }
}
