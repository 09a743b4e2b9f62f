using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    /// <summary>
    /// this component help to control player movement
    /// </summary>
    public class PlayerMovementController : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Upper end of the rotation lerp. A full-strength input turns 7 times faster than a faint
        /// one.
        /// </summary>
        private const float RotationSpeedMultiplier = 7f;

        private const float MoveSpeedMultiplier = 10;
        private const float FullRotationValue = 60; //  Мы не будем уменьшать скорость, чтобы мы могли поворачиваться сильнее если нужно
        private const float BackMoveCoefficient = 0.1f;

        private const int MinimumY = -70;
        private const int MaximumY = 70;

        private CharacterController _characterController;
        private Transform _cachedTransform;
        private PlayerViewController _playerViewController;
        private Vector3 _moveInputVector = new Vector3(0f, 0f, 0f);
        private Vector3 _moveDirectionPlayer = new Vector3(0f, 0f, 0f);
        private Vector2 _constantRotationValue = Vector2.zero;
        private float _stepSoundTime;
        [HideInInspector] public float RotationHorizontal;
        [HideInInspector] public float RotationVertical;
        private float _jumpVelocity;
        private Vector3 _playerPosChange;
        private Vector3 _playerPosPrev;
        private Vector3 _rotationValue;

        public Transform CameraPivot;
        public float RunMultiplier = 2f;
        [HideInInspector] public float KickbackVertical;
        [HideInInspector] public float KickbackHorizontal;
        public Action<bool> RunModeChanged;

        public PlayerLockState LockState { get; set; }

        /// <summary>
        /// this mode need for move forward with RunMultiplier
        /// </summary>
        public bool RunMode { get; set; }

        public bool Jump { get; set; }

        public float Speed { get; set; }

        public float SensivityMult { get; set; }

        /// <summary>
        /// Needs a CharacterController and a PlayerViewController on the same object.
        /// ResetPrevPosition reads the view controller, so it must be fetched first. Yaw is seeded
        /// from the current rotation so the first frame does not snap.
        /// </summary>
        public void Initialize()
        {
            Speed = 4f;
            _characterController = GetComponent<CharacterController>();
            _playerViewController = GetComponent<PlayerViewController>();
            _cachedTransform = transform;
            RotationHorizontal = _cachedTransform.rotation.eulerAngles.y;
            ResetPrevPosition();
            EventBus.Instance.Subscribe(Topic.PlayerEvents, this);
        }

        public void SetOriginalRotationFromCurrent()
        {
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
        }

        public void ManualUpdate(float deltaTime)
        {
            // The move vector is built first, using the jump velocity from the previous frame. The
            // velocity is then updated, and the move is applied last. Under LockMovement and
            // FullLock nothing moves, not even gravity.
            MoveCharacter();
            UpdateVelocityJump();
            switch (LockState)
            {
                case PlayerLockState.NotLocked:
                    SetCurrentRotation();
                    ApplyMoveVector();
                    break;
                case PlayerLockState.LockMovement:
                    SetCurrentRotation();
                    break;
                case PlayerLockState.LockRotation:
                    ApplyMoveVector();
                    break;
                case PlayerLockState.FullLock:
                    break;
            }
        }

        /// <summary>
        /// If the player is located in the same game object as the character controller, this can be used to disable and enable control of the character.
        /// It can help solve a problem called "My character controller still moves when I disable it" - when this happens it is because the game object was also disabled completely - and not only the character controller.
        /// </summary>
        public void EnableCharacterController(bool needEnable)
        {
            _characterController.enabled = needEnable;
        }

        /// <summary>
        /// If the player is located in the same game object as the character controller, this can be used to check whether
        /// character control is enabled or not. This is useful when you have different cameras that you would like to switch between.
        /// </summary>
        public bool IsCharacterControllerEnabled()
        {
            return _characterController.enabled;
        }

        /// <summary>
        /// check is player on the ground 
        /// </summary>
        public bool IsGrounded()
        {
            return _characterController.isGrounded;
        }

        public void ResetPrevPosition()
        {
            _playerPosChange = Vector3.zero;
            _playerPosPrev = _playerViewController.CachedTransform.position;
        }

        public void OnPlayerJump(float jumpSpeed)
        {
            //  Не даст игроку пробивать полы при прыжках с высоты
            if (Jump || !_characterController.isGrounded) return; //  После активации прыжка не просчитываем ее конфликты.
            // Airborne or already-jumping calls are ignored, so jumps cannot stack.
            Jump = true;
            _jumpVelocity = jumpSpeed; //  Это значение формирует скорость вверх при прыжке
        }

        public void OnPlayerMove(Vector2 direction)
        {
            _moveInputVector.x = direction.x;
            _moveInputVector.z = direction.y;
        }

        public void SetRunMode(bool runModeState)
        {
            // The callback fires only on a real change, and before RunMode is stored, so handlers
            // still read the old value.
            if (RunMode != runModeState && RunModeChanged != null)
                RunModeChanged(runModeState);
            RunMode = runModeState;
        }

        public void OnConstantRotation(Vector2 value)
        {
            _constantRotationValue = value;
        }

        public void OnRotation(Vector2 value)
        {
            //  value.x - вправо - влево поворот. value.z - Вверх вниз
            _rotationValue.x = value.x;
            // Vertical input goes into z because GetMultipliers reads x and z.
            _rotationValue.z = value.y;
        }

        public void ResetJumpVelocity()
        {
            _jumpVelocity = 0;
            ResetPrevPosition();
        }

        // Setting or Resetting Y-axis velocity        
        private void UpdateVelocityJump()
        {


            if (_characterController.isGrounded)
            {
                // On the take-off frame Jump is still true, so the new velocity survives this
                // check and is applied. Jump is then cleared; the next grounded frame with Jump
                // false drops any leftover velocity.
                if (!Jump && Mathf.Abs(_jumpVelocity) > 0f)
                {
                    _jumpVelocity = 0f;
                }

                Jump = false;
                ResetPrevPosition();
            }
            else if (LockState == PlayerLockState.NotLocked)
            {
                // Gravity only builds up while fully unlocked.
                _jumpVelocity += Physics.gravity.y * Time.smoothDeltaTime;

                _playerPosChange += _playerViewController.CachedTransform.position - _playerPosPrev;
                _playerPosPrev = _playerViewController.CachedTransform.position;
            }
        }

        /// <summary>
        /// Tranform our Input Vector into a Vector in the direction the player is looking (Around the Y-axis)
        /// Also, apply multipliers to our movement
        /// </summary>
        private void MoveCharacter()
        {
            if (RunMode)
            {
                // Run mode forces full forward input, whatever the stick says.
                _moveInputVector.z = 1;
            }

            // Taken before the FullLock zeroing, but the zeroed input below makes them irrelevant.
            var finger1Multipliers = GetMultipliers(_moveInputVector);

            if (LockState == PlayerLockState.FullLock)
            {
                _moveInputVector = Vector3.zero;   
            }

            // Input is scaled by 1..10 according to its own size, then clamped, so small inputs
            // reach full speed fast. For example x=0.3 gives 0.3*3.7=1.11, clamped to 1; x=0.05
            // gives 0.05*1.45=0.0725.
            float speedMovex = _moveInputVector.x * Mathf.Lerp(1f, MoveSpeedMultiplier, finger1Multipliers.x);
            float speedMovez = _moveInputVector.z * Mathf.Lerp(1f, MoveSpeedMultiplier, finger1Multipliers.y);

            speedMovex *= 1 + SensivityMult * 0.2f;
            speedMovez *= 1 + SensivityMult * 0.2f;

            if (speedMovez < 0)
            {
                // Backward scaling happens before the clamp. z=-0.3 gives -1.11*0.1=-0.111, while
                // z=-1 gives -10*0.1=-1, which is still full backward speed.
                speedMovez *= BackMoveCoefficient;
            }

            speedMovex = GameHelper.ConstrainToPlusMinusOne(speedMovex);
            speedMovez = GameHelper.ConstrainToPlusMinusOne(speedMovez);

            _moveDirectionPlayer = _playerViewController.CachedTransform.TransformDirection(
                new Vector3(speedMovex, 0, speedMovez));
            _moveDirectionPlayer.y = 0;
            if (RunMode) _moveDirectionPlayer *= RunMultiplier;
            _moveDirectionPlayer *= Speed;

           var localMove = _moveDirectionPlayer;
           localMove.y = 0;
           var moveAmount = localMove.magnitude;
           // 0.1 doubles as the minimum horizontal speed that counts as walking for footsteps.
           if (moveAmount > BackMoveCoefficient)
           {
               PlayMoveSounds(moveAmount);
           }

            //  Ниже мы обеспечиваем само движение. Здесь же можно менять гравитацию (но не в тупую, а через вычисления от земли)
            _moveDirectionPlayer += Physics.gravity; //  Активация гравитации
            _moveDirectionPlayer.y += _jumpVelocity; //  Активация вертикальной скорости (прыжок)
        }

        private void ApplyMoveVector()
        {
            var moveVector = _moveDirectionPlayer * Time.smoothDeltaTime;

            _characterController.Move(moveVector);
            EventBus.Instance.Publish(Topic.PlayerEvents,
                new BaseEventBusMessage(Topic.PlayerEvents, "PlayerMove", moveVector));

            // Cleared so the next frame starts from zero. MoveCharacter overwrites it anyway.
            _moveDirectionPlayer = Vector3.zero;
        }

        /// <summary>
        /// Rotate player and camera pivot into current direction
        /// </summary>
        private void SetCurrentRotation()
        {
            var finger1Multipliers = GetMultipliers(_rotationValue);

            if (_constantRotationValue != Vector2.zero)
            {
                // Constant rotation skips the input curve and sensitivity: each unit adds 0.6
                // degrees per call.
                RotationHorizontal += _constantRotationValue.x * FullRotationValue * 0.01f;
                RotationVertical += _constantRotationValue.y * FullRotationValue * 0.01f;
            }
            else
            {
                // Example: x=0.1 with SensivityMult 0 gives 0.1*60*(1+6*0.1)=9.6 degrees.
                RotationHorizontal += _rotationValue.x * FullRotationValue *
                                      Mathf.Lerp(1f, RotationSpeedMultiplier, finger1Multipliers.x) *
                                      (1f + SensivityMult);
                RotationVertical += _rotationValue.z * FullRotationValue *
                                    Mathf.Lerp(1f, RotationSpeedMultiplier, finger1Multipliers.y) *
                                    (1f + SensivityMult);
            }

            RotationVertical = Mathf.Clamp(RotationVertical, MinimumY, MaximumY);


            RotationHorizontal = GameHelper.ClampToPlusMinus180Degrees(RotationHorizontal);


            // Kickback only drives the view while there is no look input on either axis. Any input
            // cancels the camera's kickback.
            if (Math.Abs(_rotationValue.x) < 0.005 && Math.Abs(_rotationValue.z) < 0.005)
            {
                ApplyKickback();
            }
            else
            {
                _playerViewController.PlayerCameraFxController.CameraShaking.CancelKickback();
            }

            _rotationValue = Vector3.zero;

            ApplyAutoAim();
            // Each call covers 80% of the remaining angle, so the view trails the target slightly.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, RotationHorizontal, 0f), 0.8f);
            // Clamped again because ApplyKickback runs after the first clamp and can move the
            // pitch outside ±70.
            RotationVertical = Mathf.Clamp(RotationVertical, MinimumY, MaximumY);
            // Perform vertical rotation
            CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation,
                Quaternion.Euler(-RotationVertical, 0f, 0f), 0.8f);
            RotateSkyCamera();
        }

        private void ApplyKickback()
        {
            if (KickbackVertical != 0f)
            {
                // Net effect is assignment: the angle becomes exactly the kickback value.
                RotationVertical += KickbackVertical - RotationVertical;
            }

            if (KickbackHorizontal != 0f)
            {
                RotationHorizontal += KickbackHorizontal - RotationHorizontal;
            }
        }

        private void ApplyAutoAim()
        {
        }

        private void PlayMoveSounds(float moveAmount = 0)
        {
            if (moveAmount <= BackMoveCoefficient)
            {
                return;
            }

            if (_stepSoundTime <= 0)
            {
                // 3 sounds for step sound
                if (_characterController.isGrounded)
                {
                    // Range(0, 3) on ints picks 0, 1 or 2. Airborne steps keep counting down but
                    // play nothing.
                    SoundManager.Instance.PlayGameFxForced("ground_step_" + UnityEngine.Random.Range(0, 3), 0f, 1f, false);
                }

                // The interval shrinks with speed. At Speed 4 and full input, moveAmount is 4,
                // giving 0.75 s; running with RunMultiplier 2 gives 8, so 0.375 s.
                _stepSoundTime = 3f / moveAmount; // in seconds
            }
            else
            {
                _stepSoundTime -= Time.deltaTime;
            }
        }

        private void RotateSkyCamera()
        {
            UiEventsBroadcaster.Instance.Publish(UiEventType.PlayerCameraRotationChange, new UiEventBase(UiEventType.PlayerCameraRotationChange, "PlayerCameraRotationChange", CameraPivot.transform.rotation));
        }

        private Vector2 GetMultipliers(Vector3 fingerInputOriginal)
        {
            // Absolute size of x and z, each capped at 1, returned as the Vector2's x and y.
            var fingerInput = new Vector2(
                Mathf.Abs(fingerInputOriginal.x),
                Mathf.Abs(fingerInputOriginal.z)
            );
            if (fingerInput.x > 1f)
            {
                fingerInput.x = 1f;
            }

            if (fingerInput.y > 1f)
            {
                fingerInput.y = 1f;
            }

            return fingerInput;
        }

        private void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerEvents, this);
        }
    }
}
