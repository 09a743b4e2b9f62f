/*
 * A button that steps through a list of states on each click and shows each state's sprite and
 * label. SetStates must be called before Initialize, because OnInitialize applies the current
 * state, index 0, from the list. Each click advances CurrentState before the linked view hears of
 * it, so the view reads the new state.
 */
using System.Collections.Generic;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
	public class StateButtonController : UiButtonController {

		public int CurrentState { get; private set; }
		public List<ButtonStateData> StatesList { get; private set; }

        public ButtonStateData GetCurrentStateData()
        {
            return StatesList[CurrentState];
        }

        public void SetStates(List<ButtonStateData> newStates)
		{
			StatesList = newStates;
		}

		protected override void OnInitialize()
		{
		    base.OnInitialize();
		    ApplyState(CurrentState);
		}
		
		protected override void BeforeButtonClicked()
		{
		    base.BeforeButtonClicked();
		    // The index wraps around: with three states, clicks go 0, 1, 2, 0.
		    if (CurrentState == StatesList.Count - 1)
				CurrentState = 0;
			else
				CurrentState += 1;
			
            ApplyState(CurrentState);
		}

		public void ApplyState(int stateIdx)
		{
            CurrentState = stateIdx;

            // stateIdx is not range-checked, so it must lie within StatesList.
            ButtonStateData stateData = StatesList[stateIdx];

            // An empty or null sprite name leaves the current icon unchanged, while the label is
            // always overwritten.
            if(!string.IsNullOrEmpty(stateData.SpriteName))
            	SetIconSprite(stateData.SpriteName);

            SetLabelText(stateData.LabelText);
		}
	}
}
