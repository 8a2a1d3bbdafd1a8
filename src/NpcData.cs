/*
 * Builds one NPC record from a comma-separated row. The first twelve columns fill the named fields
 * in order. Every column from index 12 up to the first empty one becomes a loot entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct NpcData
{
    public string id;
    public string region;
    public string feature;
    public string name;
    public string type;
    public string fileName;
    public string aggression;
    public float speed;
    public int range;
    public string alertTheme;
    public string encounterTheme;
    public string encounterType;
    public List<string> loot;
    //All to be stored as Serializable
    public NpcData(string s) {
        string[] sampleStringArray = s.Split(',');

        id = sampleStringArray[0];
        region = sampleStringArray[1];
        feature = sampleStringArray[2];
        name = sampleStringArray[3];
        type = sampleStringArray[4];
        fileName = sampleStringArray[5];
        aggression = sampleStringArray[6];
        // A column that fails to parse leaves speed or range at 0.
        float.TryParse(sampleStringArray[7], out speed);
        int.TryParse(sampleStringArray[8], out range);
        alertTheme = sampleStringArray[9];
        encounterTheme = sampleStringArray[10];
        encounterType = sampleStringArray[11];
        loot = new List<string>();
        for(int i = 12; i < sampleStringArray.Length; i ++) {
            if(sampleStringArray[i] == string.Empty) {
                //Previnting CSV parsing error due to missing data columns
                break;
            }
            //Formatting information that will be sent to Inventory Manager
            string tempString = sampleStringArray[i].Replace(' ', ',');
            // Spaces inside a loot column become commas, so a column "Silk 5" is stored as
            // "Loot(Silk,5)". The loop stops at the first empty column and ignores any columns
            // after it.
            loot.Add(string.Format("Loot({0})", tempString));
        }
    }
}
