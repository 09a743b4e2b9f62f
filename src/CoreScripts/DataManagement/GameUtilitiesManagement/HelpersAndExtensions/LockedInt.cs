/*
 * Stores an integer as the text of value + GameUtilitiesManager.RandomInt and subtracts RandomInt
 * again on read. An unset instance returns 0 and stores RandomInt's text, which decodes to 0
 * against the same RandomInt.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    public class LockedInt
    {
        private string _value;
        public int Value
        {
            get
            {
                if (string.IsNullOrEmpty(_value))
                {
                    _value = GameUtilitiesManager.RandomInt.ToString();
                    return 0;
                }
                else
                {
                    return int.Parse(_value) - GameUtilitiesManager.RandomInt;
                }
            }
            set
            {
                _value = (value + GameUtilitiesManager.RandomInt).ToString();
            }
        }
    }
}
