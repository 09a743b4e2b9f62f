namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerSkills
{
    using UnityEngine;

    /// <summary>
    /// Player skill class
    /// </summary>
    public class PlayerSkill
    {
        /// <summary>
        /// Template for skill
        /// </summary>
        public PlayerSkillTemplate SkillTemplate;

        /// <summary>
        /// Current skill value
        /// </summary>
        public float Value;

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PlayerSkill(PlayerSkillTemplate template, float value = 0)
        {
            SkillTemplate = template;
            Value = value;
        }

        #endregion

        /// <summary>
        /// Adds the experience.
        /// </summary>
        /// <param name="exp">The exp.</param>
        public void AddExperience(float exp)
        {
            // Only the upper bound is enforced. A negative exp lowers Value with no floor.
            // Example: with no explicit cap, 95 + 10 gives 100.
            Value += exp;
            if (SkillTemplate.MaxSkillPoints > 0)
                Value = Mathf.Min(Value, SkillTemplate.MaxSkillPoints);
            else
                Value = Mathf.Min(Value, 100);
        }
    }
}
