/*
 * Registers developer-console aliases in Awake and supplies methods matching several of the alias
 * names. Those methods warp the marker, jump the farm animation with SetTimeImmediately and place
 * characters at points in the scene for testing.
 */
using UnityEngine;

public class MarquezFarmConsoleShortcuts : MonoBehaviour 
{
	private DeveloperConsole console;

	public void Awake()
	{
		// AddAlias writes into this console's aliasList, so the console must be found before the
		// aliases are added.
		console = GetComponent<DeveloperConsole>();

		AddAlias("SkipToHouse", "_Console.MarquezFarmConsoleShortcuts.SkipToHouse");
		AddAlias("SkipToTop", "_Console.MarquezFarmConsoleShortcuts.SkipToTop");
		AddAlias("SkipToWindow", "_Console.MarquezFarmConsoleShortcuts.SkipToWindow");
		AddAlias("SkipToBackdrop", "_Console.MarquezFarmConsoleShortcuts.SkipToBackdrop");
		AddAlias("ShannonWalkUp", "_Console.MarquezFarmConsoleShortcuts.ShannonWalkUp");
		AddAlias("ShannonWalkDown", "_Console.MarquezFarmConsoleShortcuts.ShannonWalkDown");
		
		AddAlias("TuneToBarn", "MarquezFarmSignal.MarquezFarmSignal.TuneToBarn");
		AddAlias("TuneToCave", "MarquezFarmSignal.MarquezFarmSignal.TuneToCave");
		
		AddAlias("TruckEntersCave", "_Console.MarquezFarmConsoleShortcuts.TruckEntersCave");

		AddAlias("ShannonHelpStart", "MarquezFarmShannonHelp.MarquezFarmShannonHelp.StartHelp");
		AddAlias("ShannonHelpStop", "MarquezFarmShannonHelp.MarquezFarmShannonHelp.StopHelp");
	}

	private void AddAlias(string aliasName, string aliasValue)
	{
		DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
		alias.aliasName = aliasName;
		alias.aliasValue = aliasValue;
		console.aliasList.Add(alias);
	}

	public void SkipToHouse()
	{
		Marker.main.Warp(transform.Find("/ActorLightswitchPosition").position);
		// SetTimeImmediately jumps the farm clip straight to this stage, skipping the smoothing
		// and the minTime floor that SetTime applies.
		MarquezFarm.main.SetTimeImmediately(0.666f);
		MarquezFarmConway.main.SetInteriorLight();
		MarquezFarmConway.main.GetComponent<CharacterPlatformMovement>().mobility = 0f;
		MarquezFarmConway.main.transform.position = new Vector3(5.53f, 2.97f, 5.92f);
	}

	public void SkipToTop()
	{
		Marker.main.Warp(transform.Find("/TopOfHill").position);
		MarquezFarm.main.SetTimeImmediately(0.4166667f);
		// After the warp, the companion is snapped to Conway.
		transform.Find("/ShannonCompanion").GetComponent<CharacterManager>().SnapTo(MarquezFarmConway.main.transform, true);
	}

	public void SkipToWindow()
	{
		Actor.suppressAll = true;
		Transform tvPosition = transform.Find("/ConwayTvPosition");
		MarquezFarm.main.SetTimeImmediately(0.8333333f);
		MarquezFarm.main.DisableTv();
		MarquezFarmConway.main.SetInteriorLight();
		// The agent is disabled while the transform is moved and re-enabled at the new spot, so it
		// starts from the new position.
		MarquezFarmConway.main.agent.enabled = false;
		MarquezFarmConway.main.transform.position = tvPosition.position;
		MarquezFarmConway.main.transform.rotation = tvPosition.rotation;
		MarquezFarmConway.main.agent.enabled = true;
		
		// The tuning-TV objects only appear when the companion condition holds.
		if(GameStateManager.main.CheckCondition("shannon-companion"))
		{
			transform.Find("/ShannonTuningTv").gameObject.SetActive(true);
			transform.Find("/ShannonTuningTvLight").gameObject.SetActive(true);
		}
	}

	public void SkipToBackdrop()
	{
		Actor.suppressAll = true;
		Transform tvPosition = transform.Find("/ConwayTvPosition");
		// Same steps as SkipToWindow, but at a slightly later time and without the companion's
		// tuning objects.
		MarquezFarm.main.SetTimeImmediately(0.8555555f);
		MarquezFarm.main.DisableTv();
		MarquezFarmConway.main.SetInteriorLight();
		MarquezFarmConway.main.agent.enabled = false;
		MarquezFarmConway.main.transform.position = tvPosition.position;
		MarquezFarmConway.main.transform.rotation = tvPosition.rotation;
		MarquezFarmConway.main.agent.enabled = true;
	}

	public void ShannonWalkUp()
	{
		Marker.main.Warp(transform.Find("/ActorLightswitchPosition").position);
		transform.Find("/ShannonCompanion").GetComponent<MarquezFarmStaircase>().WalkUp();
	}

	public void ShannonWalkDown()
	{
		Marker.main.Warp(transform.Find("/TopOfHill").position);
		transform.Find("/ShannonCompanion").GetComponent<MarquezFarmStaircase>().WalkDown();
	}
	
	/// <summary>
	/// Tunes the signal to the cave first, then calls the truck's cave entry directly.
	/// </summary>
	public void TruckEntersCave()
	{
		transform.Find("/MarquezFarmSignal").GetComponent<MarquezFarmSignal>().TuneToCave();
		transform.Find("/MarquezFarmEnterKrz").GetComponent<MarquezFarmEnterKrz>().TruckEntersCave();
	}
}
