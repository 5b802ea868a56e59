/*
 * Drives an assistant's targeting. It binds to one UnitAssistant and listens to its control-mode,
 * target-lock and destroyed events. While the assistant is in fixed-position mode and unlocked, it
 * keeps a sight from the assistant's sight provider. A successful capture on that sight makes the
 * first captured unit the TargetUnit, which is cleared again when that unit is destroyed or
 * sighting is turned off. In single-sight mode it holds its sight only while no other sight
 * appears, and recreates it once the provider reports every sight gone.
 */
using System;
using System.Linq;

using Assets.scripts.inGame;
using Assets.scripts.inGame.units;

using UnityEngine;

namespace Assets.scripts.inGame.units
{
	public class UnitAssistantAI : IUnitAssistantAI
	{
		/// <summary>
		/// Last unit captured by the sight; it is null until a capture happens and again after that
		/// unit is destroyed or sighting stops.
		/// </summary>
		public Unit TargetUnit { get; private set; }

		/// <summary>
		/// Rebinding tears down the previous assistant first, and TurnOffSighting runs before
		/// sightProvider is cleared because it unsubscribes from that provider. Passing null only
		/// unbinds.
		/// </summary>
		public void SetUnitAssistant(UnitAssistant unit) {
			if (this.assistant != null) {
				this.TurnOffSighting();
				
				this.UnsubscribeOnAssistantEvents(this.assistant);
				
				this.assistant = null;
				this.sightProvider = null;
			}
			
			this.assistant = unit;
			
			if (this.assistant != null) {
				this.SubscribeOnAssistantEvents(this.assistant);
				
				this.sightProvider = this.assistant.SightProvider;
				
				// A sight is built right away only in fixed-position mode; a free-movement
				// assistant gets one later through the mode-change event.
				if (this.assistant.controlType == UnitAssistant.ControlType.fixedPos) {
					this.TryCreateSight();	
				}
			}
		}
		
		private void SubscribeOnAssistantEvents(UnitAssistant unit) {
			unit.ControlModeChanged += this.OnAssistantControlModeSwitchEvent;
			unit.IsLockSetTargetChanged += this.OnAssistantLockChanged;
			unit.Destroyed += this.OnAssistantDestroyed;
		}
		
		private void UnsubscribeOnAssistantEvents(UnitAssistant unit) {
			unit.ControlModeChanged -= this.OnAssistantControlModeSwitchEvent;
			unit.IsLockSetTargetChanged -= this.OnAssistantLockChanged;
			unit.Destroyed -= this.OnAssistantDestroyed;
		}

		private void OnAssistantControlModeSwitchEvent(UnitAssistant sender) {
			if (sender.controlType == UnitAssistant.ControlType.fixedPos) {
				this.TryCreateSight();
			} else {
				this.TurnOffSighting();
			}
		}
		
		private void OnAssistantLockChanged(UnitAssistant sender) {
			this.OnIsLockSetTarget();
		}
		
		private void OnAssistantDestroyed(Unit sender) {
			this.TurnOffSighting();
			
			this.UnsubscribeOnAssistantEvents(this.assistant);
			
			this.assistant = null;
			this.sightProvider = null;
		}
		
		private void TryCreateSight() {
			// While the assistant locks target setting no sight is made; clearing the lock calls
			// back here through OnIsLockSetTarget.
			if (this.assistant.IsLockSetTarget) { return; }
			
			// Without single-sight mode a sight is always made; with it, a sight is made only if
			// the provider has none, otherwise creation waits for OnAllSightsDestroyEvent.
			if (!this.assistant.singlSight || this.sightProvider.currentSights.Count <= 0) {
				this.CreateSight();
			} else {
				this.sightProvider.onAllSightsDestroyEvent += this.OnAllSightsDestroyEvent;
			}
		}
		
		private void OnAllSightsDestroyEvent() {
			if (this.sightProvider.currentSights.Count <= 0) {
				// Unsubscribing before CreateSight keeps one wait from producing more than one
				// sight.
				this.sightProvider.onAllSightsDestroyEvent -= this.OnAllSightsDestroyEvent;
				
				this.CreateSight();
			}
		}
		
		private void CreateSight() {
			this.currentAssistantSight = this.sightProvider.createSight(this.assistant.sightModel);
			
			this.currentAssistantSight.onSuccessCaptureEventHendler += this.onSightSuccessCaptureEvent;
			
			// In single-sight mode it watches for later sights so that this one can yield to them.
			if (this.assistant.singlSight) {
				this.sightProvider.onCreateSightEvent += this.OnCreateSightEvent;	
			}
		}

		private void OnCreateSightEvent(Sight newSight)
		{
			// If the provider holds any sight when a new one appears, this assistant drops its own
			// and waits until all are gone to make another.
			if (this.sightProvider.currentSights.Count > 0)
			{
				this.sightProvider.onCreateSightEvent -= this.OnCreateSightEvent;
				RemoveSight();
				this.sightProvider.onAllSightsDestroyEvent += this.OnAllSightsDestroyEvent;
			}
		}

		private void RemoveSight()
		{
			this.currentAssistantSight.onSuccessCaptureEventHendler -= this.onSightSuccessCaptureEvent;
			
			this.currentAssistantSight.Destroy();
			
			this.currentAssistantSight = null;

		}

		private void onSightSuccessCaptureEvent (object sender, Sight.OnSuccessCaptureEventArgs eArgs)
		{
			// Only the first captured unit is used; an empty capture leaves the current target as
			// it was.
			Unit unitOnSight = eArgs.unitsOnSight.FirstOrDefault();
			
			if (unitOnSight != null) {
				this.SetUnitOnSight(unitOnSight);
			}
		}

		private void SetUnitOnSight(Unit cUnitOnSight) {
			// The Destroyed handler moves with the target, so only the current target can clear
			// TargetUnit; setting the same unit again does nothing.
			if (this.TargetUnit == cUnitOnSight) { return; }
			
			if (this.TargetUnit != null) {
				this.TargetUnit.Destroyed -= this.UnitOnSightDestroyed;
			}
			
			this.TargetUnit = cUnitOnSight;
			
			if (this.TargetUnit != null) {
				this.TargetUnit.Destroyed += this.UnitOnSightDestroyed;
			}
		}

		private void UnitOnSightDestroyed(Unit sender) {
			this.SetUnitOnSight(null);
		}
		
		private void OnIsLockSetTarget() {
			if (this.assistant.IsLockSetTarget) {
				this.TurnOffSighting();
			} else if (this.assistant.controlType == UnitAssistant.ControlType.fixedPos) {
				this.TryCreateSight();
			}
		}

		/// <summary>
		/// Shared teardown for a mode switch, a target lock and assistant destruction; it needs
		/// sightProvider to be set.
		/// </summary>
		private void TurnOffSighting() {
			this.sightProvider.onAllSightsDestroyEvent -= this.OnAllSightsDestroyEvent;
			this.sightProvider.onCreateSightEvent -= this.OnCreateSightEvent;
			
			if (this.currentAssistantSight != null) {
				this.RemoveSight();
			}
			
			this.SetUnitOnSight(null);
		}

		private ISightProvider sightProvider;

		private UnitAssistant assistant;

		private Sight currentAssistantSight;
	}
	
	public interface IUnitAssistantAI
	{
		Unit TargetUnit { get; }
		
		void SetUnitAssistant(UnitAssistant unit);
	}
}
