using System;
using UnityEngine;
namespace CoreScripts.DataManagement.GameUtilitiesManagement.FiniteStateMachine
{
    /// <summary>
    ///     Generic shared Finite State Machine
    /// </summary>
    public abstract class FiniteStateMachine
    {
        /// <summary>
        /// Starts in ZeroState so the first GoTo can call Exit without a null check.
        /// </summary>
        protected FsmBaseState _state = new ZeroState();

        /// <summary>
        ///     Action to report state changes
        /// </summary>
        protected Action<FiniteStateMachine> OnStateChanged;

        /// <summary>
        /// mainObject is handed to every state as its StateParams.
        /// </summary>
        protected FiniteStateMachine(MonoBehaviour mainObject)
        {
            StateParams = mainObject;
        }

        /// <summary>
        ///     Current actual FSM state
        /// </summary>
        public FsmBaseState CurrentState => _state;

        protected MonoBehaviour StateParams { get; set; }

        /// <summary>
        ///     Go to next state by state type
        /// </summary>
        /// <typeparam name="TStateType"></typeparam>
        public void GoTo<TStateType>() where TStateType : FsmBaseState, new()
        {
            // Builds a fresh instance on every jump; state objects are never reused.
            var state = new TStateType();
            GoTo(state);
        }

        /// <summary>
        ///     Go to next state
        /// </summary>
        /// <param name="newState"></param>
        public void GoTo(FsmBaseState newState)
        {
            // The old state exits before the swap. The new state gets StateParams and Fsm before
            // Initialize so that Initialize can use them.
            _state.Exit();
            _state = newState;
            _state.StateParams = StateParams;
            _state.Fsm = this;
            _state.Initialize();
            // Listeners run after Initialize but before Enter, and CurrentState already returns
            // the new state.
            if (OnStateChanged != null) OnStateChanged(this);
            _state.Enter();
        }

        /// <summary>
        ///     Get type of current state
        /// </summary>
        public Type CurrentStateType => _state.GetType();

        /// <summary>
        ///     Fsm activation method (overridden in child FSM)
        /// </summary>
        public abstract void Activate();

        /// <summary>
        ///     Zero state placeholder
        /// </summary>
        public class ZeroState : FsmBaseState
        {
            public override void Enter()
            {
            }

            public override void Exit()
            {
            }
        }
    }
}
