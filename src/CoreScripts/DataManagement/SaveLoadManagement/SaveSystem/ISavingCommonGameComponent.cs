/*
 * Contract for a component that returns its name, returns its save data as a string, and gets and
 * sets a dirty flag.
 */
namespace CoreScripts.DataManagement.SaveLoadManagement.SaveSystem
{
    public interface ISavingCommonGameComponent
    {
        string GetComponentName();
        string GetSaveData();

        bool IsDirty();
        void SetDirty(bool isDirty);
    }
}
