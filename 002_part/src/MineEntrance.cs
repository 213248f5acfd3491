/*
 * Runs a scripted mine-entry scene. Start suppresses all actors, hides the cursor and sets both
 * characters' platform mobility to zero. EnterMine is called by MineEntranceDialogAction when its
 * dialog ends. It walks both agents to the entrance, schedules the cart on MineEntranceCart.main,
 * starts music and loads the ending scene after a fixed delay. LateUpdate scrolls the mist texture
 * every frame and fades the mist in once the mine is entered. OnShowActors lifts the actor
 * suppression and restores the game cursor.
 */
using UnityEngine;
using System.Collections;

public class MineEntrance : MonoBehaviour
{
	/// <summary>
	/// Holds the first instance whose Start runs; later instances leave it unchanged.
	/// </summary>
	public static MineEntrance main;
	
	public NavMeshAgent conway;
	public NavMeshAgent shannon;
	
	public Transform shannonEnterPosition;
	
	public Transform entranceTarget;
	
	public AudioClip mineMusic;
	
	protected Transform mist;
	protected float mistAlpha;
	
	protected bool enteredMine;
	
	public void Start()
	{
		if(!main) {
			main = this;
		}
		
		// Actor.suppressAll is a shared static flag: OnShowActors clears it, and
		// MineEntranceDialogAction sets it again before EnterMine.
		Actor.suppressAll = true;
		
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		
		conway.GetComponent<CharacterPlatformMovement>().mobility = 0.0f;
		shannon.GetComponent<CharacterPlatformMovement>().mobility = 0.0f;
		
		// Looked up by child path, and LateUpdate uses it every frame, so this child must exist.
		mist = transform.Find("MineEntranceScenery/Mist");
		
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
	}
	
	public void LateUpdate()
	{
		// The offset advances 0.002 per second along x; for example, after 100 s it is 0.2.
		mist.renderer.material.mainTextureOffset = new Vector2(Time.time * 0.002f, 0.0f);
		
		if(enteredMine) {
			// Alpha rises 0.02 per second, so from 0 it takes 50 s to reach full; before
			// enteredMine the color is never written.
			mistAlpha = Mathf.MoveTowards(mistAlpha, 1.0f, Time.deltaTime * 0.02f);
			mist.renderer.material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, mistAlpha));
		}
	}
	
	public void EnterMine()
	{
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		
		enteredMine = true;
		
		shannon.SetDestination(entranceTarget.position);
		shannon.GetComponent<CharacterPointOfInterest>().poi = null;
		
		// Timings count from this call: conway walks at 2.3 s, the cart animation starts at 24 s,
		// cart speed is set to 1 at 63 s, the fade starts at 94 s and the scene loads at 95 s.
		StartCoroutine(EnterMineDelayed());
		StartCoroutine(TimeUtils.Delay(MineEntranceCart.main.Enter, 24.0f));
		
		AudioManager.PlayClip(mineMusic, true, 0.17f);
		
		StartCoroutine(TimeUtils.Delay(MineEntranceCart.main.ResumeCart, 63.0f));
		
		StartCoroutine(LoadEndingSceneDelayed());
	}
	
	public IEnumerator EnterMineDelayed()
	{
		yield return new WaitForSeconds(2.3f);
		conway.SetDestination(entranceTarget.position);
	}
	
	public IEnumerator LoadEndingSceneDelayed()
	{
		yield return new WaitForSeconds(94.0f);
		// Both fades run as parallel coroutines for 1 s, and the following 1 s wait lets them
		// finish before the level is replaced.
		StartCoroutine(Camera.main.GetComponent<CameraFader>().FadeOut(1.0f));
		StartCoroutine(AudioManager.FadeOutListener(1.0f));
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("IGFDemoEndingScene");
	}
	
	public void OnShannonEnter()
	{
		shannon.SetDestination(shannonEnterPosition.position);
	}
	
	public void OnShowActors()
	{
		Actor.suppressAll = false;
		
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
		PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
	}
}
