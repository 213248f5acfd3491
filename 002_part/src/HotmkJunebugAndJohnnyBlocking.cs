/*
 * Two walk events remember whom Junebug is following, drop that follow and send her to one of two
 * stands; the end-conversation event clears the move and follows the remembered leader again, so a
 * walk event must come first for junebugLeader to be set.
 */
using UnityEngine;

public class HotmkJunebugAndJohnnyBlocking : MonoBehaviour
{
	public CharacterManager junebug;
	public Transform johnnyBeginningStand;
	public Transform johnnyEndingStand;
	private CharacterManager junebugLeader;

	void Start ()
	{
		EventManager.AddEventListener("junebug-walk-to-johnny-beginning", OnWalkToJohnnyBeginning);
		EventManager.AddEventListener("junebug-walk-to-johnny-ending", OnWalkToJohnnyEnding);
		EventManager.AddEventListener("end-junebug-johnny-conversation", OnEndConversation);
	}
	
	void OnWalkToJohnnyBeginning()
	{
		// Read before ClearFollow, since the leader is taken from the follower's current target.
		junebugLeader = junebug.follower.target.gameObject.GetComponent<CharacterManager>();
		junebug.ClearFollow();
		junebug.MoveTo(johnnyBeginningStand);
	}

	void OnWalkToJohnnyEnding()
	{
		junebugLeader = junebug.follower.target.gameObject.GetComponent<CharacterManager>();
		junebug.ClearFollow();
		junebug.MoveTo(johnnyEndingStand);
	}

	void OnEndConversation()
	{
		junebug.ClearMove();
		junebug.Follow(junebugLeader);
	}
}
