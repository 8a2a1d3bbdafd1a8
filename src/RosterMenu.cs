/*
 * Drives a fading roster overlay that shows caravan inventory and, depending on mode, either the
 * player's advisors or the current settlement's stalls. ToggleRoster starts a transition by
 * setting _RosterTrans and resetting fadeProgress. Update then calls ActivateRoster or
 * DeactivateRoster each frame until the fade sprite's alpha reaches 1 or 0, which flips _RosterOn.
 * The settlement enter and exit events, subscribed in Start, swap the stall list and settlement
 * object that SetupStall, GetItemStock and GetSprite read. Child 0 of _RosterObjects is the
 * inventory panel. Children from 1 on are slots whose own children 0 to 4 hold a name text, a
 * portrait sprite, a stats text, an item sprite and a stock text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RosterMenu : MonoBehaviour
{
	/// <summary>
	/// Single instance: Awake keeps the first RosterMenu and destroys the GameObject of any later
	/// one, and Instance returns the kept one.
	/// </summary>
	private static RosterMenu _RosterMenu;
	
	[SerializeField] protected GameObject _Fade;
	[SerializeField] protected GameObject _RosterObjects;
	[SerializeField] protected float _Speed;
	/// <summary>
	/// Counts up from 0 during a transition; Color.Lerp clamps it, so any value of 1 or more means
	/// fully faded in or out.
	/// </summary>
	protected float fadeProgress;
	
	/// <summary>
	/// True once the roster is fully shown; Update reads it to choose the fade direction while
	/// _RosterTrans is set.
	/// </summary>
	public bool _RosterOn;
	/// <summary>
	/// True while a fade in either direction is running; ToggleRoster refuses to start another
	/// until it clears.
	/// </summary>
	public bool _RosterTrans;
	
	protected bool isSettlement;
	protected GameObject settlement;
	/// <summary>
	/// Stall list of the last entered settlement, indexed like the children of _RosterObjects, so
	/// stall i fills slot i and stall 0 belongs to the inventory panel.
	/// </summary>
	protected List<SettlementData.Stall> _stalls;
	
	[SerializeField] protected Sprite _AdvisorRoster;
	[SerializeField] protected Sprite _TownRoster;
	[SerializeField] protected Sprite _InvRoster;
	[SerializeField] protected TextMesh[] _InventoryText;
	[SerializeField] protected TextMesh _TownName;
	[SerializeField] protected TextMesh _TownRep;
	[SerializeField] protected SpriteRenderer[] _InventorySprites;
	[SerializeField] protected TextMesh _AdvisorCountText;
	[SerializeField] protected TextMesh _SpeedText;
	[SerializeField] protected TextMesh _WeightText;
	
	[SerializeField] protected Sprite[] _ItemSprites;
	// 0 - Provisions
	// 1 - Wool
	// 2 - Silver
	// 3 - Spices
	// 4 - Silk
	// 5 - Camels
	// 6 - Horses
	// 7 - Oxen
	// 8 - Sheep
	// 9 - Goats
	// 10 - Guards
	// 11 - Markets
	// 12 - Market Han
	
	public int ang;
	/// <summary>
	/// Stock value of the last advisor stall set up, used as an index into the settlement's
	/// children.
	/// </summary>
	protected int advisorIndex;
	
	/// <summary>
	/// Set when an Advisor stall is set up and cleared on every frame of ActivateRoster.
	/// </summary>
	public bool isSerai;
	/// <summary>
	/// When true, OnEnterSettlement skips the autosave.
	/// </summary>
	public bool start;
	
	void Awake(){
		// Unity's bool conversion is false for a destroyed object as well as null, so a destroyed
		// instance gets replaced.
		if (!_RosterMenu){
            _RosterMenu = this;
        }
        else if (_RosterMenu != this){
            Destroy(gameObject);
        }
        
		
	}
	
	public static RosterMenu Instance(){
		return _RosterMenu;
	}
              
	// Use this for initialization
	void Start ()
	{
		// Both handlers are removed again in OnDestroy.
		EventManager.Instance().onEnterSettlement += OnEnterSettlement;
		EventManager.Instance().onExitSettlement += OnExitSettlement;
		
		// Everything starts transparent and hidden, so the first ActivateRoster fades in from zero
		// alpha.
		_Fade.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		_Fade.SetActive(false);
		
		foreach (TextMesh child in _InventoryText){
			SetTextMesh(child);
		}
		
		foreach (SpriteRenderer spr in _InventorySprites){
			spr.color = new Color(1f,1f,1f,0f);
		}
		
		// Each slot needs at least five children, because GetChild(4) throws otherwise; the null
		// check only covers a fifth child that has no TextMesh.
		foreach(Transform child in _RosterObjects.transform){
			child.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			SetTextMesh(child.GetChild(0).GetComponent<TextMesh>());
			
			if(child.GetChild(4).GetComponent<TextMesh>() != null){
				SetTextMesh(child.GetChild(4).GetComponent<TextMesh>());
			}
			
			child.gameObject.SetActive(false);
		}
		
		SetTextMesh(_TownName);
		SetTextMesh(_TownRep);
		
		// Starts in the out-of-settlement layout, with the slots filled from the advisor list.
		OnExitSettlement();
	}
	
	/// <summary>
	/// Puts text on the UI sorting layer at order 4, above the order 3 that SetAdvisorStats uses,
	/// and makes it invisible until a fade.
	/// </summary>
	protected void SetTextMesh(TextMesh target){
		target.GetComponent<Renderer>().sortingLayerName = "UI";
		target.GetComponent<Renderer>().sortingOrder = 4;
		target.color = new Color(1f,1f,1f,0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only one direction runs per frame, and _RosterOn does not change until the fade
		// finishes, so the same branch repeats every frame until then.
		if(_RosterTrans){
			if(!_RosterOn){
				ActivateRoster();
			}
			else{
				DeactivateRoster();
			}
		}
	}
	
	public void ToggleRoster(){
		// Ignored while the caravan moves or while a fade is running, so a second press cannot
		// reverse a fade midway.
		if (!GetComponent<FreeMovement>().IsMoving() && !_RosterTrans){
			_RosterTrans = true;
			fadeProgress = 0;
		
			// Closing needs no setup here; only opening repositions the roster, refreshes its
			// values and reactivates the slots.
			if(!_RosterOn){
				InputManager.Instance().currentState = InputManager.PlayState.Roster;
				// Centres the roster on the object tagged Player.
				_RosterObjects.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
				_Fade.SetActive(true);
			
				RefreshValues();
				
				if(isSettlement){
					RefreshStock();
				}
			
				for(int i = 0; i < _RosterObjects.transform.childCount; i++){
					_RosterObjects.transform.GetChild(i).gameObject.SetActive(true);
					
					// Slot 0 is always the inventory panel, in either mode.
					if(i == 0){
						_RosterObjects.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = _InvRoster;
						continue;
					}
					
					_RosterObjects.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GetSprite(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Auctions stalls show as Cattle Market, and other types show their own name; both then hide
	/// the portrait and stats and show the item sprite and stock. Advisor stalls return early with
	/// the advisor layout instead.
	/// </summary>
	protected void SetupStall(Transform target, int i){
		switch(_stalls[i].type){
			case "Auctions":
				target.GetChild(0).GetComponent<TextMesh>().text = "Cattle Market";
				break;
			case "Advisor":
				SetupAdvisorStall(target, i);
				isSerai = true;
				return;
			default:
				target.GetChild(0).GetComponent<TextMesh>().text = _stalls[i].type;
				break;
		}
		
		target.GetChild(1).gameObject.SetActive(false);
		target.GetChild(2).gameObject.SetActive(false);
		target.GetChild(3).gameObject.SetActive(true);
		target.GetChild(3).GetComponent<SpriteRenderer>().sprite = GetItemSprite(i);
		target.GetChild(4).gameObject.SetActive(true);
		target.GetChild(4).GetComponent<TextMesh>().text = GetItemStock(i);
	}
	
	protected void SetupAdvisorStall(Transform target, int i){
		// The stall's stock field holds the advisor's index among the settlement's child objects;
		// for example, stock 2 picks the third child.
		advisorIndex = settlement.GetComponent<Settlement>()._SettlementData.stalls[i].stock;
		
		// An out-of-range index leaves the slot as it was and only logs the stall index and the
		// advisor ID.
		if(advisorIndex < settlement.transform.childCount){
			target.GetChild(3).gameObject.SetActive(false);
			target.GetChild(4).gameObject.SetActive(false);
			target.GetChild(1).gameObject.SetActive(true);
			target.GetChild(2).gameObject.SetActive(true);
			
			SetAdvisorStats(target, settlement.transform.GetChild(advisorIndex).GetComponent<AdvisorStatus>());
		} else {
			Debug.LogError("Missing Advisor at RosterStall: " + i + " Missing Advisor ID: " + settlement.GetComponent<Settlement>()._SettlementData.stalls[i].advisor);
		}
	}
	
	/// <summary>
	/// OnExitSettlement passes the slot index minus one, so slot 1 shows advisor 0. When there are
	/// fewer advisors than slots, the extra slots read No Advisor with the portrait and stats
	/// hidden.
	/// </summary>
	protected void SetupAdvisors(Transform target, int i){
		target.GetChild(3).gameObject.SetActive(false);
		target.GetChild(4).gameObject.SetActive(false);
		
		if(i >= AdvisorManager.Instance().advisors.Count){
			target.GetChild(0).GetComponent<TextMesh>().text = "No Advisor";
			target.GetChild(1).gameObject.SetActive(false);
			target.GetChild(2).gameObject.SetActive(false);
		}
		else{
			target.GetChild(1).gameObject.SetActive(true);
			target.GetChild(1).GetComponent<SpriteRenderer>().sprite = AdvisorManager.Instance().GetPortrait(i);
			target.GetChild(2).gameObject.SetActive(true);
			
			SetAdvisorStats(target, AdvisorManager.Instance().advisors[i]);
		}
	}
	
	/// <summary>
	/// Called every frame while opening; fadeProgress grows by _Speed per second, so the fade lasts
	/// about 1/_Speed seconds, e.g. _Speed 2 gives half a second. Lerp clamps past 1.
	/// </summary>
	protected void ActivateRoster(){
		// Sent on every frame of the fade, not only once.
		EventManager.Instance().NotifyRosterOpen(true);
		isSerai = false;
		fadeProgress += _Speed * Time.deltaTime;
		_RosterObjects.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		
		foreach (TextMesh child in _InventoryText){
			child.color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		}
		
		foreach (SpriteRenderer spr in _InventorySprites){
			spr.color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		}
		
		// Fades every part of each slot from 1 on, including parts that are inactive, so every
		// slot must keep children 0 to 4 with these renderer types.
		for (int i = 1; i < _RosterObjects.transform.childCount; i++){
			_RosterObjects.transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(0).GetComponent<TextMesh>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(2).GetComponent<TextMesh>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(3).GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(4).GetComponent<TextMesh>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		}
		
		// The town labels fade only inside a settlement, so they stay invisible elsewhere.
		if(isSettlement){
			_TownName.GetComponent<TextMesh>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
			_TownRep.GetComponent<TextMesh>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		}
		
		_Fade.GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1f,1f,1f,0f), Color.white, fadeProgress);
		
		// The fade sprite's alpha decides when the fade is done; at 1 the settlement's narration
		// plays and the roster counts as open.
		if (_Fade.GetComponent<SpriteRenderer>().color.a >= 1){
			
			if (settlement != null){
				settlement.GetComponent<Settlement>().PlayNarration();
			}
			
			_RosterTrans = false;
			_RosterOn = true;
		}
	}
	
	/// <summary>
	/// Mirrors ActivateRoster, lerping from white to transparent with the fadeProgress counter that
	/// ToggleRoster reset to 0.
	/// </summary>
	protected void DeactivateRoster(){
		EventManager.Instance().NotifyRosterOpen(false);
		fadeProgress += _Speed * Time.deltaTime;
		_RosterObjects.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		
		foreach (TextMesh child in _InventoryText){
			child.color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		}
		
		foreach (SpriteRenderer spr in _InventorySprites){
			spr.color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		}
		
		for (int i = 1; i < _RosterObjects.transform.childCount; i++){
			_RosterObjects.transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(0).GetComponent<TextMesh>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(2).GetComponent<TextMesh>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(3).GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_RosterObjects.transform.GetChild(i).GetChild(4).GetComponent<TextMesh>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		}
		
		if(isSettlement){
			_TownName.GetComponent<TextMesh>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
			_TownRep.GetComponent<TextMesh>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		}
			
		_Fade.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), fadeProgress);
		// At alpha 0, input returns to the Game state and every slot, including the inventory
		// panel, is deactivated.
		if(_Fade.GetComponent<SpriteRenderer>().color.a <= 0){
			InputManager.Instance().currentState = InputManager.PlayState.Game;
			_Fade.SetActive(false);
			foreach(Transform child in _RosterObjects.transform){
				child.gameObject.SetActive(false);
			}
			_RosterTrans = false;
			_RosterOn = false;
		}
	}
	
	/// <summary>
	/// Inside a settlement, sends the speech event for stall angle. Index 0 and stalls with an
	/// empty type do nothing. Guards and advisor stalls have their own event names, and other types
	/// use Bazaar plus the type, so Silk gives BazaarSilk.
	/// </summary>
	public void TriggerRoster(int angle){
		if(isSettlement == true){ 
			if(_stalls[angle].type != string.Empty && angle > 0){
				ang = angle;
				switch(_stalls[angle].type){
					case "Guards":
						EventManager.Instance().NotifySilkSpeakEvent("CaravanseraiGuards");
						break;
					case "Advisor":
						// Looks up the advisor the same way SetupAdvisorStall does, via stock as
						// child index, and skips a stall past the settlement's children as it does.
						if(settlement.GetComponent<Settlement>()._SettlementData.stalls[angle].stock < settlement.transform.childCount)
						EventManager.Instance().NotifySilkSpeakEvent("Caravanserai" + settlement.transform.GetChild(settlement.GetComponent<Settlement>()._SettlementData.stalls[angle].stock).GetComponent<AdvisorStatus>().advisorClass.ToString());
						break;
					default:
						EventManager.Instance().NotifySilkSpeakEvent("Bazaar" + _stalls[angle].type);
					    break;
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the settlement and its stalls, fills the town labels and every slot, may autosave,
	/// and reports the visit by settlement id. Slot 0 only gets stall 0's type as its label; the
	/// slots from 1 go through SetupStall.
	/// </summary>
	protected void OnEnterSettlement(List<SettlementData.Stall> stalls, GameObject town){
		advisorIndex = 0;
		
		isSettlement = true;
		int i = 0;
		settlement = town;
		_stalls = stalls;
		
		_TownName.text = settlement.GetComponent<Settlement>()._SettlementData.name;
		_TownRep.text = settlement.GetComponent<Settlement>().GetRep();
		
		// stalls must have at least one entry per child of _RosterObjects, or the indexing throws.
		foreach (Transform child in _RosterObjects.transform){
			child.GetChild(0).GetComponent<TextMesh>().text = stalls[i].type;
			if(i > 0)
			SetupStall(child, i);
			i++;
		}
		
		// Autosaves only when the time of day is before the end time, no troops are deployed and
		// start is false. The settlement must also be not at war, a Caravanserai, or captured.
		if(TimeOfDay.Instance().GetCurrentTime < TimeOfDay.Instance().GetEndTime && !town.GetComponent<Settlement>()._TroopsDeployed && !start){
			if(!town.GetComponent<Settlement>()._SettlementData.atWar || town.GetComponent<Settlement>()._SettlementData.type == "Caravanserai" || town.GetComponent<Settlement>()._SettlementData.captured){
				SaveLoad.Instance().Save(SaveLoad.Instance()._GameNo);
			}
		}
		
		EventManager.Instance().NotifyVisit(town.GetComponent<Settlement>()._SettlementData.id);
	}
	
	/// <summary>
	/// Returns to advisor mode: slot 0 is relabelled Inventory and every other slot shows an
	/// advisor. Also called from Start, and from RefreshValues outside settlements.
	/// </summary>
	protected void OnExitSettlement(){
        settlement = null;
		isSettlement = false;
		_RosterObjects.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = "Inventory";
		for(int i = 1; i < _RosterObjects.transform.childCount; i++){
			SetupAdvisors(_RosterObjects.transform.GetChild(i), i-1);
		}
	}
	
	/// <summary>
	/// Outside settlements, every slot gets the advisor background. Inside one, Advisor stalls get
	/// the advisor background and other stalls the town background.
	/// </summary>
	protected Sprite GetSprite(int index){
		if(isSettlement){
			if(settlement.GetComponent<Settlement>()._SettlementData.stalls[index].type == "Advisor"){
				return _AdvisorRoster;
			}
			return _TownRoster;
		}
		return _AdvisorRoster;
	}
	
	/// <summary>
	/// An empty type yields null, which blanks the slot's item sprite. Auctions in a Han-culture
	/// settlement get sprite 12 before the switch runs, and unknown types fall back to sprite 0.
	/// </summary>
	protected Sprite GetItemSprite(int i){
		
		if(_stalls[i].type == string.Empty){
			return null;
		}
		
		if(_stalls[i].type == "Auctions" && settlement.GetComponent<Settlement>()._SettlementData.culture == "Han"){
			return _ItemSprites[12];
		}
		
		switch(_stalls[i].type){
			case "Provisions":
				return _ItemSprites[0];
			case "Silver":
				return _ItemSprites[2];
			case "Silk":
				return _ItemSprites[4];
			case "Wool":
				return _ItemSprites[1];
			case "Spices":
				return _ItemSprites[3];
			case "Horses":
				return _ItemSprites[6];
			case "Camels":
				return _ItemSprites[5];
			case "Oxen":
				return _ItemSprites[7];
			case "Sheep":
				return _ItemSprites[8];
			case "Goats":
				return _ItemSprites[9];
			case "Guards":
				return _ItemSprites[10];
			case "Auctions":
				return _ItemSprites[11];
			default:
				return _ItemSprites[0];
		}
	}
	
	/// <summary>
	/// Auctions always read Ready to Trade. Zero stock reads Empty when the second character of the
	/// settlement id is '1', and Out of Stock otherwise, so the id needs at least two characters.
	/// Stock 5 gives In Stock: 5.
	/// </summary>
	protected string GetItemStock(int i){
		if(_stalls[i].type == "Auctions"){
			return "Ready to Trade";
		}
		
		if(settlement.GetComponent<Settlement>().GetStock(_stalls[i].type) == 0){
			if (settlement.GetComponent<Settlement>()._SettlementData.id[1] == '1'){
				return "Empty";
			}
			
			return "Out of Stock";
		}
		return "In Stock: " + settlement.GetComponent<Settlement>().GetStock(_stalls[i].type);
	}
	
	/// <summary>
	/// Places the name and stats on the UI layer at order 3 and shows the advisor's portrait;
	/// colours are left for the fade to set.
	/// </summary>
	protected void SetAdvisorStats(Transform stats, AdvisorStatus advisor){
		stats.GetChild(0).GetComponent<Renderer>().sortingLayerName = "UI";
		stats.GetChild(0).GetComponent<Renderer>().sortingOrder = 3;
		stats.GetChild(2).GetComponent<Renderer>().sortingLayerName = "UI";
		stats.GetChild(2).GetComponent<Renderer>().sortingOrder = 3;
		stats.GetChild(0).GetComponent<TextMesh>().text = advisor.advisorName;
		stats.GetChild(1).GetComponent<SpriteRenderer>().sprite = advisor.portrait;
		stats.GetChild(2).GetComponent<TextMesh>().text = AdvisorManager.Instance().GetAdvisorStats(advisor);
	}
	
	/// <summary>
	/// Entry 0 of _InventoryText is left unchanged and entry 1 shows the caravan's spirit. From
	/// entry 2 on, each text's GameObject name is the key passed to GetInventorySize, so renaming
	/// one changes what it shows.
	/// </summary>
	public void RefreshValues(){
		_InventoryText[1].text = "Caravan is " + CaravanInventoryManager.Instance().GetSpirit();
		for(int i = 2; i < _InventoryText.Length; i++){
			_InventoryText[i].text = "" + CaravanInventoryManager.Instance().GetInventorySize(_InventoryText[i].name);
		}
		
		_AdvisorCountText.text = "" + AdvisorManager.Instance().advisors.Count;
		_SpeedText.text = "" + CaravanInventoryManager.Instance()._RealSpeed;
		_WeightText.text = "The Caravan is " + CaravanInventoryManager.Instance()._Weight + "% laden and travelling " + CaravanInventoryManager.Instance()._RealSpeed;
		
		if(!isSettlement){
			OnExitSettlement();
		}
	}
	
	/// <summary>
	/// Needs a current settlement. Writes stock text into child 4 of every slot from 1, whatever
	/// the stall type.
	/// </summary>
	public void RefreshStock(){
		_TownRep.text = settlement.GetComponent<Settlement>().GetRep();
		
		for(int i = 1; i < _RosterObjects.transform.childCount; i++){
			_RosterObjects.transform.GetChild(i).GetChild(4).GetComponent<TextMesh>().text = GetItemStock(i);
		}
	}
	
	/// <summary>
	/// Rebuilds slot i after its stall changes, then refreshes that slot's background, the
	/// reputation and the inventory figures.
	/// </summary>
	public void RefreshStall(int i){
		SetupStall(_RosterObjects.transform.GetChild(i), i);
		_RosterObjects.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GetSprite(i);
		_TownRep.text = settlement.GetComponent<Settlement>().GetRep();
		RefreshValues();
	}
	
	public bool IsSettlement(){
		return isSettlement;
	}
	
	/// <summary>
	/// Puts name in the town label; b makes the label fully opaque, otherwise it stays transparent
	/// but keeps the text.
	/// </summary>
	public void ShrineName(string name, bool b){
		_TownName.text = name;
		if(b){
			_TownName.GetComponent<TextMesh>().color = Color.white;
		}else{
			_TownName.GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 0f);
		}
	}
	
	/// <summary>
	/// Removes the handlers that Start added.
	/// </summary>
	void OnDestroy() {
		EventManager.Instance().onEnterSettlement -= OnEnterSettlement;
		EventManager.Instance().onExitSettlement -= OnExitSettlement;
	}
}
