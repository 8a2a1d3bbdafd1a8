/*
 * Holds the state of one settlement or shrine, built from a comma-separated row. The first 23
 * columns fill identity, rep, troop ids, the tribute, supply and hire rates and the good prices.
 * Columns 23 to 38 give eight stalls as type and amount pairs. The war, capture, rebel and day
 * fields start cleared and change only after construction. Settlement and ShrineManager each keep
 * a copy and edit it, and because this is a struct, every copy changes separately.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct SettlementData
{
    /// <summary>
    /// One trade slot. For Advisor stalls, stock holds the advisor's position among the town's
    /// hired advisors and advisor holds its id; other stalls keep -1 there.
    /// </summary>
    [System.Serializable]
    public struct Stall
    {
        public string type;
        public int stock;
        public int advisor;
        public Stall(string stallType, int amount)
        {
            type = stallType;
            stock = amount;
            advisor = -1;
        }
        public Stall(string stallType, int amount,int id)
        {
            type = stallType;
            stock = amount;
            advisor = id;
        }
    }
    public string id;
    public string tile;
    public string region;
    public string feature;
    public string name;
    public string type;
    public string culture;
    public int rep;
    public string attacker;
    public string defender;
    public float tribute;
    public float supplies;
    public float hire;
    public float provisions;
    public float wool;
    public float silver;
    public float spices;
    public float silk;
    public float camels;
    public float horses;
    public float oxen;
    public float sheep;
    public float goats;
    public List<Stall> stalls;
    public bool atWar;
    public bool captured;
    public bool rebelling;
    /// <summary>
    /// 0 means unchanged since the last refill; otherwise it holds the day the first change was
    /// recorded.
    /// </summary>
    public int day;
    //All to be stored as Serializable
    public SettlementData(string s)
    {
        string[] sampleStringArray = s.Split(',');

        id = sampleStringArray[0];
        tile = sampleStringArray[1];
        region = sampleStringArray[2];
        feature = sampleStringArray[3];
        name = sampleStringArray[4];
        type = sampleStringArray[5];
        culture = sampleStringArray[6];
        int.TryParse(sampleStringArray[7], out rep);
        attacker = sampleStringArray[8];
        defender = sampleStringArray[9];
        float.TryParse(sampleStringArray[10], out tribute);
        float.TryParse(sampleStringArray[11], out supplies);
        float.TryParse(sampleStringArray[12], out hire);
        float.TryParse(sampleStringArray[13], out provisions);
        float.TryParse(sampleStringArray[14], out wool);
        float.TryParse(sampleStringArray[15], out silver);
        float.TryParse(sampleStringArray[16], out spices);
        float.TryParse(sampleStringArray[17], out silk);
        float.TryParse(sampleStringArray[18], out camels);
        float.TryParse(sampleStringArray[19], out horses);
        float.TryParse(sampleStringArray[20], out oxen);
        float.TryParse(sampleStringArray[21], out sheep);
        float.TryParse(sampleStringArray[22], out goats);
        stalls = new List<Stall>();
        // Reads the pairs at columns 23/24 through 37/38, always eight stalls, so a row needs at
        // least 39 columns. Later columns are ignored, and an unparsable amount becomes 0.
        for (int i = 23; i < 39; i = i + 2)
        {
            int tempAmount = 0;
            int.TryParse(sampleStringArray[i + 1], out tempAmount);
            stalls.Add(new Stall(sampleStringArray[i], tempAmount));
        }
        atWar = false;
        captured = false;
        rebelling = false;
        day = 0;
    }
    /// <summary>
    /// Fixed row for tests, giving eight stalls with 1000 stock each.
    /// </summary>
    public SettlementData DummySettlement()
    {

        return new SettlementData("TE ST 01 Test,TE,ST,01,Test,Test,Test,100,TestAttacker,TestDefender,100,100,100,100,100,100,100,100,100,100,100,100,100,Stall1,1000,Stall2,1000,Stall3,1000,Stall4,1000,Stall5,1000,Stall6,1000,Stall7,1000,Stall8,1000");
    }
    public SettlementData DummyShrine()
    {
        return new SettlementData("TE ST 02 Test Shrine,TE,ST,02,Test Shrine,Test Shrine,Test,0,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,TESTESTESTESTESTESTESTESTESTESTEST,");
    }
    /// <summary>
    /// Clears capture and sets rebelling; as a struct method, it changes only the copy it is called
    /// on.
    /// </summary>
    public void Rebel()
    {
        captured = false;
        rebelling = true;
        Debug.Log("Rebel");
    }
}
