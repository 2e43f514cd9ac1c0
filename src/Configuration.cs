using System;
using UnityEngine;

/// <summary>
/// Gameplay settings kept as field values, as set in the inspector.
/// </summary>
public class Configuration : MonoBehaviour
{
    public static Configuration instance;

    public GameplayConfig gameplayConfig = new GameplayConfig();
    public ResourcesPrefixes resourcesPrefixes = new ResourcesPrefixes();
    public DateConfig singlesSenariosDateConfig = new DateConfig();

    private void Awake()
    {
        instance = this;
    }

    [Serializable]
    public class GameplayConfig
    {
        /// <summary>
        /// The hardcore card comes on a round drawn from Min to Max, both included.
        /// </summary>
        public int hardcoreEventRoundNumberMin = 3;
        public int hardcoreEventRoundNumberMax = 6;
        public string hardcoreEventCardTag = "Hardcore";
        public int logEntryDefaultLifeSpanRounds = 2;
        public int logEntryWithAltScenarioLifeSpanRounds = 3;
    }

    [Serializable]
    public class ResourcesPrefixes
    {
        /// <summary>
        /// Followed by a two-digit number, e.g. "Counters/Counter03".
        /// </summary>
        public string setupCounter = "Counters/Counter";
    }

    [Serializable]
    public class DateConfig
    {
        public int year = 1;
        public int month = 1;
        public int day = 1;
        public int randomOffsetInDays = 300;
    }
}
