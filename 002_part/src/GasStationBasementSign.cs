using System.Linq;
using UnityEngine;

/// <summary>
/// Narrows its trigger box to colliderWidthAfterGamersMet on met-gamers and stops suppressing its
/// actor while the lamp is on, resuming on lamp-off.
/// </summary>
public class GasStationBasementSign : MonoBehaviour {

	public float colliderWidthAfterGamersMet = 6;

	private void Start() {
		EventManager.AddEventListener("met-gamers", delegate() {
			// Prevent the player from talking to Joseph by reducing the trigger volume
			BoxCollider collider = GetComponent<BoxCollider>();
			collider.size = new Vector3(colliderWidthAfterGamersMet, collider.size.y, collider.size.z);
		});
		
		Actor actor = GetComponent<Actor>();
		EventManager.AddEventListener("lamp-on", delegate() {
			actor.suppress = false;
		});
		EventManager.AddEventListener("lamp-off", delegate() {
			actor.suppress = true;
		});

	}

}
