/*
 * Drives the game only through Host.Run commands, then checks the game's objects, prefs and
 * printed output. xUnit makes a new instance for each test; its constructor sends Console output
 * into a StringWriter, clears PlayerPrefs and restarts at Splash, because the engine here keeps
 * all of that in static state. Printed returns just the text written during one action. The tap
 * helpers turn menu positions and tiles' world positions into screen taps. Tests run one at a time
 * because they share that static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts afresh at the splash and plays the host's levels with its commands.
public class GameTests
{
    StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Host.Register();
        Player.Restart();
    }

    /// Runs host commands and returns what they printed.
    string Run(params string[] commands) { return Printed(() => Array.ForEach(commands, Host.Run)); }

    string Printed(Action action)
    {
        // Taking the length first lets one writer serve the whole test while each call returns
        // only its own new text.
        int start = output.ToString().Length;
        action();
        return output.ToString().Substring(start);
    }

    /// From the splash through a main menu button (0 Classic to 5 More), board in view.
    void Choose(int button) { Run("wait 1.1", "tap 300 " + (140 + 120 * button), "wait 1.6"); }

    /// <summary>
    /// Choose taps y 140 + 120 × button, which is the host's menu layout 500 - 100 × (3.6 - 1.2 ×
    /// button) on screen.
    /// </summary>
    void StartRound(int button) { Choose(button); Run("tap 300 875"); }

    static Transform Lowest(Func<TilePressedScript, bool> which)
    {
        // First throws when no active tile matches.
        return UnityEngine.Object.FindObjectsOfType<TilePressedScript>().Where(which).OrderBy(t => t.transform.position.y).First().transform;
    }

    string Tap(Func<TilePressedScript, bool> which)
    {
        // Converts the tile's world position to the host's top-left pixels, so the tap lands on
        // the tile's centre.
        var p = Camera.main.WorldToScreenPoint(Lowest(which).position);
        return Run("tap " + p.x + " " + p.y);
    }

    string TapBlack() { return Tap(t => t.isBlack); }

    string TapWhite() { return Tap(t => t.isWhite); }

    static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

    static string[] Texts() { return UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToArray(); }

    [Fact]
    public void SplashOpensMenuAfterItsSecondAndTapOpensSponsor()
    {
        // Each tap command costs two frames (1/30 s), so the waits bring the total to about 0.93
        // s, with the menu absent, and then 1.03 s, with it present.
        Assert.Contains("Open URL: https://example.com/sponsor", Run("tap 10 10"));
        Run("wait 0.9");
        Assert.Null(Find<MenuScript>());
        Run("wait 0.1");
        Assert.NotNull(Find<MenuScript>());
    }

    [Fact]
    public void EachModeButtonLoadsMainStageInItsMode()
    {
        // Menu buttons 0 to 4 give gameType 1 to 5; Restart reloads Splash between them.
        for (int mode = 1; mode <= 5; mode++)
        {
            Player.Restart();
            Choose(mode - 1);
            Assert.Equal(mode, Find<StageScript>().gameType);
        }
    }

    [Fact]
    public void MoreShowsSongListAndOptionsWhoseTogglesWorkAndBackReturns()
    {
        Choose(5);
        // More moves the camera down to y -10, where Back shows at screen y 900.
        Assert.Equal(-10, Camera.main.transform.position.y);
        Run("tap 40 140", "tap 40 665");
        Assert.Equal(new[] { false, true, true, true }, Find<SongHandler>().getSongEnables());
        Assert.False(GlobalScript.Instance.tileAnimation);
        Assert.Contains(Player.toggles, t => t.label == "FrereJacques" && !t.on);
        Run("tap 300 900", "wait 0.6");
        Assert.Equal(0, Camera.main.transform.position.y);
        Assert.Empty(Player.toggles);

        // With every song off, a round still starts and its tiles play a song.
        Run("tap 300 740", "wait 1.6", "tap 40 180", "tap 40 220", "tap 40 260", "tap 300 900", "wait 0.6", "tap 300 140", "wait 1.6", "tap 300 875");
        Assert.Equal(new[] { false, false, false, false }, Find<SongHandler>().getSongEnables());
        Assert.StartsWith("Sound: ComboSound", TapBlack());
    }

    [Fact]
    public void SongButtonKeepsOnlyItsSongAndItsNotesAreHeardInOrder()
    {
        // The OdeToJoy button sits out of view and is pressed by name; it leaves only song index 2
        // enabled.
        Run("wait 1.1", "press OdeToJoy onPress", "wait 1.6", "tap 300 875");
        var songs = Find<SongHandler>();
        Assert.Equal(new[] { false, false, true, false }, songs.getSongEnables());
        var heard = string.Concat(Enumerable.Range(0, 10).Select(i => TapBlack()));
        // The expected text comes from playing the first ten notes of that song, split at '_',
        // straight through SoundEffectsHelper.
        var expected = string.Concat(songs.songList[2].text.Split('_').Take(10).Select(n => Printed(() => SoundEffectsHelper.Instance.MakePianoSound(n))));
        Assert.Equal(expected, heard);
        Assert.StartsWith("Sound: ComboSound3\nSound: ComboSound3\nSound: ComboSound4\n", heard);
    }

    [Fact]
    public void ClassicEndsAt61RowsShowingTheTimeAndKeepsTheLowestBest()
    {
        StartRound(0);
        for (int i = 0; i < 60; i++) TapBlack();
        Assert.Null(Find<GameEndScript>());
        TapBlack();
        // The time shows rounded to two places with two apostrophes after it.
        Run("wait 1.6");
        float best = GlobalScript.Instance.getTimer();
        Assert.Contains(Math.Round(best, 2) + "''", Texts());
        Assert.Equal(best, GlobalScript.Instance.getBestTime());

        // 150,800 is the end panel's Retry; the second round waits longer, so its larger time
        // leaves the best unchanged.
        Run("tap 150 800", "wait 1.2", "tap 300 875", "wait 1");
        for (int i = 0; i < 61; i++) TapBlack();
        Assert.True(GlobalScript.Instance.getTimer() > best);
        Assert.Equal(best, GlobalScript.Instance.getBestTime());
    }

    [Fact]
    public void ClassicWhiteTileFailsTheLevelAndNeverBecomesTheBest()
    {
        StartRound(0);
        Assert.Contains("Sound: ErrorSound", TapWhite());
        Assert.NotNull(GameObject.Find("ButtonWrong(Clone)"));
        Assert.Contains("Level Failed", Texts());
        Assert.Equal(60, GlobalScript.Instance.getBestTime());
    }

    [Fact]
    public void ArcadeScrollsEndsOnAMissedTileAndKeepsANewBest()
    {
        StartRound(1);
        TapBlack();
        TapBlack();
        // Taps don't move the board in arcade, since advance returns for gameType 2, so a lower
        // container shows it scrolling by itself.
        Assert.True(Find<StageScript>().tombolContainer.position.y < 0);
        // Two seconds let an unpressed black tile pass y -5, and that tile's Update loses the
        // round.
        Run("wait 2");
        Assert.True(Find<StageScript>().isLostLevel);
        Assert.Equal(2, PlayerPrefs.GetFloat("HighScoreArcade"));
        Assert.Null(Find<GameEndScript>().transform.Find("bgRed"));
    }

    [Fact]
    public void ArcadeScoreNotAboveTheBestKeepsItAndBgRed()
    {
        PlayerPrefs.SetFloat("HighScoreArcade", 5);
        StartRound(1);
        Run("wait 2");
        Assert.Equal(5, PlayerPrefs.GetFloat("HighScoreArcade"));
        Assert.NotNull(Find<GameEndScript>().transform.Find("bgRed"));
    }

    [Fact]
    public void ZenEndsAfterThirtySeconds()
    {
        StartRound(3);
        Run("wait 29.9");
        Assert.Null(Find<GameEndScript>());
        Run("wait 0.2");
        Assert.NotNull(Find<GameEndScript>());
    }

    [Fact]
    public void RelayStartsAtTenSecondsAndGainsTenAtTheFiftiethTile()
    {
        Choose(4);
        Assert.Contains("10''", Texts());
        Run("tap 300 875");
        for (int i = 0; i < 50; i++) TapBlack();
        // 10 s plus 10 for the 50th tile: with 51 taps at two frames each (1.7 s), the 20 s run
        // out between the waits, at 19.7 and 20.2 s.
        Run("wait 18");
        Assert.Null(Find<GameEndScript>());
        Run("wait 0.5");
        Assert.NotNull(Find<GameEndScript>());
    }

    [Fact]
    public void FreeRunsUntilARowIsSkipped()
    {
        StartRound(2);
        Run("wait 60");
        TapBlack();
        Assert.Null(Find<GameEndScript>());
        // Pressing a black tile above the centre skips the row below it, which loses the round.
        Tap(t => t.isBlack && t.transform.position.y > 0);
        Assert.True(Find<StageScript>().isLostLevel);
        Assert.NotNull(Find<GameEndScript>());
    }

    [Fact]
    public void TilesWaitForTheStartTileAndThePressedAnimationFollowsItsOption()
    {
        Choose(0);
        TapWhite();
        // Until the start tile is tapped, other tiles ignore taps, so nothing prints.
        Assert.Equal("", TapBlack());
        Assert.Null(Find<GameEndScript>());
        Run("tap 300 875");
        var tile = Lowest(t => t.isBlack);
        TapBlack();
        Assert.True(tile.localScale.x > 0);
        // The pressed tile's scale tween lasts 0.2 s.
        Run("wait 0.2");
        Assert.Equal(0, tile.localScale.x);

        // With the option off, the tile's scale is zeroed within the same tap.
        GlobalScript.Instance.tileAnimation = false;
        tile = Lowest(t => t.isBlack);
        TapBlack();
        Assert.Equal(0, tile.localScale.x);
    }

    [Fact]
    public void EndPanelRetriesOrGoesToMenuAndEscapeLeavesStageThenQuits()
    {
        StartRound(0);
        TapWhite();
        // 150,800 is Retry, which reloads MainStage; 450,800 below is Menu.
        Assert.Contains("Level: MainStage", Run("wait 1.6", "tap 150 800", "wait 0.6"));
        Run("wait 0.6", "tap 300 875");
        TapWhite();
        Assert.Contains("Level: Menu", Run("wait 1.6", "tap 450 800", "wait 0.6"));
        Run("tap 300 140", "wait 1.1");
        // Escape on the stage goes back to Menu; Escape there quits.
        Assert.Contains("Level: Menu", Run("key Escape"));
        Assert.False(Player.quit);
        Run("key Escape");
        Assert.True(Player.quit);
    }

    [Fact]
    public void EveryThirdFinishedRoundShowsTheInterstitial()
    {
        Choose(0);
        var shown = Enumerable.Range(0, 4).Select(i =>
        {
            Run("tap 300 875");
            bool ad = TapWhite().Contains("Ad: interstitial shown");
            Run("wait 1.6", "tap 150 800", "wait 1.2");
            return ad;
        }).ToArray();
        // ShowAdTurnDelay 3 makes only the third round's end show the ad.
        Assert.Equal(new[] { false, false, true, false }, shown);
    }

    [Fact]
    public void HostRejectsBadCommandsAndNames()
    {
        // An unknown verb, a missing Y and a key absent from KeyCode all give the usage text.
        Assert.StartsWith("Commands:", Run("jump"));
        Assert.StartsWith("Commands:", Run("tap 10"));
        Assert.StartsWith("Commands:", Run("key Space"));
        Assert.Equal("No object named Nobody\n", Run("press Nobody onPress"));
        // Global exists but has no fly method, so SendMessage logs its error.
        Assert.Contains("SendMessage fly has no receiver!", Run("press Global fly"));
    }
}
