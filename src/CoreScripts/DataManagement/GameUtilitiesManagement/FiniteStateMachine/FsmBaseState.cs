using UnityEngine;
namespace CoreScripts.DataManagement.GameUtilitiesManagement.FiniteStateMachine
{
    /// <summary>
    ///     Base finite state machine state
    /// </summary>
    public abstract class FsmBaseState
    {
        /// <summary>
        ///     State parameters
        /// </summary>
        public MonoBehaviour StateParams;

        /// <summary>
        ///     State FSM Reference
        /// </summary>
        public FiniteStateMachine Fsm;

        /// <summary>
        ///     State change initialize
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        ///     State change Enter
        /// </summary>
        public virtual void Enter()
        {
        }

        /// <summary>
        ///     Optional Update function
        /// </summary>
        /// <param name="delta"></param>
        public virtual void ManualUpdate(float delta)
        {
        }

        /// <summary>
        ///     State change Exit
        /// </summary>
        public virtual void Exit()
        {
        }

        /// <summary>
        ///     State Fsm jump
        /// </summary>
        /// <typeparam name="TStateType"></typeparam>
        public void GoTo<TStateType>() where TStateType : FsmBaseState, new()
        {
            // Fsm is set only by FiniteStateMachine.GoTo. Before that it is null and this call
            // throws.
            Fsm.GoTo<TStateType>();
        }

        /// <summary>
        ///     State Fsm jump
        /// </summary>
        public void GoTo(FsmBaseState state)
        {
            // Runs the calling state's Exit first. Code after this call runs with the state
            // already replaced.
            Fsm.GoTo(state);
        }
    }
}
