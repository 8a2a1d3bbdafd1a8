/*
 * Builds one troop record from a comma-separated row of ten columns; numbers that fail to parse
 * stay 0.
 */
using UnityEngine;

[System.Serializable]
public struct TroopData
{
    public string id;
    public string region;
    public string feature;
    public string name;
    public string type;
    public string culture;
    public string fileName;
    public int warriors;
    public int horses;
    public int price;
    public TroopData(string s) {
        string[] sampleStringArray = s.Split(',');

        id = sampleStringArray[0];
        region = sampleStringArray[1];
        feature = sampleStringArray[2];
        name = sampleStringArray[3];
        type = sampleStringArray[4];
        culture = sampleStringArray[5];
        fileName = sampleStringArray[6];
        int.TryParse(sampleStringArray[7], out warriors);
        int.TryParse(sampleStringArray[8], out horses);
        int.TryParse(sampleStringArray[9], out price);
    }
    /// <summary>
    /// Each warrior counts as one combatant and adds at most one horse: 10 warriors with 15 horses
    /// give 20, with 4 horses give 14, and negative horses count as 0.
    /// </summary>
    public int CombatantNum {
        get {
            return warriors + Mathf.Clamp(horses, 0, warriors);
        }
    }
}
