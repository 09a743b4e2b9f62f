/*
 * Three-member enum in which None is 0, so a default value means None.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.SoundAmbienceManagement
{
    public enum PlayerSoundZone
    {
        None,
        House,
        HouseBackyard,
    }
}
