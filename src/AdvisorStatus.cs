/*
 * Holds one advisor's data as a component: identity text, five skill levels each paired with an
 * experience count, culture and class enums, UI text and a portrait. AdvisorManager and
 * AdvisorReader read and write these fields directly.
 */
using UnityEngine;

public class AdvisorStatus : MonoBehaviour {

	//Stores all selected Advisor Status
	public string advisorName;
	public string advisorGender;

	public string temper;
	public string subclass;
	public string region;

	public int animalSkill;
	public int animalExp;
	public int battleSkill;
	public int battleExp;
	public int ritualSkill;
	public int ritualExp;
	public int tradeSkill;
	public int tradeExp;
	public int wayfareSkill;
	public int wayfareExp;

	public enum Culture{Roman,Parthian,Kushan,Han,Nomad};
	public Culture advisorCulture;

	public enum Class{Drover, Soldier, Ritegiver, Merchant, Guide};
	public Class advisorClass;

	//These two are for the UI
	public string dialogue;
	public string[] effects;

	//For the Roster
	public string description;
	public int order;

	public int id; 

	public Sprite portrait;
}
