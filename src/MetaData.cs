using System;
using System.Collections.Generic;

/// <summary>
/// What the main menu shows of each game slot in use, in slot order.
/// </summary>
[Serializable]
public class MetaData
{
    [Serializable]
    public class GameDetails
    {
        public string name;
        public string portrait;
        public string destiny;
        public string[] town = new string[8];
        public int[] daysElapsed = new int[8];
        public List<int> order = new List<int>();

        public GameDetails(string name, string portrait, string destiny)
        {
            this.name = name;
            this.portrait = portrait;
            this.destiny = destiny;
        }
    }

    public List<GameDetails> _GameDetails = new List<GameDetails>();
}
