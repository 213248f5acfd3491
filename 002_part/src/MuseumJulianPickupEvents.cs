/*
 * Passes each of its six parameterless calls on to the method of the same name on pickup, so
 * callers on this object can reach it.
 */
using UnityEngine;

public class MuseumJulianPickupEvents : MonoBehaviour {
		public MuseumJulianPickup pickup;
		
		public void OnLightning() { pickup.OnLightning(); }
		public void OnPickupHound() { pickup.OnPickupHound(); }
		public void OnPickupConway() { pickup.OnPickupConway(); }
		public void OnPickupEzra() { pickup.OnPickupEzra(); }
		public void OnPickupShannon() { pickup.OnPickupShannon(); }
		public void OnPickupEnd() { pickup.OnPickupEnd(); }
}
