using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

/// <summary>
/// Stores a possible outcome for resources pages
/// </summary>
public class XanaduResearchResult
{
	public string body;
	public int realismAdjustment;
	public int romanceAdjustment;
}

/// <summary>
/// Daily assistant minigame: hire assistants, assign them to research, and apply the day's realism,
/// romance and mold changes stored in game vars.
/// </summary>
public class XanaduResourcesMetaGame : MonoBehaviour
{
	public TextAsset researchResultsXml;
	
	private Dictionary<string, List<XanaduResearchResult>> researchResults;
	private List<string> availableAssistants;
	private List<string> hiredAssistants;

	private int debuggingAssignmentCount;
	private int transcriptionAssignmentCount;
	private int speculationAssignmentCount;
	private int todayAvailableAssistantCount;
	private int realism;
	private int romance;
	private int mold;
	private int time;
	
	public void Start()
	{
		EventManager.AddEventListener("setup-xanadu-test-vars", OnSetupTestVars);
		EventManager.AddEventListener("xanadu-new-hire", OnNewHire);
		EventManager.AddEventListener("xanadu-advance-day", OnAdvanceDay);
		EventManager.AddEventListener("display-resources", OnDisplayResources);
		EventManager.AddEventListener("display-pdp", OnDisplayPdp);
		EventManager.AddEventListener("pdp-skeletons-appear", OnSkeletonsAppear);
		EventManager.AddEventListener("back-to-hotmk", OnBackToHOTMK);
		EventManager.AddEventListener("assistant-follows-strangers", OnAssistantFollowsStrangers);
		EventManager.AddEventListener("weaver-follows-strangers", OnWeaverFollowsStrangers);
		
		string[] bars = new string[]{ "debugging", "transcription", "speculation" };
	
		availableAssistants = new List<string> ()
			{ "mary_ann", "rick", "greg", "weaver", "andrew", "amy", "roberta"};
		availableAssistants.Shuffle();
		hiredAssistants = new List<string>();
		
		realism = GameStateManager.main.GetGameVar ("xanadu-resources-realism").ToInteger ();
		romance = GameStateManager.main.GetGameVar ("xanadu-resources-romance").ToInteger ();
		mold = GameStateManager.main.GetGameVar ("xanadu-resources-mold").ToInteger ();
		
		
		foreach (string bar in bars)
		{
			// Registers events for counts 1 through 7. Copying into locals keeps the values each
			// lambda captures separate.
			for (int i = 1; i < 8; i++)
			{
				string _cat = bar;
				int count = i;
				EventManager.AddEventListener (
					string.Format("xanadu-assign-{0}-{1}", _cat, count),
					()=>OnAssignResearch(_cat, count));
			}
		}
		
		ParseResearchResultsXml();
	}
	
	private void OnNewHire()
	{
		//if we hired somebody today, don't hire anymore
		if (GameStateManager.main.CheckCondition("xanadu-resources-hired-today")) {
			return;
		}
		
		//decide what hire is next, the weaver comes once we already have two hires
		availableAssistants.Shuffle();
		string new_hire;
		// Weaver is only chosen once two assistants are hired; before that, a random other name is
		// taken.
		if(hiredAssistants.Count >= 2 && availableAssistants.Contains("weaver"))
		{
			new_hire = "weaver";
		}
		else {
			// Throws if nobody is left to hire.
			new_hire = availableAssistants.Find(a => a != "weaver") ?? availableAssistants[0];
		}
		
		//remove the new hire from our list of available assistants
	 	availableAssistants.Remove(new_hire);
		
		//deal with the new hire as being a new hire
		GameStateManager.main.SetGameVar("xanadu-resources-last-hire", new_hire);
		hiredAssistants.Add(new_hire);
		// Counts a new hire as available on the day they are hired.
		GameStateManager.main.SetGameVar("xanadu-resources-assistants",hiredAssistants.Count);
		
		todayAvailableAssistantCount++;
		GameStateManager.main.SetGameVar("xanadu-resources-today-available-assistants",todayAvailableAssistantCount);

		//set that weve hired today so we dont allow it more than once
		GameStateManager.main.SetGameVar("xanadu-resources-hired-today","true");
		
		//is this our new weaver?
		if(new_hire == "weaver")
		{
			GameStateManager.main.SetGameVar("xanadu-resources-weaver-available",true);
			GameStateManager.main.SetGameVar("xanadu-resources-hired-weaver",true);
		}
		
		//finally update the counter of available assistants to hire
		GameStateManager.main.SetGameVar("xanadu-resources-assistants-hireable", availableAssistants.Count);
	}
	
	private void OnDisplayPdp()
	{
		// the pdp SIM doesn't have a corresponding PAGE, load it here
		XanaduSimulation.main.Load("pdp");
	}
	
	private void OnAdvanceDay()
	{
		//load the pdp page
		XanaduSimulation.main.Load("pdp");
		
		//reset the messages
		GameStateManager.main.SetGameVar("xanadu-resources-message-count", 0);
		GameStateManager.main.SetGameVar("xanadu-resources-message-1","");
		GameStateManager.main.SetGameVar("xanadu-resources-message-2","");
		GameStateManager.main.SetGameVar("xanadu-resources-message-3","");
		
		//count up the messages as we go along
		int r = 0;
	
		//copy the list of hired assistants
		List<string> assistants = new List<string>(hiredAssistants);
		
		//shuffle assistiants
		assistants.Shuffle();
		
		//assign each debugging assistant
		for (int i = 0; i < debuggingAssignmentCount; i++)
		{
			r++;
			//take the first as the researcher
			string researcher = assistants[0];
			assistants.Remove(researcher);
			// Only message slots 1 through 3 are cleared, so a fourth or later message stays in
			// its var until it is overwritten.
			GameStateManager.main.SetGameVar("xanadu-resources-message-"+r, GetResultMessage("debugging",researcher));
		}
		
		//assign each transcription assistant
		for (int i = 0; i < transcriptionAssignmentCount; i++)
		{
			r++;
			//take the first as the researcher
			string researcher = assistants[0];
			assistants.Remove(researcher);
			GameStateManager.main.SetGameVar("xanadu-resources-message-"+r, GetResultMessage("transcription",researcher));
		}
		
		//assign each speculation assistant
		for (int i = 0; i < speculationAssignmentCount; i++)
		{
			r++;
			//take the first as the researcher
			string researcher = assistants[0];
			assistants.Remove(researcher);
			GameStateManager.main.SetGameVar("xanadu-resources-message-"+r, GetResultMessage("speculation",researcher));
		}
		
		//cache the number of messages we gave
		GameStateManager.main.SetGameVar("xanadu-resources-message-count", r);
		
		//increment mold at a slightly random rate
		mold += 10 + UnityEngine.Random.Range(-2,2);
		
		// if mold is over a certain amount...
		if(mold >= 40)
		{
			//shift romance up and realism down
			romance += 10 + UnityEngine.Random.Range(-2,2);
			realism -= 10 + UnityEngine.Random.Range(-2,2);
		}
		
		//clamp levels to be between 0 and 100
		mold = Mathf.Clamp(mold,0,100);
		realism = Mathf.Clamp(realism,0,100);
		romance = Mathf.Clamp(romance,0,100);
		
		//set them gameVars
		GameStateManager.main.SetGameVar ("xanadu-resources-realism", realism);
		GameStateManager.main.SetGameVar ("xanadu-resources-romance", romance);
		GameStateManager.main.SetGameVar ("xanadu-resources-mold", mold);
		
		//increment we've done another day
		time++;
		GameStateManager.main.SetGameVar("xanadu-resources-time", time);
		
		//resets for the next day
		debuggingAssignmentCount = 0;
		transcriptionAssignmentCount = 0;
		speculationAssignmentCount = 0;
		todayAvailableAssistantCount = hiredAssistants.Count;
		GameStateManager.main.SetGameVar("xanadu-resources-today-available-assistants", todayAvailableAssistantCount);
		
		//reset that we've hired someone today so we can hire again
		GameStateManager.main.SetGameVar("xanadu-resources-hired-today","false");
	}
	
	private void OnAssignResearch(string category, int assistantCount)
	{
		switch (category)
		{
		case "debugging":
			debuggingAssignmentCount += assistantCount;
			break;
		case "transcription":
			transcriptionAssignmentCount += assistantCount;
			break;
		case "speculation":
			speculationAssignmentCount += assistantCount;
			break;
		}
		
		// Nothing here stops the count from going below zero.
		todayAvailableAssistantCount -= assistantCount;
		GameStateManager.main.SetGameVar("xanadu-resources-today-available-assistants", todayAvailableAssistantCount);
	}
	
	private void OnSetupTestVars()
	{
		EventManager.TriggerEvent("xanadu-new-hire");
	}
	
	private string GetResultMessage(string category, string assistantName)
	{
		// When a category's XML results run out, a fixed message with a fixed score change is
		// used. Each XML result is used only once.
		if (researchResults[category].Count == 0)
		{
			string m = string.Empty;
			switch (category)
			{
			case "debugging":
				m = "$assistant fixed bugs.";
				realism += 10 + UnityEngine.Random.Range(-2,2);
				romance -= 10 + UnityEngine.Random.Range(-2,2);
				break;
			case "transcription":
				m = "$assistant transcribed experiences.";
				realism += 5 + UnityEngine.Random.Range(-2,2);
				romance += 5 + UnityEngine.Random.Range(-2,2);
				break;
			case "speculation":
				m = "$assistant had ideas.";
				realism -= 10 + UnityEngine.Random.Range(-2,2);
				romance += 10 + UnityEngine.Random.Range(-2,2);
				break;
			}
			// For example, "mary_ann" becomes "Mary ann".
			return m.Replace("$assistant", TextUtils.UppercaseFirst(assistantName.Replace("_", " ")));
		}
		else
		{
			researchResults[category].Shuffle();
			XanaduResearchResult r = researchResults[category][0];
			researchResults[category].Remove(r);
			realism += r.realismAdjustment;
			romance += r.romanceAdjustment;
			return r.body.Replace("$assistant", TextUtils.UppercaseFirst(assistantName.Replace("_", " ")));
		}
	}
	
	private void ParseResearchResultsXml()
	{
		researchResults = new Dictionary<string, List<XanaduResearchResult>>();
		researchResults["debugging"] = new List<XanaduResearchResult>();
		researchResults["transcription"] = new List<XanaduResearchResult>();
		researchResults["speculation"] = new List<XanaduResearchResult>();
		
		XmlDocument d = new XmlDocument();
		d.LoadXml(researchResultsXml.text);
		foreach(XmlNode n in d.DocumentElement.SelectNodes("result"))
		{
			XanaduResearchResult r = new XanaduResearchResult();
			// Throws if the realism, romance or category attribute is missing, or if the category
			// is not one of the three names.
			r.realismAdjustment = Convert.ToInt32(n.Attributes["realism"].Value);
			r.romanceAdjustment = Convert.ToInt32(n.Attributes["romance"].Value);
			r.body = TextUtils.TrimLines(n.InnerXml).Trim();
			string cat = n.Attributes["category"].Value;
			researchResults[cat].Add(r);
		}
	}
	
	private void OnDisplayResources()
	{
		// the resources SIM doesn't have a corresponding PAGE, so change the sim to display the resources 
		XanaduSimulation.main.Load("resources");
	}
	
	private void OnSkeletonsAppear()
	{
		mold = 0;
		GameStateManager.main.SetGameVar ("xanadu-resources-mold", mold);
	}
	
	private void OnBackToHOTMK()
	{
		XanaduSimulation.main.Load("hotmk");
	}
	
	private void OnAssistantFollowsStrangers()
	{
		hiredAssistants.Shuffle();
		// Throws if no assistants are hired.
		string lost_research_assistant = hiredAssistants[0];
		hiredAssistants.Remove(lost_research_assistant);
		GameStateManager.main.SetGameVar("xanadu-resources-assistants", hiredAssistants.Count);
		
		todayAvailableAssistantCount--;
		GameStateManager.main.SetGameVar("xanadu-resources-today-available-assistants", todayAvailableAssistantCount);
	}
	
	private void OnWeaverFollowsStrangers()
	{
		// If weaver was never hired, the count still goes down by one.
		hiredAssistants.Remove("weaver");
		GameStateManager.main.SetGameVar("xanadu-resources-weaver-available", false);
		GameStateManager.main.SetGameVar("xanadu-resources-assistants", hiredAssistants.Count);
		
		todayAvailableAssistantCount--;
		GameStateManager.main.SetGameVar("xanadu-resources-today-available-assistants", todayAvailableAssistantCount);
	}
}
