/*
 * Controls an assistant unit with two control modes. In fixed-position mode it is parked on a
 * circle around Anchor, moved by touch drags or a y tween, and fires its range weapon while held.
 * In free-movement mode the base Unit update runs with physics and engine turned back on. Start
 * captures the spawn position and derives the circle radius, _Start applies the model's start
 * mode, and after that at most one further mode switch is accepted. Each switch runs a mode hook
 * and then raises ControlModeChanged, which UnitAssistantAI uses to start or stop sighting; a
 * quick horizontal flick while grabbed throws the assistant into free movement.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Analytics;

using ModestTree.Zenject;

using Object = UnityEngine.Object;

using ModelT = UnitAssistantModel;

public class UnitAssistant : Unit
{
	#region title=Publiс interfaces.
	#region title=Events.
	public virtual event Action<UnitAssistant> ControlModeChanged;
	public event Action<UnitAssistant, bool> Grabed;
	public event Action<UnitAssistant> IsLockSetTargetChanged;
	#endregion

	#region title=Properties.
	/// <summary>
	/// Writes are ignored while switching is locked, when the value is unchanged, or once any
	/// switch has been counted. Because _Start resets the count to zero after applying the start
	/// mode, at most one later switch gets through.
	/// </summary>
	public ControlType controlType
	{
		get { return _controlType; }
		set
		{
			if (this.IsLockSwitchControlType)
			{
				return;
			}
			if (value == _controlType)
			{
				return;
			}
			//Переключить тип контроля можно только один раз.
			if (controlSwitchCount > 0)
			{
				return;
			}
			setControlType(value);
		}
	}
	private ControlType _controlType;
	
	public Vector3 lookPos { get; protected set; }
	
	/// <summary>
	/// Blocks touch dragging, y tweens and firing in UpdatePosition, onPosUpdate and
	/// FireFromRangeWeapon; changing it raises no event.
	/// </summary>
	public bool IsLockGrab
	{
		get { return this.isLockGrab; }
		set
		{
			if (this.isLockGrab == value)
			{
				return;
			}
			this.isLockGrab = value;
		}
	}
	private bool isLockGrab;
	
	/// <summary>
	/// Raises IsLockSetTargetChanged only on an actual change of value.
	/// </summary>
	public bool IsLockSetTarget
	{
		get { return this.isLockSetTarget; }
		set
		{
			if (this.isLockSetTarget == value)
			{
				return;
			}
			this.isLockSetTarget = value;
			if (this.IsLockSetTargetChanged != null) this.IsLockSetTargetChanged(this);
		}
	}
	private bool isLockSetTarget;
	
	public bool IsLockSwitchControlType
	{
		get; set;
	}

	public Vector3 Anchor { get; private set; }

	public float Radius { get; private set; }

	public AssistantWeapon rangeWeapon { get; set; }
	
	public bool singlSight
	{
		get { return (bool)unitAssistantModel.sightModel; }
	}
	
	public SightModel sightModel
	{
		get { return this.unitAssistantModel.sightModel; }
	}
	
	public ISightProvider SightProvider
	{
		get { return this.sightProvider; }
	}
	#endregion

	#region title=Methods.
	public void setSightProvider(ISightProvider sightProvider)
	{
		this.sightProvider = sightProvider;
	}
	
	/// <summary>
	/// Устанавливает центр радиуса передвижения ассистента.
	/// </summary>
	public void SetAnchor(Vector3 anchor)
	{
		// z is forced to 0 so that the circle lies in the 2D plane, which GetTouchPositionOnCircle
		// relies on as well.
		this.Anchor = new Vector3(anchor.x, anchor.y, 0.0f);
	}

	/// <summary>
	/// Tweens the assistant vertically so that the range weapon, not the unit's own origin, ends at
	/// y; the offset between them is added to the target. Speed is 5 units per second, so a move
	/// from y 1 to y 6 takes one second, and a running tween is cancelled first. Start must already
	/// have cached the weapon transform.
	/// </summary>
	public void setPosition(float y)
	{
		if (this.moveAnimId >= 0)
		{
			LeanTween.cancel(this.gameObject, this.moveAnimId);
		}

		y += this.cachedTransform.position.y - this.cachedRangeWeaponTransform.position.y;
		float from = this.cachedTransform.position.y;
		float to = y;
		float time = Mathf.Abs(to - from) / 5;
		this.moveAnimId = LeanTween.value(this.gameObject, from, to, time)
			.setOnUpdate(this.onPosUpdate).setOnComplete(this.onPosComplete).uniqueId;
	}
	#endregion

	#region title=Getters/Setters.
	protected ModelT unitAssistantModel { get; private set; }
	
	public override MVVMUtils.IModel model
	{
		set
		{
			base.model = value;
			this.unitAssistantModel = (ModelT)value;
		}
	}
	#endregion
	#endregion
	
	#region title=Protected & private methods.
	#region title=Methods.
	private void Awake()
	{
		this.cachedTransform = this.transform;
	}

	/// <summary>
	/// Radius is the distance in the 2D plane from Anchor to the spawn position, so SetAnchor must be
	/// called before Start.
	/// </summary>
	protected override void Start()
	{
		this.startPos = this.cachedTransform.position;
		// The cast drops z before squaring: Anchor (0,0) and spawn (3,4) give sqrRadius 25 and
		// Radius 5.
		this.sqrRadius = ((Vector2)(this.Anchor - this.startPos)).sqrMagnitude;
		this.Radius = Mathf.Sqrt(this.sqrRadius);
		
		base.Start();

		this._modeSwitchButtonName = InputExtension.addPlayerPostfix(UnitAssistant.petJumbButtonName, groupId);
		this._gamepadVerticalAxisName = InputExtension.addPlayerPostfix(UnitAssistant.gamepadVerticalAxisName, groupId);
		this._gamepadHorizontalAxisName = InputExtension.addPlayerPostfix(UnitAssistant.gamepadHorizontalAxisName, groupId);
		// rangeWeapon must already be assigned, which UnitAssistantFactory does at creation.
		this.cachedRangeWeaponTransform = this.rangeWeapon.transform;
		this.rangeWeapon.init(this);
	}
	
	protected override void _Start()
	{
		base._Start();
		// Applying the start mode counts as a switch, so the counter is reset to let one switch
		// happen afterwards.
		this.setControlType(this.unitAssistantModel.startControlType);
		this.controlSwitchCount = 0;
	}
	
	protected override void onChangePower(float prevPower)
	{
		base.onChangePower(prevPower);
		// The weapon power is recomputed from the new and previous unit power and its current
		// value, using the model's formula.
		this.rangeWeapon.power = this.unitAssistantModel.rangeWeaponPowerOnPower.Invoke(
			this.power, prevPower, this.rangeWeapon.power);
	}
	
	protected override void Update()
	{
		//Состояние кнопки управления ассистентом.
		pickupManualModeState();

		// In fixed-position mode the base Unit update is skipped entirely.
		switch (controlType)
		{
			case ControlType.fixedPos:
				pickupPos();
				pickupLookDir();
				pickupFireAction();
				break;
			case ControlType.freeMovement:
				base.Update();
				break;
		}
	}
	
	#region title=Fixed position control type update methods.
	/// <summary>
	/// Обработка состояния ручника.
	/// </summary>
	protected virtual void pickupManualModeState()
	{
		if (!InputExtension.GetButton(this._modeSwitchButtonName))
		{
			return;
		}
		switch (controlType)
		{
			case ControlType.fixedPos:
				controlType = ControlType.freeMovement;
				break;
			case ControlType.freeMovement:
				controlType = ControlType.fixedPos;
				break;
		}
	}
	#endregion
	
	#region title=Fixed pos control methods.
	/// <summary>
	/// Обработка позиции ассистента.
	/// </summary>
	protected virtual void pickupPos()
	{
		#region title=WorkAround.
		// Grab logic runs only when a model is set and that model has no sight model.
		if (this.unitAssistantModel == null || this.unitAssistantModel.sightModel != null) { return; }
		#endregion
		
		#region title=Grab logic.
		// A new grab starts only from a touch that begins within grabSensitivity of the assistant,
		// and its finger id is tracked from then on.
		if (!isGrabbed) {
			for (int i = 0; i < Input.touchCount; ++i)
			{
				var touch = Input.GetTouch(i);
				
				if (touch.phase == TouchPhase.Began && ValidateTouchOnGrabTry(touch.position)) {
					fingerId = touch.fingerId;
					
					OnGrabIn(touch.position);
					
					break;
				}
			}	
		}
		
		var touchScreenPos = Vector2.zero;
		
		// The grab ends when the tracked finger lifts, is cancelled or is no longer among the
		// touches; the position follows only Moved phases.
		if (isGrabbed) {
			var isTouchMoveDone = false;
			
			for (int i = 0; i < Input.touchCount; ++i)
			{
				var touch = Input.GetTouch(i);
				
				if (touch.fingerId != fingerId) { continue; }
				
				isTouchMoveDone = true;
				
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					OnGrabOut();
				} else {
					if (touch.phase == TouchPhase.Moved) {
						UpdatePosition(touch.position);	
					}
					
					touchScreenPos = touch.position;
				}
				
				break;
			}
		
			if (!isTouchMoveDone) {
				OnGrabOut();	
			}				
		}
		
		if (isGrabbed) {
			// Flick test. On the grab-in frame both positions match, so no throw happens there. A
			// zero y is replaced by float.Epsilon so the ratio stays finite. Example: dx 30 px and
			// dy 4 px over 0.016 s give a ratio of 7.5 (at least 5) and 1875 px/s (at least 1000),
			// so the assistant is released and switched to free movement.
			var gestureVector = touchScreenPos - prevTouchPos;
			
			if (gestureVector.y == 0) { gestureVector = new Vector2(gestureVector.x, float.Epsilon); }
			
			if (Mathf.Abs(gestureVector.x / gestureVector.y) >= throwGestureSensitivity) {
				if (Mathf.Abs(gestureVector.x / Time.unscaledDeltaTime) >= requiredThrowGestureSpeed) {
					OnGrabOut();
					
					controlType = ControlType.freeMovement;	
				}
			}
		}
		
		prevTouchPos = touchScreenPos;		
		#endregion	
	}
		
	/// <summary>
	/// Compares in the xy plane only: a touch counts when its world position lies within 1.25 units
	/// of the assistant.
	/// </summary>
	private bool ValidateTouchOnGrabTry(Vector3 touchScreenPos) {
		var touchWorldPos = ScreenPosToWorldPos(touchScreenPos);
		
		var posDelta = touchWorldPos - this.cachedTransform.position;
		posDelta = new Vector3(posDelta.x, posDelta.y, 0);
		
		return posDelta.sqrMagnitude <= (grabSensitivity * grabSensitivity);
	}
	
	private void UpdatePosition(Vector3 touchScreenPos) {
		if (this.isLockGrab) { return; }
		
		this.cachedTransform.position = GetTouchPositionOnCircle(ScreenPosToWorldPos(touchScreenPos));
	}
	
	/// <summary>
	/// Perspective cameras unproject at the assistant's own depth through an extension method.
	/// </summary>
	private Vector3 ScreenPosToWorldPos(Vector3 screenPos) {
		if (Camera.main.orthographic) { return Camera.main.ScreenToWorldPoint(screenPos); }
		
		return Camera.main.ScreenToWorldPointForPerspectiveCamera(screenPos, this.cachedTransform.position.z);
	}
	
	private void OnGrabIn(Vector2 grabPosition) {
		this.isGrabbed = true;
		
		prevTouchPos = grabPosition;
		
		if (Grabed != null) {
			Grabed(this, true);
		}
	}
	
	private void OnGrabOut() {
		fingerId = -1;
		
		this.isGrabbed = false;
		
		if (Grabed != null) {
			Grabed(this, false);
		}
	}
	
	/// <summary>
	/// Обработка направления ассистента.
	/// </summary>
	protected virtual void pickupLookDir()
	{
		if (this.unitOnSight != null)
		{
			this.lookPos = this.unitOnSight.transform.position;
		}
	}
	
	/// <summary>
	/// Обработка стрельбы ассистента.
	/// </summary>
	protected virtual void pickupFireAction()
	{
		// Fires each time the weapon is ready, for as long as the assistant is held.
		if (this.isGrabbed && this.rangeWeapon.isReady)
		{
			this.FireFromRangeWeapon();
		}
	}
	#endregion
	
	#region title=Universal methods.
	public void FireFromRangeWeapon()
	{
		#region title=Work around.
		if (this.isLockGrab) { return; }
		#endregion
		
		// Aims horizontally toward x = 0: at x 2.5, lookPos is (-1,0,0) and the bullet force is
		// (-30,0,0).
		this.lookPos = new Vector3(-cachedTransform.position.x, 0.0f, 0.0f).normalized;
		
		this.rangeWeapon.startBulletForce = this.lookPos * 30.0f;
		
		this.rangeWeapon.fire(null);
	}

	private void onPosUpdate(float y)
	{
		// Tween updates that arrive after a switch to free movement are ignored.
		if (this.controlType != ControlType.fixedPos)
		{
			return;
		}
		#region title=WorkAround.
		if (this.isLockGrab) { return; }
		#endregion
		
		this.cachedTransform.position = this.getPosition(y);
	}
	
	private void onPosComplete()
	{
		this.moveAnimId = -1;
	}
	
	/// <summary>
	/// Maps a y onto the half of the circle on the spawn side. With Anchor (0,0), Radius 5, spawn
	/// left of Anchor and y 3, posY is 3 and posX is sqrt(25-9) = 4, negated to -4. The clamp keeps
	/// the square root argument non-negative for a y outside the circle.
	/// </summary>
	private Vector3 getPosition(float y)
	{
		float posY = y - this.Anchor.y;
		posY = Mathf.Clamp(posY, -this.Radius, this.Radius);
		float posX = Mathf.Sqrt(this.sqrRadius - posY * posY);
		if (this.startPos.x < this.Anchor.x)
		{
			posX = -posX;
		}
		return new Vector3(posX + this.Anchor.x, posY + this.Anchor.y, this.cachedTransform.position.z);
	}
	
	/// <summary>
	/// Projects a touch onto the circle, mirroring it across the vertical through Anchor if it lies
	/// on the far side from the spawn. With Anchor (0,0), spawn (3,0), Radius 3 and touch (-1,1),
	/// the vector flips to (1,1) and ends at about (2.12,2.12). The result has z 0.
	/// </summary>
	private Vector3 GetTouchPositionOnCircle(Vector3 touchPos)
	{
		touchPos = new Vector3(touchPos.x, touchPos.y, 0);
		var centerToTouchPosVec = touchPos - this.Anchor;
		var leftOrRightVec = this.startPos.x > this.Anchor.x ? Vector3.right : Vector3.left;
		
		if (Vector3.Dot(centerToTouchPosVec, leftOrRightVec) < 0) { centerToTouchPosVec = new Vector3(-centerToTouchPosVec.x, centerToTouchPosVec.y, 0); }
		
		centerToTouchPosVec.Normalize();
			
		return centerToTouchPosVec * this.Radius + this.Anchor; 
	}
	
	/// <summary>
	/// The mode hook runs before ControlModeChanged, so listeners see the finished state; the count
	/// increment is what the controlType setter checks.
	/// </summary>
	private void setControlType(ControlType aControlType)
	{
		_controlType = aControlType;
		controlSwitchCount++;
		switch (_controlType)
		{
			case ControlType.fixedPos:
				onSwitchOnFixedPosControlType();
				break;
			case ControlType.freeMovement:
				onSwitchOnFreeMovementControlType();
				break;
		}
		if (ControlModeChanged != null)
		{
			ControlModeChanged(this);
		}
	}
	
	/// <summary>
	/// Действия ассистента при переходе в режим управления.
	/// </summary>
	protected virtual void onSwitchOnFixedPosControlType()
	{
		// Parked state: the unit moves under the unvisible field, its colliders go off, the body
		// turns kinematic, it snaps back to the spawn position and the engine stops.
		cachedTransform.parent = _unvisibleField;
		
		GetComponents<Collider2D>().ToList().ForEach(col => col.enabled = false);
		
		if (GetComponent<Rigidbody2D>() != null) {
			GetComponent<Rigidbody2D>().isKinematic = true;
		}
		
		this.cachedTransform.position = startPos;

		engine.IsDeactivated = true;
	}

	/// <summary>
	/// Действия ассистента при переходе в свободный режим.
	/// </summary>
	protected virtual void onSwitchOnFreeMovementControlType()
	{
		if (this.moveAnimId >= 0)
		{
			LeanTween.cancel(this.gameObject, this.moveAnimId);
			this.moveAnimId = -1;
		}
		
		cachedTransform.parent = _visibleField;
		
		GetComponents<Collider2D>().ToList().ForEach(col => col.enabled = true);
		
		if (GetComponent<Rigidbody2D>() != null) {
			GetComponent<Rigidbody2D>().isKinematic = false;
		}
		
		engine.IsDeactivated = false;
		
		var unitPos = (Vector2)cachedTransform.position;
		// The explosion is placed 0.1 units further from x = 0 than the unit: at x -2 it goes to
		// -2.1.
		var posForExplosion = unitPos + Vector2.right * (unitPos.x > 0 ? 0.1f : -0.1f);
		Explosions.Explode(Explosions.ExplosionType.ThrowPet, posForExplosion, null);
	}
	#endregion
	#endregion

	public enum ControlType
	{
		fixedPos = 0, freeMovement = 1
	}
	#endregion

	#region title=Protected & private fields.
	/// <summary>
	/// Трансформ оружия для дальнего боя.
	/// </summary>
	private Transform cachedRangeWeaponTransform;
	
	/// <summary>
	/// Spawn position; it defines Radius, which side of the circle is used, and where fixed mode
	/// snaps back to.
	/// </summary>
	private Vector3 startPos;
	
	/// <summary>
	/// Square of Radius, kept for getPosition.
	/// </summary>
	private float sqrRadius;

	private Transform cachedTransform;

	[Inject(InGameConstants.UnitFieldMarker.visibleField)]
	private Transform _visibleField;
	
	[Inject(InGameConstants.UnitFieldMarker.unvisibleField)]
	private Transform _unvisibleField;
	
	/// <summary>
	/// Количество переключений типов контроля с момента старта.
	/// </summary>
	private int controlSwitchCount;
	#endregion

	#region title=SerializeField.
	[SerializeField]
	private static string petJumbButtonName = "PetJump";
	
	[SerializeField]
	private static string gamepadVerticalAxisName = "vertical2";
	
	[SerializeField]
	private static string gamepadHorizontalAxisName = "horizontal2";
	#endregion
	
	#region title=Private Members.
	/// <summary>
	/// Название кнопки управления состоянием ручника.
	/// </summary>
	private string _modeSwitchButtonName;
	
	private string _gamepadVerticalAxisName;

	private string _gamepadHorizontalAxisName;
	
	private Unit unitOnSight;
	
	private ISightProvider sightProvider;
	
	private Sight sight;
	
	private string animNameOnFixedPosControlType = Guid.NewGuid().ToString();
	
	private bool isGrabbed;
	
	/// <summary>
	/// World-unit radius around the assistant in which a touch can start a grab.
	/// </summary>
	private float grabSensitivity = 1.25f;
	
	private int fingerId = -1;
	
	private Vector2 prevTouchPos;
	
	/// <summary>
	/// Minimum |dx/dy| for a flick to count as horizontal.
	/// </summary>
	private float throwGestureSensitivity = 5f;
	
	/// <summary>
	/// Minimum horizontal flick speed, in screen pixels per second.
	/// </summary>
	private float requiredThrowGestureSpeed = 1000f;
	
	/// <summary>
	/// LeanTween id of the running y tween, or -1 when there is none.
	/// </summary>
	private int moveAnimId = -1;
	#endregion
}
