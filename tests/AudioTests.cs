/*
 * Checks the audio and message managers: sounds play by name and unknown names are ignored, a
 * random bgm clip follows once a track's length has passed, volumes come from PlayerPrefs, and
 * messages are drawn newest first only once the overlay is on.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    [Fact]
    public void MusicManagerPlaysSoundsNamedAndRandomMusicAndRefreshesVolumes()
    {
        MusicManager music = MusicManager.Instance;
        music.PlaySound(MusicConfig.Exit);
        music.PlaySound("missing");
        Assert.Equal("Exit", music.SoundAudio.lastOneShot.name);
        music.PlayMusic("bgm2");
        Assert.Equal("bgm2", music.GetCurrMusic().name);
        music.PlayMusic();
        float length = music.GetCurrMusic().length;
        // Clearing the clip first means the bgm name found after the track's length must come from
        // a newly chosen clip.
        music.MusicAudio.clip = null;
        StandIn.Wait(length);
        Assert.Matches("^bgm[123]$", music.GetCurrMusic().name);
        PlayerPrefs.SetFloat(PlayerConfig.MusicVolume, 0.3f);
        PlayerPrefs.SetFloat(PlayerConfig.SoundVolume, 0.6f);
        music.RefreshVolume();
        Assert.Equal(0.3f, music.MusicAudio.volume);
        Assert.Equal(0.6f, music.SoundAudio.volume);
    }

    [Fact]
    public void MessagesGatherNewestFirstAndAreDrawnOnlyWhenEnabled()
    {
        GUIManager.Instance.ShowMsg("first");
        GUIManager.Instance.ShowMsg("second");
        StandIn.RunFrame(0.02f);
        Assert.Empty(StandIn.Labels);
        Assert.Equal("second\n\rfirst\n\r", Overlay());
    }
}
