/*
 * Three-value enum in which AUTO is 0, AUTOCLOSED is 1 and EXPLICIT is 2.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.SplineController
{
    public enum eEndPointsMode { AUTO, AUTOCLOSED, EXPLICIT }
}
