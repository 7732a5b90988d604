using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests
{
    static AudioSource[] ClickSources()
    {
        return Object.FindObjectsOfType<AudioSource>(true).Where(s => s != AudioManager.instance.musicSource).ToArray();
    }

    [Fact]
    public void MusicPlaysAndButtonsClick()
    {
        using (World world = new World())
        {
            AudioSource music = AudioManager.instance.musicSource;
            Assert.Equal("WTGATE", music.clip.name);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(0.5f, music.volume);

            World.Find<Button>("Jump Button").onClick.Invoke();
            Assert.Empty(ClickSources());

            World.Find<Button>("Menu Button").onClick.Invoke();
            AudioSource click = Assert.Single(ClickSources());
            Assert.Equal("clk", click.clip.name);
            Assert.True(click.isPlaying);
            World.Seconds(0.25f);
            Assert.Empty(ClickSources());
        }
    }

    [Fact]
    public void MusicVolumeOutlivesARestart()
    {
        try
        {
            using (World world = new World())
            {
                AudioManager.instance.SetMusicVolume(0.3f);
                Assert.Equal(0.3f, AudioManager.instance.musicSource.volume);
            }
            using (World world = new World())
            {
                Assert.Equal(0.3f, AudioManager.instance.musicSource.volume);
                Assert.Equal(0.3f, World.Find<Slider>("Music Slider").value);
            }
        }
        finally
        {
            using (World world = new World())
            {
                AudioManager.instance.SetMusicVolume(0.5f);
            }
        }
    }
}
