/*
 * Checks that the music and effects volume sliders write their values to the mixer and save them.
 * A later start then applies the saved volumes through Initializer to a new mixer, and new sliders
 * show them again.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SoundSettingsTests : GameTest
{
    static float Mixed(AudioMixer mixer, string parameter)
    {
        // Fails the test if the mixer does not expose the parameter, rather than returning a
        // default.
        Assert.True(mixer.GetFloat(parameter, out float value));
        return value;
    }

    static (Slider music, Slider effects) Sliders(AudioMixer mixer)
    {
        var music = Make<SettingsVolumeMusic>(s => s.audioMixer = mixer).GetComponent<Slider>();
        var effects = Make<SettingsVolumeEffects>(s => s.audioMixer = mixer).GetComponent<Slider>();
        // The sliders cover -80 to 0, the mixer's decibel range, and start at 0.
        music.minValue = effects.minValue = -80f;
        music.maxValue = effects.maxValue = 0f;
        Frames();
        return (music, effects);
    }

    [Fact]
    public void SlidersSaveVolumesThatTheNextStartApplies()
    {
        var mixer = new AudioMixer();
        var (music, effects) = Sliders(mixer);
        Assert.Equal(0f, Mixed(mixer, "MusicVolume"));
        music.value = -20f;
        effects.value = -35f;
        Assert.Equal((-20f, -35f), (Mixed(mixer, "MusicVolume"), Mixed(mixer, "EffectsVolume")));

        Host.Reset(); // the next start, same saved settings
        var startMixer = new AudioMixer();
        // Initializer alone must set the new mixer to the saved volumes, with no sliders made yet.
        Make<Initializer>(i => i.audioMixer = startMixer);
        Frames();
        Assert.Equal((-20f, -35f), (Mixed(startMixer, "MusicVolume"), Mixed(startMixer, "EffectsVolume")));
        (music, effects) = Sliders(new AudioMixer());
        Assert.Equal((-20f, -35f), (music.value, effects.value));
    }
}
