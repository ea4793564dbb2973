using UnityEngine;
using Xunit;

[Collection("Game")]
public class AudioTests
{
    // The background music follows the music switch (saved) and ChangeBGM; the assistant music only over playing music.
    [Fact]
    public void MusicFollowsTheSwitchAndTheChosenBGM()
    {
        TestWorld.Start();
        AudioManager am = AudioManager.Am;
        Assert.True(am.BGMOn); // a new game starts with music on: the bar's
        // clip.name is the bare name, without the Sound/ folder of the path.
        Assert.Equal("BGMcity", am.BGMPlayer.clip.name);
        Assert.True(am.BGMPlayer.isPlaying);

        // Asking for the BGM already playing keeps it playing.
        am.ChangeBGM("Sound/BGMcity");
        Assert.Equal("BGMcity", am.BGMPlayer.clip.name);
        Assert.True(am.BGMPlayer.isPlaying);

        am.TurnOnMusic(false);
        Assert.False(am.BGMPlayer.isPlaying);
        // The switch is saved at once: the save in PlayerPrefs holds it.
        Assert.False(JsonUtility.FromJson<RecordPlayer>(PlayerPrefs.GetString("chuanchuan_save")).musicOn);
        // With music off, ChangeBGM still swaps the clip but doesn't start it.
        am.ChangeBGM("Sound/BGMforest");
        Assert.Equal("BGMforest", am.BGMPlayer.clip.name);
        Assert.False(am.BGMPlayer.isPlaying);
        am.PlayAssistantBGM("Sound/waveSound");
        // No assistant music over stopped music.
        Assert.False(am.AssistantBGMPlayer.isPlaying);

        am.TurnOnMusic(true);
        Assert.True(am.BGMPlayer.isPlaying);
        Assert.True(JsonUtility.FromJson<RecordPlayer>(PlayerPrefs.GetString("chuanchuan_save")).musicOn);
        am.PlayAssistantBGM("Sound/waveSound");
        Assert.True(am.AssistantBGMPlayer.isPlaying);
        am.EndAssistantBGM();
        Assert.False(am.AssistantBGMPlayer.isPlaying);
    }

    // Sounds play only with the sound switch on: PlaySound in the bar, PlaySoundFishing only while fishing.
    [Fact]
    public void SoundsPlayOnlyWhenOnAndInTheirPlace()
    {
        TestWorld.Start();
        AudioManager am = AudioManager.Am;
        am.TurnOnSound(false);
        am.PlaySound("Sound/coin");
        Assert.False(am.SoundPlayer.isPlaying);

        am.TurnOnSound(true);
        am.PlaySoundFishing("Sound/reel");
        // Fishing sounds play nothing outside fishing.
        Assert.False(am.SoundPlayer.isPlaying);
        am.PlaySound("Sound/coin");
        Assert.Equal("coin", am.SoundPlayer.clip.name);
        Assert.True(am.SoundPlayer.isPlaying);

        // while fishing (the fishing controller's object active), only the fishing sounds play
        am.SoundPlayer.Pause();
        // IsFishing follows this private field, set here without starting a fishing.
        TestWorld.SetField(GameManager.M_Main, "_fishingContral", new GameObject("fishPlate").AddComponent<Contral_Fishing>());
        Assert.True(GameManager.M_Main.IsFishing);
        am.PlaySound("Sound/coin2");
        Assert.False(am.SoundPlayer.isPlaying);
        am.PlaySoundFishing("Sound/reel");
        Assert.Equal("reel", am.SoundPlayer.clip.name);
        Assert.True(am.SoundPlayer.isPlaying);
    }
}
