/*
 * Declares the same four members as ISavingCommonGameComponent but as a separate type, so
 * implementing one does not satisfy the other.
 */
namespace CoreScripts.DataManagement.SaveLoadManagement.SaveSystem
{
    public interface ISavingGameLocationComponent
    {
        string GetComponentName();
        string GetSaveData();

        bool IsDirty();
        void SetDirty(bool isDirty);
    }
}
