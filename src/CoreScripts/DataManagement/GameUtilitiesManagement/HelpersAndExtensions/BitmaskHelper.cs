/*
 * Tests, sets and clears bits in an int flags value; IsSet is true if any bit of flag is set, so
 * IsSet(0b0101, 0b0110) is true.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    public static class BitmaskHelper {
        #region Methods

        public static bool IsSet(this int flags, int flag) {
            int areAttributesSet = (int) (flags & (int) (flag));
            return areAttributesSet != 0;
        }

        public static void Set(ref int flags, int flag) {
            flags |= (int) flag;
        }

        public static void Unset(ref int flags, int flag) {
            flags &= ~(int) (flag);
        }

        #endregion
    }
}
