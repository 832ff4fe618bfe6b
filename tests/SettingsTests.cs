/*
 * Plays one battle session: a Menu press while input is locked, the settings toggles and Exit,
 * then a later run that checks the toggles were kept.
 */
using Xunit;

/// <summary>The settings window of the battle.</summary>
public class SettingsTests
{
    [Fact]
    public void MenuOpensSettingsUnlessInputIsLockedAndTheTogglesAreSavedAndSent()
    {
        Device device = new Device();
        device.Battle();
        // Tapping Attack locks input, so Menu opens no settings. After 5 seconds it does; turning
        // the three toggles off plays the mute sounds and stores 0 prefs, and Exit returns to
        // Start.
        string locked = device.Send("tap Attack", "click Menu", "show");
        string output = device.Send("wait 5", "click Menu", "wait 0.1", "show", "click Music", "click Sfx", "click Vibration", "click Exit", "wait 0.1", "show");
        device.Stop();

        Assert.DoesNotContain("Title: Settings", locked);
        Assert.Contains("Title: Settings", output);
        Assert.Contains("Sound: music_mute", output);
        Assert.Contains("Sound: sounds_mute", output);
        Assert.Contains("Scene: Start", output);
        Assert.Equal(0, (int)device.Prefs["music"]);
        Assert.Equal(0, (int)device.Prefs["sfx"]);
        Assert.Equal(0, (int)device.Prefs["vibrate"]);

        // A new run on the same device still plays both mute sounds.
        output = device.Run("wait 0.5");
        Assert.Contains("Sound: music_mute", output);
        Assert.Contains("Sound: sounds_mute", output);
    }
}
