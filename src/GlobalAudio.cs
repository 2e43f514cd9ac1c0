/*
 * Records the name of the music playing; PlayScenarioMusic sets it to the scenario theme name.
 */
using UnityEngine;

public class GlobalAudio : MonoBehaviour
{
    public static GlobalAudio instance;

    public string scenarioMusic = "ScenarioTheme";
    public string playing;

    void Awake()
    {
        instance = this;
    }

    public void PlayScenarioMusic()
    {
        playing = scenarioMusic;
    }
}
