/*
 * Checks two UI behaviours driven by typed clicks: a copied text matches its source once a mission
 * is chosen, and the loading spinner turns clockwise as the engine loop advances.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiBehaviourTests : SceneTest
{
    [Fact]
    public void TextCopyFollowsItsSource()
    {
        Run("click Player_Medic", "click Mission_M03", "click Easy", "click StepReady");
        Assert.Contains("Text MissionTitleCopy: " + Find<Text>("MissionTitle").text + "\n", Show());
        Assert.NotEqual("", Find<Text>("MissionTitle").text);
    }

    [Fact]
    public void RotateUISpinsClockwiseByDegreesPerSecond()
    {
        Run("click OpenLoad");
        Transform t = Find<RotateUI>("LoadingSpinner").transform;
        float z0 = t.eulerAngles.z;
        EngineLoop.Run(0.5f);
        // Clockwise lowers z, and the double modulo wraps the drop into 0 to 360, so z0 10 and a
        // later 325 give 45, which over 0.5 s is 90 degrees per second.
        Assert.Equal(45f, ((z0 - t.eulerAngles.z) % 360 + 360) % 360, 1);
    }
}
