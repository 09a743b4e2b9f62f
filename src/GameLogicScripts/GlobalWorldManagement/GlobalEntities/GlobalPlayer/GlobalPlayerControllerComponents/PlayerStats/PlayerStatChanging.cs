namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats
{
	using System;

	/// <summary>
	/// Player stat changing.
	/// </summary>
	public class PlayerStatChanging
	{
		/// <summary>
		/// Stat name
		/// </summary>
		public string StatName;

		/// <summary>
		/// Stat name for localization
		/// </summary>
		public string StatNameLocalized;

		/// <summary>
		/// Stat icon name
		/// </summary>
		public string StatIcon;

		/// <summary>
		/// Min stat value
		/// </summary>
		public float MinValue;

		/// <summary>
		/// Low stat value
		/// </summary>
		public float LowValue;

		/// <summary>
		/// Max stat value
		/// </summary>
		public float MaxValue;

		/// <summary>
		/// Stat default value
		/// </summary>
		public float DefaultValue;

		/// <summary>
		/// Stat base change speed for second
		/// </summary>
		public float BaseChangeSpeed;

		/// <summary>
		/// Stat current state
		/// </summary>
		public PlayerStatState CurrentState;

		/// <summary>
		/// Occurs when on stat change
		/// </summary>
		public Action<PlayerStatState> OnStateChange;

		#region constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public PlayerStatChanging(string statName, JSONObject mainStats)
		{
			// If the stat name is missing from mainStats, every value stays 0 and CurrentState
			// keeps its default.
			StatName = statName;
			if (mainStats.HasField(StatName))
			{
				var data = mainStats[StatName];
				StatNameLocalized = data["localized_name"].str;
				StatIcon = data["icon"].str;
				MinValue = data["min_value"].n;
				MaxValue = data["max_value"].n;
				LowValue = data["low_value"].n;
				DefaultValue = data["default_value"].n;
				BaseChangeSpeed = data["change_speed"].n;
				// The first check runs before anyone can subscribe, so the initial state is set
				// without reaching any later listener.
				_currentValue = DefaultValue;
				CheckValue();
			}
		}

		#endregion

		#region Logic

		private float _currentValue;

		/// <summary>
		/// Current stat value
		/// </summary>
		public float CurrentValue
		{
			get => _currentValue;
			// Assigning the value goes through CheckValue, so it is clamped and the state is
			// updated just like UpdateStat.
			set
			{
				_currentValue = value;
				CheckValue();
			}
		}

		/// <summary>
		/// Updates stat by change amount
		/// </summary>
		public void UpdateStat(float changeAmount)
		{
			_currentValue += changeAmount;
			CheckValue();
		}

		/// <summary>
		/// Updates stat on deltatime (used base stat change speed)
		/// </summary>
		/// <param name="deltaTime">The delta time.</param>
		public void UpdateOnTime(float deltaTime)
		{
			// A positive change speed drains the stat over time. Example: a speed of 0.5 with a
			// deltaTime of 2 removes 1.
			_currentValue -= deltaTime * BaseChangeSpeed;
			CheckValue();
		}

		/// <summary>
		/// Checks the value and update state
		/// </summary>
		private void CheckValue()
		{
			// Three bands: at or below Min the value clamps to Min and the state is Zero; above
			// Min up to Low the state is Low; above Low the value clamps to Max and the state is
			// Normal. Example: with min 0, low 20 and max 100, a value of 15 is Low and 120
			// becomes 100 and Normal.
			if (_currentValue <= MinValue)
			{
				_currentValue = MinValue;
				// The event fires only on a transition, never on repeated values within the same
				// band.
				if (CurrentState != PlayerStatState.Zero)
				{
					CurrentState = PlayerStatState.Zero;
					SendStateUpdate();
				}
			}
			else if (_currentValue > MinValue && _currentValue <= LowValue)
			{
				if (CurrentState != PlayerStatState.Low)
				{
					CurrentState = PlayerStatState.Low;
					SendStateUpdate();
				}
			}
			else if (_currentValue > LowValue)
			{
				if (_currentValue > MaxValue)
				{
					_currentValue = MaxValue;
				}

				if (CurrentState != PlayerStatState.Normal)
				{
					CurrentState = PlayerStatState.Normal;
					SendStateUpdate();
				}
			}
		}

		/// <summary>
		/// Sends the state update.
		/// </summary>
		private void SendStateUpdate()
		{
			OnStateChange?.Invoke(CurrentState);
		}
		#endregion
		
		
	}
}
