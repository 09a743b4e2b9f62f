/*
 * A minimal state machine for item controllers. GoTo runs the current state's Exit, switches
 * states, then runs the new state's Enter, and ManualUpdate passes the frame delta to the current
 * state. States are nested ItemControllerState objects, each bound to one machine, that override
 * its empty hooks.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM
{
    public class ItemControllerFsm
    {
        public ItemControllerState CurrentState { get; private set; }
        private readonly ItemControllerState _zeroState;

        public ItemControllerFsm()
        {
            // The zero state is a plain ItemControllerState whose hooks do nothing, so starting in
            // it or returning to it through GoToZeroState adds no effect beyond the previous
            // state's Exit.
            _zeroState = new ItemControllerState(this);

            CurrentState = _zeroState;
        }

        public void GoTo(ItemControllerState newState)
        {
            CurrentState.Exit();
            CurrentState = newState;
            CurrentState.Enter();
        }

        public void ManualUpdate(float deltaTime)
        {
            CurrentState.Update(deltaTime);
        }

        public void GoToZeroState()
        {
            GoTo(_zeroState);
        }

        public class ItemControllerState
        {
            protected readonly ItemControllerFsm _fsm;

            public ItemControllerState(ItemControllerFsm fsm)
            {
                _fsm = fsm;
            }

            public virtual void Enter()
            {
            }

            public virtual void Update(float delta)
            {
            }

            public virtual void Exit()
            {
            }

            public void GoTo(ItemControllerState state)
            {
                _fsm.GoTo(state);
            }

            public virtual void ReceiveNewEvent(string name, object data = null)
            {
            }
        }
    }
}
