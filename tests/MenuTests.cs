using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu's jobs, each through the start as a user runs it: the MainMenu scene loaded and its first
/// second run, commands typed, and the menu's own calls where the rest of the game makes them.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Path prefix below MainState; a panel that is expanded is looked up under this prefix, and
    /// under Fade once it is closed again, as the Missions paths before and after ButtonMissionExit
    /// show.
    /// </summary>
    private const string Menu = "MainMenuCanvas/MainMenu/";
    private const string Fade = Menu + "FadeGroup/";
    /// <summary>
    /// The colours that the world indicator and the daily reward days are expected to take for a
    /// marked day and an unmarked one.
    /// </summary>
    private static readonly Color selectDay = new Color(0.68f, 0.9f, 0.35f, 1f);
    private static readonly Color notSelectDay = new Color(0.23f, 0.24f, 0.25f, 1f);
    /// <summary>
    /// The view of the scene started by the constructor; a test that calls Program.Start again
    /// keeps this reference to the old view.
    /// </summary>
    private readonly MainMenuUIView menu;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one; the flags and the
    /// seed are set before Program.Start because the start reads them, as the first test shows by
    /// setting another seed and starting again.
    /// </summary>
    public MenuTests()
    {
        // Without server time the world panel reports OFFLINE and donations are refused, unless a
        // test sets it back to true.
        TimeManager.hasServerTime = false;
        FB.IsLoggedIn = false;
        PlayerPrefs.SetString("WorldSeed", "0");
        Program.Start();
        menu = Object.FindObjectOfType<MainMenuUIView>();
    }

    /// <summary>
    /// Paths are relative to MainState; a path that matches nothing makes Transform.Find return
    /// null, so the GetComponent call throws a NullReferenceException instead of giving null.
    /// </summary>
    private static T At<T>(string path)
    {
        return GameObject.Find("MainState").transform.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Joins everything the commands print into one string, so a command that prints nothing adds
    /// "" and a silent run returns an empty string, which the click test below relies on.
    /// </summary>
    private static string Run(params string[] lines)
    {
        string printed = "";
        foreach (string line in lines)
            printed += Program.Do(line);
        return printed;
    }

    [Fact]
    public void StartShowsCaptionWorldIdFriendsTabAndPoolsWithBlurOff()
    {
        // The seed 255 is shown as the 16-digit hexadecimal world ID 00000000000000FF once the
        // scene is started again with it.
        PlayerPrefs.SetString("WorldSeed", "255");
        Program.Start();
        string screen = Run("screen");
        Assert.Contains("Play/SubText: SECTOR 1\n", screen);
        Assert.Contains("CurrentWorld/WorldIDValue: 00000000000000FF\n", screen);
        Assert.Contains("Friends/Title: FRIENDS\n", screen);
        Assert.DoesNotContain("Global/Title", screen);
        // Both leaderboard pools are filled with 50 entries at start, even the Global one whose
        // tab is not shown yet.
        Assert.Equal(50, At<ScrollRect>(Fade + "Leaderboard/Friends/LBFriendsList").content.childCount);
        Assert.Equal(50, At<ScrollRect>(Fade + "Leaderboard/Global/LBGlobalList").content.childCount);
        Assert.False(At<BlurCustom>("MainMenuCanvasCamera").enabled);
    }

    [Fact]
    public void MenuHidesAndShowsAndBlocksClicksWhileItMoves()
    {
        CanvasGroup group = menu.GetComponent<CanvasGroup>();
        // Of each pair of quick calls the second decides where the menu ends: true leaves it
        // hidden and not interactable, false brings it back.
        menu.SetUIState(false);
        menu.SetUIState(true);
        Run("wait 1");
        Assert.Equal((0f, false), (group.alpha, group.interactable));

        menu.SetUIState(true);
        menu.SetUIState(false);
        // Half a second into showing, the menu still blocks clicks and prints why; by 0.85 seconds
        // it is fully shown at scale one, and a click after 0.95 seconds prints nothing.
        Assert.Equal("the button ButtonSettings can't be reached now\n", Run("wait 0.5", "click ButtonSettings"));
        Run("wait 0.35");
        Assert.Equal((1f, Vector3.one, true), (group.alpha, menu.transform.localScale, group.interactable));
        Assert.Equal("", Run("wait 0.1", "click ButtonSettings"));
    }

    [Fact]
    public void LeaderboardTabsEntriesLoaderErrorAndFacebookPrompt()
    {
        // Clicking the Global tab swaps the tab titles, so only one title is on the screen at a
        // time.
        string screen = Run("click LBGlobal", "wait 1", "screen");
        Assert.Contains("Global/Title: GLOBAL\n", screen);
        Assert.DoesNotContain("Friends/Title", screen);

        Sprite sprite = new Sprite();
        LeaderboardElement ann = menu.SetLeaderboardElement(MainMenuUIView.LeaderboardType.Global, 0, "ann", 1200, sprite);
        menu.SetLeaderboardElement(MainMenuUIView.LeaderboardType.Global, 1, "bob", 900, sprite);
        // The pool holds indices 0 to 49, so index 50 gets no element and null comes back.
        Assert.Null(menu.SetLeaderboardElement(MainMenuUIView.LeaderboardType.Global, 50, "cy", 1, sprite));
        screen = Run("screen");
        Assert.Contains("/LBElement/Name: ann\n", screen);
        // Scores are shown with a thousands separator and the rank is the index plus one, so index
        // 1 shows rank 2; no element was set at index 2, so no rank 3 appears.
        Assert.Contains("/LBElement/Score: 1,200\n", screen);
        Assert.Contains("/LBElement/Rank: 2\n", screen);
        Assert.DoesNotContain("/LBElement/Rank: 3\n", screen);
        Assert.Same(sprite, ann.transform.Find("GlobalPic").GetComponent<Image>().sprite);

        // The Friends error leaves the Global loader in place, and while loading the Global
        // entries are hidden; the Global error then replaces LOADING with RETRY and turns the
        // error into a button.
        menu.SetLoaderState(MainMenuUIView.LeaderboardType.Global, true);
        menu.ShowLeaderboardError(MainMenuUIView.LeaderboardType.Friends);
        screen = Run("wait 1", "screen");
        Assert.Contains("GlobalLoader: LOADING\n", screen);
        Assert.DoesNotContain("Name: ann", screen);
        menu.ShowLeaderboardError(MainMenuUIView.LeaderboardType.Global);
        screen = Run("wait 1", "screen");
        Assert.DoesNotContain("LOADING", screen);
        Assert.Contains("GlobalError: RETRY\n", screen);
        Assert.Contains("button MainState/" + Fade + "Leaderboard/Global/GlobalError\n", screen);

        ScrollRect friends = At<ScrollRect>(Fade + "Leaderboard/Friends/LBFriendsList");
        // While the Facebook prompt shows, the friends list is inactive; hiding the prompt makes
        // the list active again.
        menu.SetFacebookPromptState(true);
        Run("wait 1");
        Assert.Equal((1f, false), (At<CanvasGroup>(Fade + "Leaderboard/Friends/Facebook").alpha, friends.gameObject.activeSelf));
        menu.SetFacebookPromptState(false);
        Run("wait 1");
        Assert.True(friends.gameObject.activeSelf);
    }

    [Fact]
    public void ProfileShowsInfoStatsScoreAndResetAndExpands()
    {
        // Name and class letter are shown in upper case, so "ann" becomes ANN and "b" becomes B.
        menu.SetProfileInfo("ann", "b", new Texture(), new Sprite());
        // Score 1234 is shown as "1,234", distance 56 as "56 M", orbs 7 as "7"; the string
        // overload fills the StatsText line.
        menu.SetPlayerStats(1234, 56, 7);
        menu.SetPlayerStats("12 RUNS");
        string screen = Run("screen");
        foreach (string shown in new[] { "PlayerProfile/ProfileName: ANN", "ProfileClassLetter: B", "PlayerProfile/StatsText: 12 RUNS",
            "ProfileStats/Score/TextScore: 1,234", "ProfileStats/Distance/TextScore: 56 M", "ProfileStats/Orbs/TextScore: 7" })
            Assert.Contains("/" + shown + "\n", screen);

        Sprite badge = new Sprite();
        menu.SetProfileBadge(badge);
        menu.SetPlayerClass("S");
        // The fifth argument, 5, shows as the multiplier "x 5".
        menu.SetExpandedPlayerStats(1, 2, 3, 4, 5, 6, 7, 8, "1:00");
        // One score update reaches the score text in both the current and the expanded profile.
        Messenger.Broadcast(GameEventTags.ONUPDATESCORE, 999);
        Assert.Contains("/ProfileClassLetter: S\n", Run("screen"));
        Assert.Same(badge, At<Image>(Fade + "Profile/ExpandedProfileView/BadgeExtended").sprite);
        Assert.Equal("x 5", At<Text>(Fade + "Profile/ExpandedProfileView/ExpandedStats/Multiplier/TextScore").text);
        Assert.Equal("999", At<Text>(Fade + "Profile/ExpandedProfileView/ExpandedStats/Score/TextScore").text);
        Assert.Equal("999", At<Text>(Fade + "Profile/CurrentProfileView/ProfileStats/Score/TextScore").text);

        // With a reset pending, a single 0.02-second frame clears the highest score and the flag
        // and shows 0 as the score.
        DataController.Instance.playerData.highestScore = 5;
        BuddyHelper.Instance.scoreNeedsReset = true;
        Run("wait 0.02");
        Assert.Equal((0, false), (DataController.Instance.playerData.highestScore, BuddyHelper.Instance.scoreNeedsReset));
        Assert.Equal("0", At<Text>(Fade + "Profile/CurrentProfileView/ProfileStats/Score/TextScore").text);

        screen = Run("click CurrentProfileView", "wait 1.5", "screen");
        Assert.Contains("ExpandedProfileView/ProfileNameExtended: ANN\n", screen);
        Assert.Contains("ExpandedStats/Score/TextScore: 0\n", screen);
        screen = Run("click ButtonProfileExit", "wait 2", "screen");
        Assert.DoesNotContain("ProfileNameExtended", screen);
        // After the exit animation the Profile panel rests at a rotation of -6.5 degrees about y.
        Assert.Equal(Quaternion.Euler(new Vector3(0f, -6.5f, 0f)), At<Transform>(Fade + "Profile").localRotation);

        // Held from the first scene: after the restart this text stays "0" while the new scene's
        // text takes the broadcast 7, so the old view no longer reacts to score updates.
        Text leftScore = At<Text>(Fade + "Profile/CurrentProfileView/ProfileStats/Score/TextScore");
        Program.Start();
        Messenger.Broadcast(GameEventTags.ONUPDATESCORE, 7);
        Assert.Equal(("0", "7"), (leftScore.text, At<Text>(Fade + "Profile/CurrentProfileView/ProfileStats/Score/TextScore").text));
    }

    /// <summary>
    /// A quest line whose first quest is complete at 5/5 and whose second is in progress at 3/10.
    /// </summary>
    private static List<QuestData> Line(string done, string current)
    {
        return new List<QuestData>
        {
            new QuestData { description = done, progress = 5, goal = 5 },
            new QuestData { description = current, progress = 3, goal = 10 }
        };
    }

    [Fact]
    public void QuestsShowTheCurrentLineClaimedRewardsAndExpand()
    {
        // Line index 0 is shown as mastery, 1 as power and 2 as destruction; with index 1 current,
        // the power line shows its unfinished quest, JUMP HIGH at 3/10.
        QuestManager.Instance.questLines = new[] { Line("FLY", "DODGE"), Line("JUMP", "JUMP HIGH"), Line("HIT", "SMASH") };
        QuestManager.Instance.currentQuestTypeIndex = 1;
        Messenger.Broadcast(GameEventTags.ONCOMPLETEDQUEST);
        Assert.Contains("CurrentQuest/TextLine: POWER\nMainState/" + Fade + "Quests/CurrentQuest/TextDescription: JUMP HIGH\n"
            + "MainState/" + Fade + "Quests/CurrentQuest/TextProgress: 3/10\n", Run("screen"));

        string screen = Run("click CurrentQuest", "wait 1.5", "screen");
        Assert.Contains("QuestMastery/TextDescription: DODGE\n", screen);
        Assert.Contains("QuestDestruction/TextDescription: SMASH\n", screen);
        // With selection 1 the slider sits at y = -23; after SetQuestSelection(2) and three
        // seconds it sits at -353.
        Assert.Equal(-23f, At<Transform>(Menu + "Quests/ExpandedQuestView/SelectedSlider").localPosition.y);

        // Claiming on index 1 hides the power quest's reward button and leaves the mastery one
        // showing; passing true shows the weapon upgrade message instead of an orb count and hides
        // the destruction button.
        menu.ShowQuestClaimedReward(150, 1);
        Assert.Contains("TextRewardNotifier: You got 150 ORBS!\n", Run("screen"));
        Assert.Equal((true, false), (menu.masteryQuestElement.btnReward.gameObject.activeSelf, menu.powerQuestElement.btnReward.gameObject.activeSelf));
        menu.ShowQuestClaimedReward(0, 2, true);
        Assert.Contains("TextRewardNotifier: You're weapon has been upgraded to Laser Gun\n", Run("screen"));
        Assert.False(menu.destructionQuestElement.btnReward.gameObject.activeSelf);
        menu.SetQuestSelection(2);
        Run("wait 3");
        Assert.Equal(-353f, At<Transform>(Menu + "Quests/ExpandedQuestView/SelectedSlider").localPosition.y);
        // Three seconds later the reward notifier has slid out to x = -1000.
        Assert.Equal(new Vector2(-1000f, 0f), At<RectTransform>(Menu + "CollectRewardNotifier/TextRewardNotifier").anchoredPosition);

        screen = Run("click ButtonQuestExit", "wait 2", "screen");
        Assert.DoesNotContain("QuestMastery", screen);
        Assert.Contains("button MainState/" + Fade + "Quests/CurrentQuest\n", screen);
    }

    private static DataMission Mission(string description, int reward)
    {
        return new DataMission { description = description, reward = reward };
    }

    [Fact]
    public void MissionsShowCurrentAndExpandedMissionsAndExpand()
    {
        // The first call fills the current missions and the call with true fills the expanded
        // ones; a reward of 1500 shows as "1,500 ORBS".
        menu.UpdateCurrentMissionUI(new[] { Mission("A", 10), Mission("B", 20), Mission("C", 1500) });
        menu.UpdateCurrentMissionUI(new[] { Mission("D", 1), Mission("E", 2), Mission("F", 3) }, true);
        // Index 1 replaces the second mission, Mission2; index 3 leaves Mission3 as it was.
        menu.SetMission(1, Mission("G", 5));
        menu.SetMission(3, Mission("H", 5));
        string screen = Run("screen");
        Assert.Contains("CurrentMission/Mission1/TextDescription: A\n", screen);
        Assert.Contains("CurrentMission/Mission2/TextDescription: G\n", screen);
        Assert.Contains("CurrentMission/Mission3/TextReward: 1,500 ORBS\n", screen);
        Assert.DoesNotContain("ExpandedCurrentMissions", screen);

        screen = Run("click CurrentMission", "wait 1.5", "screen");
        Assert.Contains("ExpandedCurrentMissions/Mission3/TextDescription: F\n", screen);
        // Expanded, Missions sits under Menu at the zero position; once closed it is back under
        // Fade at (0, -83).
        Assert.Equal(Vector2.zero, At<RectTransform>(Menu + "Missions").anchoredPosition);
        screen = Run("click ButtonMissionExit", "wait 2", "screen");
        Assert.DoesNotContain("ExpandedCurrentMissions", screen);
        Assert.Equal(new Vector2(0f, -83f), At<RectTransform>(Fade + "Missions").anchoredPosition);
    }

    [Fact]
    public void MissionsListReusesItsPoolAndHidesWhatIsLeftOver()
    {
        ScrollRect pending = At<ScrollRect>(Fade + "Missions/ExpandedMissionView/PendingMissionsList");
        ScrollRect completed = At<ScrollRect>(Fade + "Missions/ExpandedMissionView/CompletedMissionsList");
        menu.PopulateMissionsList(new List<DataMission> { Mission("A", 1), Mission("B", 2), Mission("C", 3) }, new List<DataMission> { Mission("D", 4) });
        Assert.Equal((3, 1), (pending.content.childCount, completed.content.childCount));

        // The pool keeps its three pending entries: the first is reused for E and the other two
        // are hidden, and the single completed entry is hidden too.
        menu.PopulateMissionsList(new List<DataMission> { Mission("E", 5) }, new List<DataMission>());
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(i => pending.content.GetChild(i).gameObject.activeSelf));
        Assert.Equal("E", pending.content.GetChild(0).Find("TextDescription").GetComponent<Text>().text);
        Assert.False(completed.content.GetChild(0).gameObject.activeSelf);

        // Four missions grow the pending pool to four entries, all shown, with the newest one
        // holding the last mission.
        menu.PopulateMissionsList(new List<DataMission> { Mission("F", 1), Mission("G", 2), Mission("H", 3), Mission("I", 4) }, new List<DataMission>());
        Assert.Equal(4, pending.content.childCount);
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.True(pending.content.GetChild(i).gameObject.activeSelf));
        Assert.Equal("I", pending.content.GetChild(3).Find("TextDescription").GetComponent<Text>().text);
    }

    [Fact]
    public void WorldExpandsWithConnectionErrorAndShowsIdTimerAndSlider()
    {
        string screen = Run("click CurrentWorld", "wait 1.5", "screen");
        // Without server time the expanded world view shows OFFLINE; after server time is turned
        // on, opening it again shows no error.
        Assert.Contains("ExpandedWorldView/ConnectionError: OFFLINE\n", screen);
        Assert.Contains("button MainState/" + Menu + "World/ExpandedWorldView/ButtonWorldExit\n", screen);
        screen = Run("click ButtonWorldExit", "wait 2", "screen");
        Assert.DoesNotContain("ExpandedWorldView", screen);
        TimeManager.hasServerTime = true;
        Assert.DoesNotContain("ConnectionError", Run("click CurrentWorld", "wait 1.5", "screen"));

        // Changing the seed and calling UpdateWorldUI refreshes the ID in both the expanded and
        // the current world view without a restart.
        PlayerPrefs.SetString("WorldSeed", "255");
        menu.UpdateWorldUI();
        Assert.Contains("ExpandedWorldView/ExpandedWorldIDValue: 00000000000000FF\n", Run("screen"));
        Assert.Equal("00000000000000FF", At<Text>(Menu + "World/CurrentWorld/WorldIDValue").text);

        menu.SetWorldSlider(3, 43200);
        // The expected 2.5 / 7 equals (3 - 1 + 43200 / 86400) / 7, checked to four decimal places.
        Assert.Equal(2.5f / 7f, At<Slider>(Menu + "World/ExpandedWorldView/WeekSlider").value, 4);

        // The timer text is computed from the current time, so the test accepts either the
        // remaining time read just before SetTimer or the one just after it, in case a second
        // ticks over; an hour or more is shown as hours and minutes, less as minutes and seconds.
        System.TimeSpan before = System.TimeSpan.FromSeconds(TimeManager.WorldExpirySeconds - TimeManager.CurrentSeconds);
        menu.SetTimer(90);
        System.TimeSpan after = System.TimeSpan.FromSeconds(TimeManager.WorldExpirySeconds - TimeManager.CurrentSeconds);
        Assert.Contains(At<Text>(Menu + "World/CurrentWorld/NewWorldTimer").text, new[] { before, after }.Select(t => t.TotalHours >= 1 ? t.Hours + "H " + t.Minutes + "MIN" : t.Minutes + "MIN " + t.Seconds + "SEC"));
        // 90 seconds are shown on the rewards timer as "00:01:30".
        Assert.Equal("00:01:30", At<Text>("OverlayCanvas/Rewards/TextTimer").text);
    }

    [Fact]
    public void WorldIndicatorColoursDaysUpToOneOrJustThatDayWithItsLabel()
    {
        Transform lines = At<Transform>(Fade + "World/ExpandedWorldView/LineParent");
        // With true, days 1 to 4 (children 0 to 3) take the marked colour and the rest the
        // unmarked one; the orbs box is marked and the free box is not.
        menu.SetWorldIndicator(4, true);
        for (int i = 0; i < 7; i++)
        {
            Color expected = i < 4 ? selectDay : notSelectDay;
            Assert.Equal(expected, lines.GetChild(i).GetComponent<Image>().color);
            // Only the first six day markers have their label checked.
            if (i < 6)
                Assert.Equal(expected, lines.GetChild(i).Find("Text").GetComponent<Text>().color);
        }
        Assert.Equal((selectDay, notSelectDay), (At<Image>(Fade + "World/ExpandedWorldView/ImageOrbsBox").color, At<Image>(Fade + "World/ExpandedWorldView/ImageFreeBox").color));

        // Without the flag, day 6 marks child 5 and its label and leaves the orbs box unmarked;
        // day 7 marks child 6 and the free box.
        menu.SetWorldIndicator(6);
        Assert.Equal(selectDay, lines.GetChild(5).GetComponent<Image>().color);
        Assert.Equal(selectDay, lines.GetChild(5).Find("Text").GetComponent<Text>().color);
        Assert.Equal(notSelectDay, At<Image>(Fade + "World/ExpandedWorldView/ImageOrbsBox").color);
        menu.SetWorldIndicator(7);
        Assert.Equal((selectDay, selectDay), (lines.GetChild(6).GetComponent<Image>().color, At<Image>(Fade + "World/ExpandedWorldView/ImageFreeBox").color));
    }

    [Fact]
    public void RewardsOpenMarkTheDayCallTheClaimAndShowTheClaimedReward()
    {
        string screen = Run("click ButtonRewards", "wait 1", "screen");
        Assert.Contains("button MainState/OverlayCanvas/Rewards/ButtonClaim\n", screen);
        // While the rewards overlay is open, nothing under FadeGroup is on the screen.
        Assert.DoesNotContain("FadeGroup", screen);

        // The index is zero-based: 2 marks the third day only.
        menu.UpdateDailyReward(2);
        Transform days = At<Transform>("OverlayCanvas/Rewards/Days");
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Enumerable.Range(0, 7).Select(i => days.GetChild(i).GetComponent<Image>().color == selectDay));

        int claimed = 0;
        menu.SetClaimRewardCallback(() => claimed++);
        Run("click ButtonClaim");
        // After the reset, the second click no longer reaches the callback, so it counts a single
        // claim.
        menu.ResetRewardCallback();
        Run("click ButtonClaim");
        Assert.Equal(1, claimed);

        // Index 2 is announced as DAY 3; after three seconds in all, the notifier rests at (0,
        // 100).
        menu.ShowClaimedDailyReward(2);
        Assert.Contains("DailyRewardNotifier/TextDailyReward: DAY 3: 200 ORBS\n", Run("wait 1", "screen"));
        Run("wait 2");
        Assert.Equal(new Vector2(0f, 100f), At<RectTransform>("OverlayCanvas/DailyRewardNotifier/TextDailyReward").anchoredPosition);
        Assert.Contains("Play/SubText: SECTOR 1\n", Run("click ButtonRewardsExit", "wait 1", "screen"));
    }

    [Fact]
    public void SettingsOpenByButtonsAndKeysShowAndWriteTheSettings()
    {
        FB.IsLoggedIn = true;
        // Opened with these arguments, time keeps its scale of 1 and the menu canvas stays
        // enabled; when logged in to Facebook, FBConnect is hidden and FBDisconnect is offered as
        // a button.
        menu.SetSettingsState(true, false, true);
        Run("wait 1");
        Assert.Equal(new Color(0f, 0f, 0f, 0.8f), At<Image>("OverlayCanvas/Settings/Overlay").color);
        Assert.Equal((1f, true, false), (Time.timeScale, GameObject.Find("MainMenuCanvas").GetComponent<Canvas>().enabled, At<Button>("OverlayCanvas/Settings/SettingsView/FBConnect").gameObject.activeSelf));
        Assert.Contains("button MainState/OverlayCanvas/Settings/SettingsView/FBDisconnect\n", Run("screen"));
        menu.SetSettingsState(false, false, true);
        FB.IsLoggedIn = false;

        // Values written through SettingsController beforehand appear in the settings view, while
        // opening it through the button sets the time scale to 0 until ButtonSettingsExit puts it
        // back to 1.
        SettingsController.UpdateBGMVolume(0.5f);
        SettingsController.UpdateControlMethod(true);
        string screen = Run("wait 1", "click ButtonSettings", "wait 1", "screen");
        Assert.Equal((0f, 0.5f), (Time.timeScale, At<Slider>("OverlayCanvas/Settings/SettingsView/Volume/BGM/Slider").value));
        Assert.Contains("button MainState/OverlayCanvas/Settings/SettingsView/FBConnect\n", screen);
        Assert.DoesNotContain("FadeGroup", screen);

        bool saver = SettingsController.EnableBatterySaver, blur = SettingsController.EnableBlur;
        // Each slide and toggle on the screen is written through to SettingsController; the two
        // flags are compared with their earlier values, so the test holds whatever they were
        // before.
        Run("slide BGM/Slider 0.25", "slide SFX/Slider 0.75", "toggle TiltToggle", "toggle BatterySaverToggle", "toggle EnableBlur");
        Assert.Equal((0.25f, 0.75f, SettingsController.ControlMethod.Tilt), (SettingsController.BGMVolume, SettingsController.SFXVolume, SettingsController.CurrentControlMethod));
        Assert.Equal((!saver, !blur), (SettingsController.EnableBatterySaver, SettingsController.EnableBlur));

        Assert.Contains("Play/SubText: SECTOR 1\n", Run("click ButtonSettingsExit", "wait 1", "screen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(At<Toggle>("OverlayCanvas/Settings/SettingsView/Controls/ControlMethod/TiltToggle").isOn);
        // Key S opens the settings and key W closes them again.
        Assert.Contains("ButtonSettingsExit", Run("key S", "wait 1", "screen"));
        Assert.DoesNotContain("ButtonSettingsExit", Run("key W", "wait 1", "screen"));
    }

    [Fact]
    public void ShipSelectionShowsThePlayersShipAnotherShipAndMissingFunds()
    {
        // Ship index 1 shows RAIDER at "5,000 ORBS" and activates only the second of the three
        // ship models.
        DataController.Instance.playerData.shipIndex = 1;
        string screen = Run("click ButtonShip", "wait 1", "screen");
        Assert.Contains("ShipSelection/ShipName: RAIDER\n", screen);
        Assert.Contains("ShipSelection/ShipPrice: 5,000 ORBS\n", screen);
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => At<Transform>("Ships").GetChild(i).gameObject.activeSelf));

        // Showing another ship's data replaces the name, and the funds warning reads NOT ENOUGH
        // ORBS.
        menu.SelectShipDisplay(ShipDataController.Instance.GetShipData(2));
        menu.ShowInfsufficientFunds();
        screen = Run("screen");
        Assert.Contains("ShipSelection/ShipName: TITAN\n", screen);
        Assert.Contains("ShipSelection/TextFunds: NOT ENOUGH ORBS\n", screen);
        Assert.Contains("Play/SubText: SECTOR 1\n", Run("click ButtonSelectionExit", "wait 1", "screen"));
    }

    [Fact]
    public void DonateOpensFromSettingsAsksTheStoreWithServerTimeAndCloses()
    {
        TimeManager.hasServerTime = true;
        UnityStoreKit.Instance.requested.Clear();
        string screen = Run("click ButtonSettings", "wait 1", "click BtnDonate", "wait 1", "screen");
        Assert.Contains("button MainState/OverlayCanvas/Donate/Donate1\n", screen);
        Assert.DoesNotContain("TextDonateReward", screen);
        Assert.DoesNotContain("ButtonSettingsExit", screen);

        Run("click Donate1", "click Donate2", "click Donate3");
        // With server time, each donate button asks the store for its own product, in click order.
        Assert.Equal(new[] { "sss_iap1", "sss_iap2", "sss_iap3" }, UnityStoreKit.Instance.requested);
        menu.SetDonateConnectionStatus(true);
        Assert.Contains("Donate/TextDonateReward: THANK YOU FOR DONATING\n", Run("screen"));
        Assert.Contains("Play/SubText: SECTOR 1\n", Run("click ButtonDonateExit", "wait 1", "screen"));
    }

    [Fact]
    public void DonateWithoutServerTimeAsksToConnectAndNeverReachesTheStore()
    {
        UnityStoreKit.Instance.requested.Clear();
        string screen = Run("click ButtonSettings", "wait 1", "click BtnDonate", "wait 1", "click Donate1", "screen");
        Assert.Contains("Donate/TextDonateReward: CONNECT TO INTERNET TO DONATE\n", screen);
        // Without server time, a good connection status and a direct Donate call still leave the
        // connect message, and the store is never asked.
        menu.SetDonateConnectionStatus(true);
        menu.Donate("sss_iap2");
        Assert.Contains("Donate/TextDonateReward: CONNECT TO INTERNET TO DONATE\n", Run("screen"));
        Assert.Empty(UnityStoreKit.Instance.requested);
    }

    [Fact]
    public void CheckpointEventSetsTheSectorCaption()
    {
        Messenger.Broadcast(GameEventTags.ONCHECKPOINTCHANGED, 3);
        Assert.Contains("Play/SubText: SECTOR 3\n", Run("screen"));

        Text leftSector = At<Text>(Fade + "Play/SubText");
        // After a restart, the text held from the first scene stays at SECTOR 3 and ignores the
        // new checkpoint.
        Program.Start();
        Messenger.Broadcast(GameEventTags.ONCHECKPOINTCHANGED, 4);
        Assert.Equal("SECTOR 3", leftSector.text);
    }

    [Fact]
    public void CanvasCameraTurnsTowardThePointerOnlyOnAWorldSpaceCanvas()
    {
        Transform camera = GameObject.Find("MainMenuCanvasCamera").transform;
        Quaternion target = Quaternion.Euler(new Vector3(0f, 15f, 0f));
        // A pointer at x = 10 turns the camera toward 15 degrees about y: one call moves it only
        // part of the way, and 300 calls bring it to the target within four decimal places.
        menu.MoveCameraCanvas(new Vector3(10f, 0f, 0f));
        Assert.InRange(camera.rotation.y, 0.001f, target.y - 0.001f);
        for (int i = 0; i < 300; i++)
            menu.MoveCameraCanvas(new Vector3(10f, 0f, 0f));
        Assert.Equal(target.y, camera.rotation.y, 4);

        Quaternion turned = camera.rotation;
        // Once the canvas is a screen-space overlay, the pointer no longer turns the camera.
        GameObject.Find("MainMenuCanvas").GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        menu.MoveCameraCanvas(new Vector3(-10f, 0f, 0f));
        Assert.Equal(turned, camera.rotation);
    }
}
