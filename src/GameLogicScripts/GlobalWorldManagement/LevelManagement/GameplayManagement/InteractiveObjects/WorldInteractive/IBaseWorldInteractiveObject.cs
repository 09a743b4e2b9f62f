using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// Interaction types are plain ints; StartInteract defaults to coefficient 1, type 0 and null
    /// data, and Interact returns a float for each deltaTime step.
    /// </summary>
    public interface IBaseWorldInteractiveObject
    {
        int InteractiveType { get; }
        string Hint { get; }
        void StartInteract(float coefficient = 1, int interactionType = 0, ItemBase data = null);
        void FinishInteract();
        void CancelInteract();
        float Interact(float deltaTime);
    }
}
