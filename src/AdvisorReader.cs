using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AdvisorReader : MonoBehaviour {

	//singleton design pattern because we dont need to destroy this
	protected static AdvisorReader _advisorReader;

	//variables for reading from Advisor file
	protected string filePath;
	protected StreamReader _Reader;
	public bool _Loaded;

	//stores advisor pool
	//we store as struct here so we can create
	//the real advisor through StatusObject
	public List<string> destinyindex = new List<string>();
	public List<Advisor> advisorPool = new List<Advisor>();

	//temp holder for reading
	protected Advisor tempAdvisor = new Advisor();

	protected List<string> usedPortraits = new List<string>();

	//location of the files within folder
	protected string advisorFileName = "/Advisors.csv";
	protected string portraitFileName = "Sprites/Portraits/";


	//Holder for the sprite
	protected Sprite _TempSprite;

	protected List<string> destinyPortraits = new List<string>();

	public static AdvisorReader Instance(){
		return _advisorReader;
	}

	void Awake(){
		if (_advisorReader != null){
			Destroy(gameObject);
		}
		else{
			_advisorReader = this;
			DontDestroyOnLoad(this);
		}
	}

	//Load the all the Advisors once
	//fetch all the Advisors and create the pool
	//which we can then use accordingly
	//_Loaded is called to make sure it only loads once
	public void ReadAdvisors(){
		// The pool is filled only once. After the first call, even a failed read leaves _Loaded
		// true.
		if (_Loaded){
			return;
		}
		filePath = Application.streamingAssetsPath + advisorFileName;

		// If opening the file fails, _Reader stays null, and the read below throws and is caught,
		// so only errors are logged.
		try {
			_Reader = new StreamReader(filePath);
		}
		catch{
			Debug.LogError("Advisors file not found");
		}

		try{
			List<string> pTemp;
			pTemp = new List<string>();
			// Skips the header row.
			_Reader.ReadLine();
			while(_Reader.Peek() >= 0){
				pTemp.Clear();
				// Rows are split on every comma, quotes included. Columns 0 to 12 are fixed, so
				// they must not contain commas.
				pTemp.AddRange(_Reader.ReadLine().Split(','));
				tempAdvisor = new Advisor();
				tempAdvisor.name = pTemp[0];
				tempAdvisor.culture = pTemp[1];
				tempAdvisor.gender = pTemp[2];
				tempAdvisor.temper = pTemp[3];
				tempAdvisor.subclass = pTemp[4];
				tempAdvisor.region = pTemp[5];
				tempAdvisor.description = pTemp[6];
				tempAdvisor.portrait = pTemp[7];
				// Empty skill cells leave the default of 0.
				if (pTemp[8] != string.Empty)
					tempAdvisor.animals = int.Parse(pTemp[8]);
				if (pTemp[9] != string.Empty)
					tempAdvisor.battle = int.Parse(pTemp[9]);
				if (pTemp[10] != string.Empty)
					tempAdvisor.rituals = int.Parse(pTemp[10]);
				if (pTemp[11] != string.Empty)
					tempAdvisor.trade = int.Parse(pTemp[11]);
				if (pTemp[12] != string.Empty)
					tempAdvisor.wayfare = int.Parse(pTemp[12]);
				// the message may hold commas, so join the remaining columns back
				tempAdvisor.message += pTemp[13];
				for (int i=14; i<pTemp.Count; i++) {
					tempAdvisor.message += ",";
					tempAdvisor.message += pTemp[i];
				}
				advisorPool.Add(tempAdvisor);
			}
			_Reader.Close();
		}
		catch{
			// The count is how many rows were added before the failing row. Rows after it are not
			// read.
			Debug.LogError("Error at reading advisor " + advisorPool.Count);
			_Reader?.Close();
		}

		_Loaded=true;
	}

	//Load the destiny index to be used to pick combinations of advisors
	//The story wants to reveal itself slowly and using these combinations
	//would help
	public void ReadDestinyIndex(){
		// Each line is kept whole. GetHero splits it later, treating field 0 as a label and the
		// rest as pool indices.
		filePath = Application.streamingAssetsPath+"/DestinyIndex.csv";

		try {
			_Reader = new StreamReader(filePath);
		}
		catch{
			Debug.LogError("DestinyIndex file not found");
		}

		try{
			while(_Reader.Peek() >= 0){
				destinyindex.Add(_Reader.ReadLine());
			}
			_Reader.Close();
		}
		catch{
			_Reader?.Close();
			Debug.LogError("Error reading index");
		}
	}


	//Struct for all the advisors in file
	//this is refered when an advisor is created through the
	//StatusObject or if an advisor is picked at random
	public struct Advisor{
		public string name;
		public string culture;
		public string gender;
		public string temper;
		public string subclass;
		public string region;
		public string description;
		public string portrait;
		public int animals;
		public int battle;
		public int rituals;
		public int trade;
		public int wayfare;
		public string message;
	}

	//this function used the index of the advisorpool and places inside
	//an object variable called status
	//status can be advisor or blank object
	public void GetAdvisor(int index, AdvisorStatus target){
		target.id = index;
		target.advisorName = advisorPool[index].name;
		// Enum.Parse throws if the culture text is not exactly one of the Culture names.
		target.advisorCulture = (AdvisorStatus.Culture)System.Enum.Parse(typeof(AdvisorStatus.Culture),advisorPool[index].culture);
		target.advisorGender = advisorPool[index].gender;
		target.temper = advisorPool[index].temper;
		target.subclass = advisorPool[index].subclass;
		target.region = advisorPool[index].region;
		target.description = advisorPool[index].description;
		target.portrait = GetPortrait(advisorPool[index].portrait);
		target.animalSkill = advisorPool[index].animals;
		target.battleSkill = advisorPool[index].battle;
		target.ritualSkill = advisorPool[index].rituals;
		target.tradeSkill = advisorPool[index].trade;
		target.wayfareSkill = advisorPool[index].wayfare;
		// The class must be set after the skills are copied, since it is derived from them.
		AdvisorManager.Instance().SetAdvisorClass(target);
	}

	//when an advisor is chosen take his portrait out of the available pool
	//as it has already been chosen
	public void AdvisorChosen(AdvisorStatus target){
		// Stores the sprite's name, while CheckPortrait compares against the pool's portrait
		// string. These match only when the asset name equals that string.
		if (target.portrait != null){
			usedPortraits.Add(target.portrait.name);
		}
	}

	//returns sprite of portraits from folder
	public Sprite GetPortrait(string portrait){
		try{
			_TempSprite = Resources.Load<Sprite>(portraitFileName + portrait);
		}
		catch{
			_TempSprite = null;
			Debug.LogError("Can not find portrait "+portrait+" at "+portraitFileName);
		}
		return _TempSprite;
	}

	//Check if the portrait is already used
	//returns true if portrait is not available
	protected bool CheckPortrait(int index){
		if (usedPortraits.Contains(advisorPool[index].portrait)){
			return true;
		}
		return false;
	}

	//gets a valid advisor out of the advisorPool
	//calls checkPortrait to check for availabilty
	//returns index of a valid advisor
	public int GetRandomIndex(){
		bool found;
		int temp;

		found = false;
		temp = 0;
		while(!found){
			// The upper bound of Random.Range for ints is exclusive, so every pool index can be
			// drawn.
			temp = Random.Range(0, advisorPool.Count);
			if (!CheckPortrait(temp)){
				found = true;
			}
		}
		return temp; 
	}

	//add used portrait to index for tracking
	//was used when portraits was refered by an ID and not by it's name
	//no longer necessary
	public void AddPortrait(int portrait){
		if (!usedPortraits.Contains(advisorPool[portrait].portrait)){
			usedPortraits.Add(advisorPool[portrait].portrait);
		}
	}

	//function used for when we need to predict 
	//which hero to use from the given index
	//to keep consistency of the rest of the roster
	//was previously used to align with the story
	//but destiny based rosters are no longer used
	public int GetHero(int index){
		string[] pHero;
		bool found;
		int pTemp;

		found = false;
		pTemp = 0;

		pHero = destinyindex[index].Split(',');		
		while(!found){
			// Starts at 1 to skip the first field. This loops forever if every listed hero's
			// portrait is already in destinyPortraits.
			pTemp = Random.Range(1, pHero.Length);
			pTemp = int.Parse(pHero[pTemp]);
			if (!destinyPortraits.Contains(advisorPool[pTemp].portrait)){
				found = true;
			}
		}
		destinyPortraits.Add(advisorPool[pTemp].portrait);
		return pTemp;
	}

	//refreshes available portraits only used if destiny pool is used
	public void ClearPortraits(int i){
		destinyPortraits.Clear();
		// A negative index clears the list without reserving any portrait.
		if (i >= 0){
			destinyPortraits.Add(advisorPool[i].portrait);
		}
	}

	//splits a csv line on the commas that are not inside quotes
	protected string[] GetCommas(string s){
		char _char;
		string _word;
		bool _quote;
		List<string> _result = new List<string>();
		_word = string.Empty;
		_quote = false;

		for (int i=0; i<s.Length;i++){
			_char = s[i];
			switch(_char){
				// Quote characters only toggle the state and are left out of the output.
				case '\"': _quote = !_quote; 
					break;
				case ',': if (!_quote){
						_result.Add(_word);
						_word = string.Empty;
					}
					else{
						_word = _word + _char;
					}
					break;
				default:
					_word = _word + _char;
					break;
			}
		}
		// The last field has no trailing comma, so it is added here. An empty line yields one
		// empty field.
		_result.Add(_word);

		return _result.ToArray();
	}
}
