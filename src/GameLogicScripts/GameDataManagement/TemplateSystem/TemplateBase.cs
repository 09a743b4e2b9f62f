// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
	/// <summary>
	/// Has no members, so deriving from it adds no behaviour.
	/// </summary>
	public abstract class TemplateBase
	{
	}
}
