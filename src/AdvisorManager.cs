/*
 * Keeps the party's roster of advisors as a singleton component and answers queries over it by
 * skill key ("Animals", "Battle", "Rituals", "Trade", "Wayfare"). Advisors are either passed in or
 * instantiated from a prefab, filled from AdvisorReader's pool, parented under this object and
 * appended to the list. Most other methods address them by list index. Experience is added per
 * skill, and CheckLevel raises a level once the experience reaches the threshold that
 * GetExpThreshold also reports. GetAdvisorStats builds the tooltip text from the wrapped
 * description and the nonzero skills, sorted from high to low and shown as level words.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvisorManager : MonoBehaviour {

	/// <summary>
	/// Singleton reference set by the first Awake; Instance() returns it, so it is null until that
	/// has run.
	/// </summary>
	private static AdvisorManager _advisorManager;
	/// <summary>
	/// The roster. Every int advisor parameter in this class is an index into this list, and
	/// indices shift down when RemoveAdvisor takes an earlier entry out.
	/// </summary>
	public List<AdvisorStatus> advisors;
	public bool advisorRead;
	[SerializeField]
	protected GameObject _AdvisorTemplate;
	/// <summary>
	/// When set, newly added advisors get preset experience values (see AddAdvisor).
	/// </summary>
	public bool _PlebMode;

	public static AdvisorManager Instance(){
		return _advisorManager;
	}

	/// <summary>
	/// Keeps the first instance, and any later one destroys its own GameObject. Unlike
	/// AdvisorReader, this object is not marked here to survive scene loads.
	/// </summary>
	void Awake(){
		if (!_advisorManager){
			_advisorManager = this;

			if (!_advisorManager){
				Debug.LogError("There is no 'EventManager' in the scene!");
			}
		}
		else if (_advisorManager != this){
			Debug.LogWarning("Removing duplicate 'EventManager': " + this.name);
			Destroy(gameObject);
		}
	}

	//since all units are generated random we treat it here
	public void SetAdvisorClass(AdvisorStatus advisor){
		// Picks the class of the highest skill. Comparisons are strict, so ties go to the skill
		// checked first, in the order Animals, Battle, Rituals, Trade, Wayfare; for example,
		// animal 3 and trade 3 gives Drover. If every skill is 0, no branch runs and advisorClass
		// is left as it was.
		int maxSkill;
		maxSkill = 0;

		if (advisor.animalSkill > maxSkill){
			advisor.advisorClass = AdvisorStatus.Class.Drover;
			maxSkill = advisor.animalSkill;
		}
		if (advisor.battleSkill > maxSkill){
			advisor.advisorClass = AdvisorStatus.Class.Soldier;
			maxSkill = advisor.battleSkill;
		}
		if (advisor.ritualSkill > maxSkill){
			advisor.advisorClass = AdvisorStatus.Class.Ritegiver;
			maxSkill = advisor.ritualSkill;
		}
		if (advisor.tradeSkill > maxSkill){
			advisor.advisorClass = AdvisorStatus.Class.Merchant;
			maxSkill = advisor.tradeSkill;
		}
		if (advisor.wayfareSkill > maxSkill){
			advisor.advisorClass = AdvisorStatus.Class.Guide;
		}
	}		

	//Check if a culture is on the roster
	//input culture
	//return 1 if on roster, 0 if not
	public int RosterCulture(string culture){
		// Scans every advisor without stopping early, and the result is 1 if any of them matches.
		// An unrecognised culture string falls to the default branch, so the method returns 0.
		int pResult;
		pResult = 0;

		foreach (AdvisorStatus pAdvisor in advisors){
			switch (culture){
				case "Roman":
					if (pAdvisor.advisorCulture == AdvisorStatus.Culture.Roman){
						pResult = 1;
					}
					break;
				case "Parthian":
					if (pAdvisor.advisorCulture == AdvisorStatus.Culture.Parthian){
						pResult = 1;
					}
					break;
				case "Kushan":
					if (pAdvisor.advisorCulture == AdvisorStatus.Culture.Kushan){
						pResult = 1;
					}
					break;
				case "Han":
					if (pAdvisor.advisorCulture == AdvisorStatus.Culture.Han){
						pResult = 1;
					}
					break;
				case "Nomad":
					if (pAdvisor.advisorCulture == AdvisorStatus.Culture.Nomad){
						pResult=1;
					}
					break;
				default:
					break;
			}
		}

		return pResult;
	}

	//Check the highest skill level among the team
	//input skill name
	//return skill level
	public int RosterSkill(string skill){
		// Starts at 0, so an empty roster, or one where nobody has the skill, returns 0. An
		// unknown skill name logs an error once per advisor and also returns 0.
		int pResult;
		pResult = 0;

		foreach (AdvisorStatus pAdvisor in advisors){
			switch(skill){
				case "Animals":
					if (pAdvisor.animalSkill > pResult){
						pResult = pAdvisor.animalSkill;
					}
					break;
				case "Battle":
					if (pAdvisor.battleSkill > pResult){
						pResult = pAdvisor.battleSkill;
					}
					break;
				case "Rituals":
					if (pAdvisor.ritualSkill > pResult){
						pResult = pAdvisor.ritualSkill;
					}
					break;
				case "Trade":
					if (pAdvisor.tradeSkill > pResult){
						pResult = pAdvisor.tradeSkill;
					}
					break;
				case "Wayfare":
					if (pAdvisor.wayfareSkill > pResult){
						pResult = pAdvisor.wayfareSkill;
					}
					break;
				default:
					Debug.LogError("Value doesn't exist " + skill);
					break;
			}
		}

		return pResult;
	}

	//Check the highest skilled advisor 
	//skill name
	//returns advisor index
	public int RosterAdvisor(string skill){
		// Tracks the best value and its index with a strict comparison, so the lowest index wins
		// ties. pResult stays 0 when the roster is empty or nobody has the skill, which looks the
		// same as advisor 0 being the best.
		int pResult;
		int pMax;
		pResult = 0;
		pMax = 0;

		for (int i=0; i< advisors.Count;i++){
			switch(skill){
				case "Animals":
					if (advisors[i].animalSkill > pMax){
						pMax = advisors[i].animalSkill;
						pResult = i;
					}
					break;
				case "Battle":
					if (advisors[i].battleSkill > pMax){
						pMax = advisors[i].battleSkill;
						pResult = i;
					}
					break;
				case "Rituals":
					if (advisors[i].ritualSkill > pMax){
						pMax = advisors[i].ritualSkill;
						pResult = i;
					}
					break;
				case "Trade":
					if (advisors[i].tradeSkill > pMax){
						pMax = advisors[i].tradeSkill;
						pResult = i;
					}
					break;
				case "Wayfare":
					if (advisors[i].wayfareSkill > pMax){
						pMax = advisors[i].wayfareSkill;
						pResult = i;
					}
					break;
				default:
					Debug.LogError("Value doesn't exist " + skill);
					break;
			}
		}

		return pResult;
	}

	//for the specific advisor 
	//returns the skill of the advisor's class
	public string GetOrderedSkills(int advisor){
		// Maps the class back to the skill key string that the other methods accept; ERROR comes
		// back only for a class value outside the five cases.
		switch (advisors[advisor].advisorClass){
			case AdvisorStatus.Class.Drover:
				return "Animals";	
			case AdvisorStatus.Class.Soldier:
				return "Battle";
			case AdvisorStatus.Class.Ritegiver:
				return "Rituals";
			case AdvisorStatus.Class.Merchant:
				return "Trade";
			case AdvisorStatus.Class.Guide:
				return "Wayfare";
			default:
				return "ERROR";
		}	
	}

	//return string that shows the stats in an order
	public string GetAdvisorStats(AdvisorStatus advisor){
		// Builds the tooltip: the wrapped description, a blank line, then one line per nonzero
		// skill, highest first, with the number replaced by a level word.
		Dictionary<string, int> pSkillDict = new Dictionary<string, int>();
		List<string> pOrderedList = new List<string>();
		List<string> pRemoval = new List<string>();
		string pResult;

		//create a dict of the skills
		pSkillDict.Add("Animals", advisor.animalSkill);
		pSkillDict.Add("Battle", advisor.battleSkill);
		pSkillDict.Add("Rituals", advisor.ritualSkill);
		pSkillDict.Add("Trade", advisor.tradeSkill);
		pSkillDict.Add("Wayfare", advisor.wayfareSkill);

		//find skills that have zero level
		foreach(KeyValuePair<string, int> pPair in pSkillDict){
			if (pPair.Value == 0){
				pRemoval.Add(pPair.Key);
			}
		}

		//removes skills with zero value
		foreach (string pItem in pRemoval){
			// Removal happens in a separate loop because changing a Dictionary while enumerating
			// it throws.
			pSkillDict.Remove(pItem);
		}

		//insertion sorting algorithm
		foreach(KeyValuePair<string, int> pPair in pSkillDict){
			// Each entry is inserted before the first listed entry with a smaller value, which
			// gives descending order; with equal values the newcomer goes after the existing ones.
			// Example: Animals 2, Rituals 3, Trade 2 yields Rituals: 3, Animals: 2, Trade: 2.
			if (pOrderedList.Count > 0){
				bool pAdded;
				pAdded = false;
				for(int i=0; i<pOrderedList.Count;i++){
					// The stored value is read back from the last character of the formatted
					// string, for example 3 from Rituals: 3.
					if (pPair.Value > int.Parse(string.Empty+pOrderedList[i][pOrderedList[i].Length-1])){
						pOrderedList.Insert(i, pPair.Key + ": " + pPair.Value);
						pAdded = true;
						break;
					}
				}
				if (!pAdded){
					pOrderedList.Add(pPair.Key + ": " + pPair.Value);
				}
			}
			else{
				pOrderedList.Add(pPair.Key + ": " + pPair.Value);
			}
		}

		pResult = string.Empty;

		pResult = pResult + GetAdvisorDescription(advisor) + "\n\n";

		foreach(string pString in pOrderedList){
			// GetSkillLevel turns, for example, Trade: 4 into Trade: Excellent.
			pResult = pResult + GetSkillLevel(pString) + "\n";
		}

		//Temp: to show destiny and days left in the tooltip
		if (advisors.IndexOf(advisor) == 0){
			// Only the advisor at roster index 0 gets the destiny line. An advisor that is not in
			// the roster gets IndexOf -1 and no extra text.
			pResult = pResult + '\n' + "<size=20><color=#f3b85e>" 
				+ DestinyManager.Instance()._Destiny + '\n' + "</color></size>";
			
			// Days left are shown only when the current task has a positive time limit.
			if (TaskManager.Instance()._CurrentTask.timeLimit > 0){			
			pResult = pResult + '\n' + "<size=20>Days left: " 
				+ TaskManager.Instance()._DaysLeft + "</size>";
			}
		}
		return pResult;
	}

	/// <summary>
	/// Wraps the description for the tooltip. pCharCount counts characters since the last break,
	/// and pSpaceCount records whether a space has already been kept on this line. A space after 12
	/// or more characters becomes a line break; otherwise the first space is kept and the next
	/// space always breaks. Example: A quiet trader from becomes A quiet, then trader from on the
	/// next line.
	/// </summary>
	protected string GetAdvisorDescription(AdvisorStatus advisor){
		string pResult;
		int pSpaceCount;
		int pCharCount;
		pResult = string.Empty;
		pSpaceCount = 0;
		pCharCount = 0;

		foreach(char pChar in advisor.description){
			if (pChar == ' ' && pSpaceCount < 1){
				if (pCharCount >= 12){
					pResult = pResult + '\n';
					pCharCount = 0;
					pSpaceCount = 0;
				}
				else{
					pSpaceCount++;
					pResult = pResult + pChar;
				}
			}
			else if(pChar == ' ' && pSpaceCount == 1){
				pResult = pResult + '\n';
				pCharCount = 0;
				pSpaceCount = 0;
			}
			else{
				pResult = pResult + pChar;
				pCharCount++;
			}
		}
		return pResult;
	}

	//Check if the advisor can level up
	//if he can then add a notification of the level up
	protected void CheckLevel(int advisor){
		// The threshold is (skill+1)^2 times skill-2 clamped to 1..8: skill 0 needs 1, skill 3
		// needs 16, skill 4 needs 50 and skill 5 needs 108. Each skill rises at most one level per
		// call, and experience is reset to 0, so any surplus is discarded. The notification is
		// sent before the level is raised.
		if (advisors[advisor].animalExp >= Mathf.Pow(advisors[advisor].animalSkill + 1, 2) * Mathf.Clamp(advisors[advisor].animalSkill - 2, 1, 8)){
			TradeUIManager.Instance().NotifyAdvisorEvent("Animals", advisor, "LevelUp");
			advisors[advisor].animalSkill++;
			advisors[advisor].animalExp = 0;
		}
		if (advisors[advisor].battleExp >= Mathf.Pow(advisors[advisor].battleSkill + 1, 2) * Mathf.Clamp(advisors[advisor].battleSkill - 2, 1, 8)){
			TradeUIManager.Instance().NotifyAdvisorEvent("Battle", advisor, "LevelUp");
			advisors[advisor].battleSkill++;
			advisors[advisor].battleExp = 0;
		}
		if (advisors[advisor].ritualExp >= Mathf.Pow(advisors[advisor].ritualSkill + 1, 2) * Mathf.Clamp(advisors[advisor].ritualSkill - 2, 1, 8)){
			TradeUIManager.Instance().NotifyAdvisorEvent("Rituals", advisor, "LevelUp");
			advisors[advisor].ritualSkill++;
			advisors[advisor].ritualExp = 0;
		}
		if (advisors[advisor].tradeExp >= Mathf.Pow(advisors[advisor].tradeSkill + 1, 2) * Mathf.Clamp(advisors[advisor].tradeSkill - 2, 1, 8)){
			TradeUIManager.Instance().NotifyAdvisorEvent("Trade", advisor, "LevelUp");
			advisors[advisor].tradeSkill++;
			advisors[advisor].tradeExp = 0;
		}
		if (advisors[advisor].wayfareExp >= Mathf.Pow(advisors[advisor].wayfareSkill + 1, 2) * Mathf.Clamp(advisors[advisor].wayfareSkill - 2, 1, 8)){
			TradeUIManager.Instance().NotifyAdvisorEvent("Wayfare", advisor, "LevelUp");
			advisors[advisor].wayfareSkill++;
			advisors[advisor].wayfareExp = 0;
		}
	}
	//Get the experience value for the skill below levelup
	//use round to int because using int truncates the result
	public int GetExpThreshold(int advisor, string skill){
		// Uses the same formula as CheckLevel; Mathf.Pow returns a float, hence the rounding.
		// Unknown skills log an error and return 0.
		switch (skill){
			case "Animals":
				return Mathf.RoundToInt(Mathf.Pow(advisors[advisor].animalSkill+1, 2) * Mathf.Clamp(advisors[advisor].animalSkill - 2, 1, 8));
			case "Battle":
				return Mathf.RoundToInt(Mathf.Pow(advisors[advisor].battleSkill+1, 2) * Mathf.Clamp(advisors[advisor].battleSkill - 2, 1, 8));
			case "Rituals":
				return Mathf.RoundToInt(Mathf.Pow(advisors[advisor].ritualSkill+1, 2) * Mathf.Clamp(advisors[advisor].ritualSkill - 2, 1, 8));
			case "Trade":
				return Mathf.RoundToInt(Mathf.Pow(advisors[advisor].tradeSkill+1, 2) * Mathf.Clamp(advisors[advisor].tradeSkill - 2, 1, 8));
			case "Wayfare":
				return Mathf.RoundToInt(Mathf.Pow(advisors[advisor].wayfareSkill+1, 2) * Mathf.Clamp(advisors[advisor].wayfareSkill - 2, 1, 8));
			default:
				Debug.LogError("Skill could not be found: " + skill);
				return 0;
		}
	}

	//Add experience to the advisor then check if he can level up
	//if its meant to add a notification
	public void AddExp(int advisor, string skill, int exp, bool note){
		// An unknown skill logs an error but still falls through to the notification and the level
		// check.
		switch (skill){
			case "Animals":
				advisors[advisor].animalExp += exp;
				break;
			case "Battle":
				advisors[advisor].battleExp += exp;
				break;
			case "Rituals":
				advisors[advisor].ritualExp += exp;
				break;
			case "Trade":
				advisors[advisor].tradeExp += exp;
				break;
			case "Wayfare":
				advisors[advisor].wayfareExp += exp;
				break;
			default:
				Debug.LogError("Skill could not be found: " + skill);
				break;
		}
		if (note){
			// The message uses the GameObject name, which AddHero, AddCompanion and LoadAdvisor
			// set to advisorName.
			TradeUIManager.Instance().AddNotification(advisors[advisor].name + " gained experience in " + skill, TradeUIManager.Goods.None, Color.white);
		}
		// Runs after every addition, so a gain that reaches the threshold raises the level at
		// once, by at most one level per skill.
		CheckLevel(advisor);
	}

	//return advisor portrait
	public Sprite GetPortrait(int advisor){
		return advisors[advisor].portrait;
	}

	//formats the skill to display strings
	protected string GetSkillLevel(string skill){
		string pResult;
		pResult = skill;
		// Replaces digits anywhere in the string. Skill keys contain none, so only the value
		// changes, and none of the level words contains a digit, so later replacements cannot
		// alter earlier ones.
		pResult = pResult.Replace("0", "No Skill");
		pResult = pResult.Replace("1", "Fair");
		pResult = pResult.Replace("2", "Good");
		pResult = pResult.Replace("3", "Very Good");
		pResult = pResult.Replace("4", "Excellent");
		pResult = pResult.Replace("5", "Superior");
		pResult = pResult.Replace("6", "Incredible");
		pResult = pResult.Replace("7", "Epic");
		pResult = pResult.Replace("8", "Legendary");
		return pResult;
	}

	//From random families
	//Get a pseudorandom advisor
	//mainly for AI advisors
	public void GetAdvisor(AdvisorStatus advisor){
		int pTemp;

		// Draws a random pool index whose portrait is not yet marked as used and fills the given
		// component from it; the advisor is not added to the roster here.
		pTemp=AdvisorReader.Instance().GetRandomIndex();
		AdvisorReader.Instance().GetAdvisor(pTemp, advisor);
	}

	//receives advisor object
	//adds advisor to list
	//calculates experience in case of pleb mode
	//notifies advisor was acquired
	public void AddAdvisor(AdvisorStatus advisor){
		// Order matters: preset experience is applied and the portrait is recorded before the
		// advisor joins the list and the hire is announced.
		advisor.transform.parent = gameObject.transform;
		if (_PlebMode)
		{
			// Pleb mode preset is (skill+1)^2 - 3, clamped to 0..65. Skill 0 gives 0, skill 2
			// gives 6 against a threshold of 9, skill 3 gives 13 against 16, skill 4 gives 22
			// against 50, and skill 8 would give 78 but is capped at 65.
			advisor.animalExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(advisor.animalSkill + 1, 2) - 3), 0, 65);
			advisor.battleExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(advisor.battleSkill + 1, 2) - 3), 0, 65);
			advisor.ritualExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(advisor.ritualSkill + 1, 2) - 3), 0, 65);
			advisor.tradeExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(advisor.tradeSkill + 1, 2) - 3), 0, 65);
			advisor.wayfareExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(advisor.wayfareSkill + 1, 2) - 3), 0, 65);
		}
		// Records the portrait sprite's name in the reader's used list, which GetRandomIndex
		// checks pool portrait names against.
		AdvisorReader.Instance().AdvisorChosen(advisor);
		advisors.Add(advisor);

		TradeUIManager.Instance().AddNotification(
		   advisor.advisorName + " was hired", TradeUIManager.Goods.None, Color.white);

		EventManager.Instance().NotifyCollect();
	}

	//destroy advisor
	public void RemoveAdvisor(int index){
		GameObject pRemoved;
		// The GameObject is fetched before RemoveAt because afterwards the index points at the
		// next advisor; every later advisor moves down one index.
		pRemoved = advisors[index].gameObject;
		advisors.RemoveAt(index);
		Destroy(pRemoved);
		// Shrinks the list's capacity to its count.
		advisors.TrimExcess();
	}

	//create advisor from template
	//fill it with the advisor at the given index
	public void AddHero(int index){
		GameObject pTemp;

		// Instantiated at this manager's position and parented to it, like the advisors passed to
		// AddAdvisor.
		pTemp = Instantiate(_AdvisorTemplate, transform.position, Quaternion.identity);
		pTemp.transform.parent = gameObject.transform;
		// GetAdvisor copies the pool entry and sets the class through SetAdvisorClass. Unlike
		// AddAdvisor, this marks no portrait as used and sends no hire notification.
		AdvisorReader.Instance().GetAdvisor(index, pTemp.GetComponent<AdvisorStatus>());
		advisors.Add(pTemp.GetComponent<AdvisorStatus>());
		pTemp.name = pTemp.GetComponent<AdvisorStatus>().advisorName;
		// Same pleb mode preset as in AddAdvisor.
		if (_PlebMode){
			AdvisorStatus pAdvisor;
			pAdvisor = pTemp.GetComponent<AdvisorStatus>();
			pAdvisor.animalExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.animalSkill+1, 2) - 3), 0, 65);
			pAdvisor.battleExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.battleSkill+1, 2) - 3), 0, 65);
			pAdvisor.ritualExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.ritualSkill+1, 2) - 3), 0, 65);
			pAdvisor.tradeExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.tradeSkill+1, 2) - 3), 0, 65);
			pAdvisor.wayfareExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.wayfareSkill+1, 2) - 3), 0, 65);
		}
	}

	//Add companion creates an advisor through the AdvisorReader
	public void AddCompanion(int index){
		GameObject pTemp;

		// Follows the same steps as AddHero.
		pTemp = Instantiate(_AdvisorTemplate, transform.position, Quaternion.identity);
		pTemp.transform.parent = gameObject.transform;
		AdvisorReader.Instance().GetAdvisor(index, pTemp.GetComponent<AdvisorStatus>());
		advisors.Add(pTemp.GetComponent<AdvisorStatus>());
		pTemp.name = pTemp.GetComponent<AdvisorStatus>().advisorName;
		if (_PlebMode){
			AdvisorStatus pAdvisor;
			pAdvisor = pTemp.GetComponent<AdvisorStatus>();
			pAdvisor.animalExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.animalSkill+1, 2) - 3), 0, 65);
			pAdvisor.battleExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.battleSkill+1, 2) - 3), 0, 65);
			pAdvisor.ritualExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.ritualSkill+1, 2) - 3), 0, 65);
			pAdvisor.tradeExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.tradeSkill+1, 2) - 3), 0, 65);
			pAdvisor.wayfareExp = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(pAdvisor.wayfareSkill+1, 2) - 3), 0, 65);
		}
	}

	//Same as add advisor
	//doesn't use difficulty
	public void LoadAdvisor(int index){
		GameObject pTemp;

		// Same as AddHero but without the pleb mode preset, so experience is left as the template
		// holds it.
		pTemp = Instantiate(_AdvisorTemplate, transform.position, Quaternion.identity);
		pTemp.transform.parent = gameObject.transform;
		AdvisorReader.Instance().GetAdvisor(index, pTemp.GetComponent<AdvisorStatus>());
		advisors.Add(pTemp.GetComponent<AdvisorStatus>());
		pTemp.name = pTemp.GetComponent<AdvisorStatus>().advisorName;
	}

	//formula to determine combatant count from roster
	public int GetCombatantCount(){
		int pTemp;
		pTemp = 0;

		foreach(AdvisorStatus pAdvisor in advisors){
			// Each advisor adds battle skill minus 4, clamped to 1..4: battle 5 or less counts 1,
			// 6 counts 2, 7 counts 3, and 8 or more counts 4. Battle 3, 6 and 9 give 7; an empty
			// roster gives 0.
			pTemp = pTemp + Mathf.Clamp(pAdvisor.battleSkill - 4, 1, 4);
		}

		return pTemp;
	}

	//count the number of advisors in a specific class
	//returns count
	public int ClassCount(string _class){
		int pTemp;
		pTemp = 0;

		for (int i=0; i< advisors.Count;i++){
			// Compares against the enum member name, case-sensitively, for example Soldier.
			if (advisors[i].advisorClass.ToString() == _class){
				pTemp++;
			}
		}
		return pTemp;
	}

	//get all the skill levels in an array in a specific order
	//returns array
	public int[] GetAdvisorLevels(int advisor){
		int[] pResult;
		pResult = new int[5];

		// The index order Animals, Battle, Rituals, Trade, Wayfare matches SetAdvisorLevels, so
		// the arrays round-trip.
		pResult[0] = advisors[advisor].animalSkill;
		pResult[1] = advisors[advisor].battleSkill;
		pResult[2] = advisors[advisor].ritualSkill;
		pResult[3] = advisors[advisor].tradeSkill;
		pResult[4] = advisors[advisor].wayfareSkill;

		return pResult;
	}

	//get all the experience levels in an array in a specific order
	//return array
	public int[] GetAdvisorExp(int advisor){
		int[] pResult;
		pResult = new int[5];

		// Uses the same index order as SetAdvisorExp.
		pResult[0] = advisors[advisor].animalExp;
		pResult[1] = advisors[advisor].battleExp;
		pResult[2] = advisors[advisor].ritualExp;
		pResult[3] = advisors[advisor].tradeExp;
		pResult[4] = advisors[advisor].wayfareExp;

		return pResult;
	}

	//set the skill levels in the order given
	//input array with in specific order
	public void SetAdvisorLevels(int advisor, int[] i){
		// Needs at least five elements, and any beyond index 4 are ignored. No level check or
		// class update follows.
		advisors[advisor].animalSkill = i[0];
		advisors[advisor].battleSkill = i[1];
		advisors[advisor].ritualSkill = i[2];
		advisors[advisor].tradeSkill = i[3];
		advisors[advisor].wayfareSkill = i[4];
	}

	//sets the experience value in the set order
	//input array with specific order
	public void SetAdvisorExp(int advisor, int[] i){
		// Writes experience directly without calling CheckLevel, so a value at or above the
		// threshold stays until the next AddExp.
		advisors[advisor].animalExp = i[0];
		advisors[advisor].battleExp = i[1];
		advisors[advisor].ritualExp = i[2];
		advisors[advisor].tradeExp = i[3];
		advisors[advisor].wayfareExp = i[4];
	}
}
