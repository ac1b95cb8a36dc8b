/*
 * Drives the game end to end by sending text commands to the host, then checks the positions,
 * sprites, texts, saved PlayerPrefs values and controller fields that the scripts leave behind.
 * Each test starts from Launch, which wipes saved progress, seeds the given keys, sets the UI
 * culture, captures printed lines and boots the engine. Open builds on Launch to land inside one
 * level. Progress is seeded as per-level star counts and completion flags, so the menu tests read
 * back how these totals lock, unlock and decorate buttons. Most assertions go through the shared
 * helpers Play, Get, At and Sprite.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ScrollSnaps;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the console host's commands and reads what the scripts set.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Every test shares this list and each Launch clears it. Because it and the engine's state are
    /// static, the assembly disables parallel test runs.
    /// </summary>
    static readonly List<string> printed = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a fresh Launch with
    /// default progress and English culture.
    /// </summary>
    public GameTests() => Launch();

    /// <summary>
    /// Starts the game afresh with this saved progress and system language.
    /// </summary>
    static void Launch((string key, int value)[] saved = null, string culture = "en-US")
    {
        // Clearing first keeps keys saved by an earlier test, such as star counts or the music
        // choice, from leaking in. A null saved list seeds nothing.
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in saved ?? new (string, int)[0])
            PlayerPrefs.SetInt(key, value);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        printed.Clear();
        // Routes engine output into printed, where the hint test counts "sound: hint" lines.
        Engine.Print = printed.Add;
        Restart();
    }

    /// <summary>
    /// Boots again without touching PlayerPrefs, so a test can check what survives a restart, as
    /// the music test does.
    /// </summary>
    static void Restart()
    {
        Engine.Boot();
        Engine.Wait(1);
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Host.Command(command);
    }

    static (string, int)[] Stars(int firstLevel, int lastLevel) =>
        Enumerable.Range(firstLevel, lastLevel - firstLevel + 1).Select(id => ("level" + id + "stars", 3)).ToArray();

    /// <summary>
    /// Opens a level from its page of the level selection.
    /// </summary>
    static GameController Open(int levelID, params (string, int)[] saved)
    {
        // The scroll key picks the start page of the level selection. It rises by four for each
        // group of 15 levels and by one for each five levels within a group. For example, levelID
        // 51 gives 4*3 + 1 + 6/5 = 14, and levelID 10 gives 3.
        Launch(saved.Append(("scroll", 4 * (levelID / 15) + 1 + levelID % 15 / 5)).ToArray());
        // Buttons are numbered from one, so levelID 0 is tapped as Level1.
        Play("tap Start", "tap Level" + (levelID + 1));
        return Get<GameController>("GM");
    }

    /// <summary>
    /// Taps the five difference spots of the current picture in turn.
    /// </summary>
    static void FindAll() => Play("tap Spot1", "tap Spot2", "tap Spot3", "tap Spot4", "tap Spot5");

    /// <summary>
    /// Three taps at points the tests treat as misses; three misses end a level.
    /// </summary>
    static void MissThrice() => Play("tap 200 300", "tap 500 300", "tap 800 300");

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Vector3 At(string name) => GameObject.Find(name).transform.localPosition;

    /// <summary>
    /// A negative child means the named object itself; otherwise the sprite is read from the child
    /// at that index.
    /// </summary>
    static string Sprite(string name, int child = -1)
    {
        Transform t = GameObject.Find(name).transform;
        t = child < 0 ? t : t.GetChild(child);
        // Menu elements carry an Image and level pictures may carry a SpriteRenderer, so the Image
        // is tried first.
        return t.GetComponent<Image>()?.sprite.name ?? t.GetComponent<SpriteRenderer>().sprite.name;
    }

    /// <summary>
    /// Screens rest off-screen (pause sits at y -1000) and count as shown only once slid to y 0.
    /// </summary>
    static bool Shown(string screen) => At(screen).y == 0;

    [Fact]
    public void StartSlidesTheLevelSelectionInAndBackSlidesItOutThenQuits()
    {
        Play("tap Start");
        // Start moves phaseOne to x 0 and phaseZero to x -1900; Back returns the pair to (1700,
        // 0).
        Assert.Equal((0f, -1900f), (At("phaseOne").x, At("phaseZero").x));
        Play("tap Back");
        Assert.Equal((1700f, 0f), (At("phaseOne").x, At("phaseZero").x));
        // The back key on the level selection returns to the start screen instead of quitting;
        // quit is set only by a back on the start screen.
        Play("tap Start", "back");
        Assert.Equal((1700f, 0f), (At("phaseOne").x, At("phaseZero").x));
        Assert.False(Engine.quit);
        Play("back");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicButtonMutesAndUnmutesAndKeepsTheChoice()
    {
        Play("tap Music");
        Assert.True(Get<AudioSource>("GM").mute);
        // The choice is saved as 0 for muted and 1 for playing, and a Restart restores the mute
        // from it.
        Assert.Equal((0, "musicOff"), (PlayerPrefs.GetInt("music"), Sprite("Music")));
        Restart();
        Assert.True(Get<AudioSource>("GM").mute);
        Play("tap Music");
        Assert.False(Get<AudioSource>("GM").mute);
        Assert.Equal((1, "musicOn"), (PlayerPrefs.GetInt("music"), Sprite("Music")));
    }

    [Fact]
    public void AboutPanelOpensWithTheBuildsNamesAndClosesByButtonOrBackKey()
    {
        Play("tap About");
        Assert.Equal(0.75f, Get<Image>("aboutBG").color.a);
        Assert.Equal(0, At("aboutContent").y);
        Assert.Equal("Little Lens Studio\nv1.0\nSpot the Difference\n2020", Get<Text>("AboutText").text);
        Play("tap Close");
        // Closing removes the dimming background and slides the content back up to y 1300.
        Assert.Null(GameObject.Find("aboutBG"));
        Assert.Equal(1300, At("aboutContent").y);
        Play("tap About", "back");
        Assert.Null(GameObject.Find("aboutBG"));
        Assert.False(Engine.quit);
    }

    [Fact]
    public void LevelButtonsShowStarsAndCrownsAndTheGroupTotals()
    {
        (string, int)[] crowns = Enumerable.Range(10, 5).Select(id => ("level" + id + "completed", 1)).ToArray();
        // Levels 0 to 6 at three stars plus one star on level 7 make 22 stars in group one. The
        // label reads 20/20 while the bonus bar fills to 22/25.
        Launch(Stars(0, 6).Append(("level7stars", 1)).Concat(crowns).ToArray());
        Assert.Equal(new[] { "star", "star", "star" }, new[] { 0, 1, 2 }.Select(c => Sprite("Level1", c)));
        Assert.Equal(new[] { "star", "starEmpty", "starEmpty" }, new[] { 0, 1, 2 }.Select(c => Sprite("Level8", c)));
        Assert.Equal(("20/20", "groupComplete"), (Get<Text>("Stars1").text, Sprite("StarsHolder1")));
        Assert.Equal((1f, 22 / 25f), (Get<Image>("Bar1").fillAmount, Get<Image>("BonusBar1").fillAmount));
        // Twenty stars open group two (Level16), but bonus Level11 needs 25, so it stays locked
        // while still showing the crown saved by level10completed.
        Assert.Equal(("levelUnlocked", "levelLocked"), (Sprite("Level16"), Sprite("Level11")));
        Assert.Equal(0.5f, Get<Image>("Level11").transform.GetChild(0).GetChild(0).GetComponent<Image>().color.a);
        Assert.Equal(("crown", "crown"), (Sprite("Level11", 1), Sprite("GroupCrown1")));
        // GroupCrown1 is full because all five bonus levels 10 to 14 are completed; group two has
        // none.
        Assert.Equal("crownEmpty", Sprite("GroupCrown2"));
    }

    [Fact]
    public void TwentyStarsOfAGroupUnlockTheNextGroupAndTwentyFiveItsBonusLevels()
    {
        // Six levels at three stars plus one star make 19, one short of unlocking group three
        // (Level31).
        Launch(Stars(15, 20).Append(("level21stars", 1)).ToArray());
        Assert.Equal(("levelLocked", "19/20"), (Sprite("Level31"), Get<Text>("Stars2").text));
        Launch(Stars(15, 20).Append(("level21stars", 2)).ToArray());
        Assert.Equal(("levelUnlocked", "levelLocked", "20/20", "starsHolder"), (Sprite("Level31"), Sprite("Level26"), Get<Text>("Stars2").text, Sprite("StarsHolder2")));
        // Eight levels at three stars make 24, one short of the 25 that unlock bonus Level26 and
        // switch Page7 to its bonus background.
        Launch(Stars(15, 22).ToArray());
        Assert.Equal(("levelLocked", "bonusPage"), (Sprite("Level26"), Sprite("Page7")));
        Launch(Stars(15, 22).Append(("level23stars", 1)).ToArray());
        Assert.Equal(("levelUnlocked", "bonusBackground", "groupComplete"), (Sprite("Level26"), Sprite("Page7"), Sprite("StarsHolder2")));
        // Group four stays locked because group three has no stars.
        Assert.Equal("levelLocked", Sprite("Level46"));
    }

    [Fact]
    public void AnOpenLevelIsRememberedAndALockedOneDoesNothing()
    {
        // Scroll 5 opens on the page of Level16, which is locked with no stars. Tapping it keeps
        // the menu and saves no load path.
        Launch(new[] { ("scroll", 5) });
        Play("tap Start", "tap Level16");
        Assert.NotNull(Get<MenuController>("GM"));
        Assert.Equal("", PlayerPrefs.GetString("load"));
        // Four right swipes go back from page 5 to page 1, where Level2 is open. Opening it saves
        // its resource path, index and page.
        Play("swipe right", "swipe right", "swipe right", "swipe right", "tap Level2");
        Assert.Equal(("Levels/Level2", 1, 1), (PlayerPrefs.GetString("load"), PlayerPrefs.GetInt("currLevel"), PlayerPrefs.GetInt("scroll")));
        Assert.NotNull(GameObject.Find("Level2(Clone)"));
        Play("back", "back");
        Assert.Equal((0f, -1900f), (At("phaseOne").x, At("phaseZero").x));
        // Back from the level reopens the selection on the saved page, one PageSpacing to the
        // left.
        Assert.Equal(-DirectionalScrollSnap.PageSpacing, At("Content").x);
        Play("back");
        Assert.Equal(1700, At("phaseOne").x);
        Assert.False(Engine.quit);
    }

    [Fact]
    public void FindingAllDifferencesWinsTheLevelAndKeepsItsStars()
    {
        GameController game = Open(0);
        Play("tap Spot1");
        Assert.Equal(("magnifier", "magnifierFaded"), (Sprite("differences", 0), Sprite("differences", 1)));
        Assert.Null(GameObject.Find("Spot1"));
        // The win screen appears only after the two-second wait.
        Play("tap Spot2", "tap Spot3", "tap Spot4", "tap Spot5", "wait 2");
        Assert.True(Shown("levelCompleted") && game.gameEnded);
        Assert.Equal("Level completed", Get<Text>("Title").text);
        Assert.Equal(3, PlayerPrefs.GetInt("level0stars"));
        // With no hints used, the three star images on the win screen all have alpha 1.
        Assert.Equal(new[] { 1f, 1f, 1f }, Enumerable.Range(1, 3).Select(c => game.levelCompleted.transform.GetChild(1).GetChild(c).GetComponent<Image>().color.a));
        Play("back");
        Assert.Equal(0, At("phaseOne").x);
        Assert.Equal(new[] { "star", "star", "star" }, new[] { 0, 1, 2 }.Select(c => Sprite("Level1", c)));
    }

    [Fact]
    public void StarsAreThreeLessHintsAndOnlyEverRaised()
    {
        // A stored count is kept when a replay earns fewer: with 3 saved, one hint still leaves 3.
        Open(0, ("level0stars", 3));
        Play("tap HintButton");
        FindAll();
        Assert.Equal(3, PlayerPrefs.GetInt("level0stars"));
        // Here 1 is saved and one hint earns 3 - 1 = 2, which replaces it.
        Open(1, ("level1stars", 1));
        Play("tap HintButton");
        FindAll();
        Assert.Equal(2, PlayerPrefs.GetInt("level1stars"));
    }

    [Fact]
    public void ThreeMissesMarkXsFillTheHeartsAndFailTheLevel()
    {
        GameController game = Open(0);
        MissThrice();
        // Each miss leaves an X clone inside the level picture.
        Assert.Equal(3, GameObject.Find("Level1(Clone)").transform.children.Count(c => c.gameObject.name == "X(Clone)"));
        Assert.Equal(new[] { "hearthLost", "hearthLost", "hearthLost" }, new[] { 0, 1, 2 }.Select(c => Sprite("Hearths", c)));
        Assert.True(Shown("leveLFailed") && game.gameEnded);
        Assert.Equal(0, PlayerPrefs.GetInt("level0stars"));
    }

    [Fact]
    public void BonusLevelsEndOnTheBonusScreens()
    {
        // levelID 10 is a bonus level of group one, opened by the 27 stars from levels 0 to 8.
        Open(10, Stars(0, 8));
        FindAll();
        Assert.True(Shown("bonsCompleted"));
        // A won bonus level saves a completion flag rather than stars.
        Assert.Equal(1, PlayerPrefs.GetInt("level10completed"));
        Open(10, Stars(0, 8));
        MissThrice();
        Assert.True(Shown("bonusFailed"));
    }

    [Fact]
    public void HintsMarkOneHintAndOneStarEachUpToThree()
    {
        GameController game = Open(0);
        // The fourth tap changes nothing: hints stop at three, and each one plays one hint sound
        // and costs one star.
        Play("tap HintButton", "tap HintButton", "tap HintButton", "tap HintButton");
        Assert.Equal(3, game.hints);
        Assert.Equal(3, printed.Count(line => line == "sound: hint"));
        Assert.Equal(new[] { "hintUsed", "hintUsed", "hintUsed" }, new[] { 0, 1, 2 }.Select(c => Sprite("hintObj", c)));
        Assert.Equal(new[] { "starLost", "starLost", "starLost" }, new[] { 0, 1, 2 }.Select(c => Sprite("starObj", c)));
    }

    [Fact]
    public void PauseBlocksThePictureAndResumesOrLeavesToTheMenu()
    {
        GameController game = Open(0);
        Assert.Equal(-1000, At("pauseScreen").y);
        // While paused the picture is blocked, so this tap is not counted as a wrong click.
        Play("tap PauseButton", "tap 200 300");
        Assert.True(Shown("pauseScreen") && Get<Image>("pauseBG").raycastTarget);
        Assert.Equal(0, game.wrongClicks);
        Play("tap Resume", "tap 200 300");
        Assert.Equal(-1000, At("pauseScreen").y);
        Assert.Equal(1, game.wrongClicks);
        // The back key during play pauses, home leaves the pause shown, and back from the pause
        // returns to the menu.
        Play("back");
        Assert.True(Shown("pauseScreen"));
        Play("tap Resume", "home");
        Assert.True(Shown("pauseScreen"));
        Play("back");
        Assert.NotNull(Get<MenuController>("GM"));
    }

    [Fact]
    public void ThreePhaseLevelsWinAfterTheThirdPhaseAndFailAtOnce()
    {
        (string, int)[] unlocked = Stars(30, 36);
        // Level 52 sits in group three, opened by 21 stars from levels 30 to 36.
        GameController game = Open(51, unlocked);
        FindAll();
        // After five finds and a one-second wait, the next phase replaces the current picture.
        Play("wait 1");
        Assert.NotNull(GameObject.Find("Level52p1(Clone)"));
        Assert.Null(GameObject.Find("Level52(Clone)"));
        FindAll();
        Play("wait 1");
        Assert.NotNull(GameObject.Find("Level52p2(Clone)"));
        Assert.False(game.gameEnded);
        FindAll();
        Assert.True(Shown("levelCompleted"));
        game = Open(51, unlocked);
        // Three misses in the first phase fail the whole level, and its phase picture is removed.
        MissThrice();
        Play("wait 1");
        Assert.True(Shown("leveLFailed") && game.gameEnded);
        Assert.Null(GameObject.Find("Level52p1(Clone)"));
    }

    [Fact]
    public void TimedLevelsCountDownFromThreeMinutesAndFailAtZero()
    {
        Open(4);
        Assert.Equal("3:00", Get<Text>("Time").text);
        // After 114 seconds the clock reads 1:05, and 65 more seconds run it out.
        Play("wait 114");
        Assert.Equal("1:05", Get<Text>("Time").text);
        Assert.False(Shown("leveLFailed"));
        Play("wait 65");
        Assert.True(Shown("leveLFailed"));
        Open(0);
        // Only some levels are timed; Level1 has no timer object.
        Assert.Null(GameObject.Find("Timer"));
    }

    [Fact]
    public void FadingLevelsFadeTheOverlayInAndOut()
    {
        Open(25, Stars(15, 23));
        // The overlay starts clear, is opaque after four seconds, and is clear again two seconds
        // later.
        Assert.Equal(0, Get<Image>("objToFade").color.a);
        Play("wait 4");
        Assert.Equal(1, Get<Image>("objToFade").color.a);
        Play("wait 2");
        Assert.Equal(0, Get<Image>("objToFade").color.a);
    }

    [Fact]
    public void TextsFollowTheSystemLanguageInTheirCase()
    {
        Launch(culture: "de-DE");
        // German keeps each text's own case: an upper-case title, a capitalised label and a
        // lower-case heading.
        Assert.Equal(("FINDE DEN UNTERSCHIED", "Starten", "level"), (Get<Text>("Title").text, Get<Text>("Label").text, Get<Text>("Heading").text));
        Launch(culture: "ja-JP");
        // For Japanese the texts come out in English, and an unknown key gives an empty string.
        Assert.Equal(("SPOT THE DIFFERENCE", "Start"), (Get<Text>("Title").text, Get<Text>("Label").text));
        Assert.Equal("", LocalizationManager.i.GetText("no such text"));
    }
}
