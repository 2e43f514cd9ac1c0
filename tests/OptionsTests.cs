/*
 * Checks the options screen and the settings it keeps, using Restart to relaunch the app and Show
 * to read the screen. Each change is checked through Unity state such as AudioListener.pause,
 * Screen.orientation and Application.systemLanguage, and where it matters again after a restart.
 * Tests that change global state put it back in finally blocks.
 */
using System;
using UnityEngine;
using Xunit;

public class OptionsTests : SceneTest
{
    [Fact]
    public void IntroOpensMenuWithVersionAndStoresSettings()
    {
        Assert.Contains("Button Options\nButton Quit\nText Version: v." + Application.version + " (x.3)", Show());
        // A settings key is written to PlayerPrefs right at startup.
        Assert.True(PlayerPrefs.HasKey("__fmPreferences"));
    }

    [Fact]
    public void ChangedOptionsSurviveRestart()
    {
        // Sound switches audio off, and LanguageNext moves from English to Polish, so the labels
        // from here on are Polish.
        Run("click Options", "click Sound", "click OrientationNext", "click LanguageNext");
        Assert.True(AudioListener.pause);
        Assert.Contains("OrientationLabel: Pionowo", Show());
        // The bracketed suffix of the version line changes once these options change.
        Assert.Equal("v." + Application.version + " (x.2)", Find<UnityEngine.UI.Text>("Version").text);
        Run("quit");
        Restart();
        // After quit and restart, sound stays off and the Polish labels and chosen orientation
        // remain.
        Assert.True(AudioListener.pause);
        Run("click Options");
        Assert.Contains("Text OptionsTitle: Opcje\nText SoundLabel: Dźwięk\nToggle Sound: off\nText OrientationCaption: Orientacja\nText OrientationLabel: Pionowo", Show());
        Assert.Contains("LanguageName: Polski", Show());
    }

    [Fact]
    public void OrientationAndElementsFollowDeviceType()
    {
        Run("click Options", "click OrientationNext");
        // On desktop the first OrientationNext gives LandscapeLeft, and only the desktop note
        // shows.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Contains("DesktopNote", Show());
        Assert.DoesNotContain("HandheldNote", Show());
        Restart(handheld: true);
        // A handheld starts in portrait and steps on to LandscapeLeft, then AutoRotation.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Run("click Options", "click OrientationNext");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Run("click OrientationNext");
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Run("click OrientationPrev");
        // Stepping back from AutoRotation shows the Horizontal label, and only the handheld note
        // shows.
        Assert.Contains("OrientationLabel: Horizontal", Show());
        Assert.Contains("HandheldNote", Show());
        Assert.DoesNotContain("DesktopNote", Show());
    }

    [Fact]
    public void LanguageWrapsBothWays()
    {
        // With two languages, stepping back from English wraps to Polish, and stepping forward
        // wraps back.
        Run("click Options", "click LanguagePrev");
        Assert.Contains("LanguageName: Polski", Show());
        Run("click LanguageNext");
        Assert.Contains("LanguageName: English", Show());
    }

    [Fact]
    public void UnsupportedStoredLanguageFallsBackToSystemOrDefault()
    {
        var system = Application.systemLanguage;
        try
        {
            // Example: stored tag "xx" with a Polish system gives "pl"; with a German system,
            // which has no match, it falls back to "en".
            foreach (var (sys, tag) in new[] { (SystemLanguage.Polish, "pl"), (SystemLanguage.German, "en") })
            {
                // The unknown tag is saved before the restart, so startup has to read it.
                AppController.instance.settings.current.languageTag = "xx";
                AppController.instance.settings.Save();
                Application.systemLanguage = sys;
                Restart();
                Assert.Equal(tag, I18n.instance.currentLanguageTag);
            }
        }
        finally { Application.systemLanguage = system; }
    }

    [Fact]
    public void DeviceChangeReportsOnlyWhileAuto()
    {
        var seen = new System.Collections.Generic.List<DeviceOrientation>();
        Action<DeviceOrientation> listen = seen.Add;
        // The listener records every orientation reported through DeviceChange.
        DeviceChange.OnOrientationChange += listen;
        try
        {
            Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
            Run("wait 1");
            // A fixed orientation is chosen here, after the first change has been reported.
            Run("click Options", "click OrientationNext");
            Input.deviceOrientation = DeviceOrientation.Portrait;
            Run("wait 1");
            // Only the change made before the orientation was fixed is reported.
            Assert.Equal(new[] { DeviceOrientation.LandscapeLeft }, seen);
        }
        finally { DeviceChange.OnOrientationChange -= listen; Input.deviceOrientation = DeviceOrientation.Unknown; }
    }

    [Fact]
    public void MusicCreditsAndQuit()
    {
        Run("click Options", "click MusicCredits");
        // The credits button opens an external link, which is recorded in
        // Application.lastOpenedURL.
        Assert.Equal("https://example.org/music-credits", Application.lastOpenedURL);
        Run("click OptionsBack", "click Quit");
        // Quit on the main menu sets the app to quitting.
        Assert.True(Application.isQuitting);
    }
}
