/*
 * TemplateBase subclass with no members of its own; ModelsData exposes one shared static instance.
 */
namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
    public class EmptyTemplate : TemplateBase { }
}
