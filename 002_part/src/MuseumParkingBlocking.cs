/*
 * On the "start-flora-conversation" event, Ezra's current path is cleared and he walks to the
 * stand point beside Flora.
 */
using UnityEngine;

public class MuseumParkingBlocking : MonoBehaviour
{
	public CharacterManager ezra;
	public Transform ezraStandByFlora;

	void Start()
	{
		EventManager.AddEventListener("start-flora-conversation", OnStartFloraConversation);
	}
	
	void OnStartFloraConversation()
	{
		// Clear pathing
		ezra.ClearMove();
		
		// Move ezra near flora
		ezra.MoveTo(ezraStandByFlora);
	}
}
