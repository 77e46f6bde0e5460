/*
 * Runs the main menu screen. Awake looks up every widget by string key through Collection lookups
 * over the main canvas and the overlay canvas, and later calls play DOTween fade, scale and size
 * tweens to show the menu, expand its in-place panels (world, profile, quests, missions) and open
 * overlay dialogs (settings, rewards, ship selection, donate). Most of these transitions share one
 * isAnimating flag: each sets it when it starts and clears it in the completion callback of its
 * last tween, so any request made while a transition runs is dropped. Overlay dialogs go through
 * SetOverlayCanvasState, which swaps the active raycaster, tweens Time.timeScale and blurs the
 * main canvas away. Game events reach the view through Messenger listeners, and other controllers
 * push data in through the public setters.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
using Facebook.Unity;
using Bingo;
using Bingo.Utility;
using UnityStandardAssets.ImageEffects;

public class MainMenuUIView : EMonoBehaviour
{
    /// <summary>
    /// Chooses which of two parallel sets of panel, scroll list, loader and element array the
    /// leaderboard methods use. Only Global has an error panel, so error handling does nothing for
    /// Friends.
    /// </summary>
    public enum LeaderboardType
    { Friends, Global }

    /// <summary>
    /// Taken from the same scene object as mainMenuCanvasCamera. SetOverlayCanvasState tweens it in
    /// and out, and Start switches it off.
    /// </summary>
    private BlurCustom blur;
    private Canvas mainMenuCanvas;
    private GameObject mainMenuCamera;
    private Camera mainMenuCanvasCamera;
    private CanvasGroup canvasGroup;
    private GraphicRaycaster mainRaycaster;
    /// <summary>
    /// Built over this object's hierarchy and read by string key in Awake. One key can appear in
    /// several collections, such as "Quests" in both canvasGroups and rectTransforms, to reach
    /// different components of the same panel.
    /// </summary>
    private Collection<CanvasGroup> canvasGroups;
    private Collection<RectTransform> rectTransforms;
    private Collection<ScrollRect> scrollRects;
    private Collection<Button> buttons;

    /// <summary>
    /// Although public, Awake overwrites it with the scene object named OverlayCanvas, so a value
    /// set in the inspector is replaced.
    /// </summary>
    public GameObject overlayCanvas;
    private GraphicRaycaster overlayRaycaster;
    /// <summary>
    /// Built like the main-canvas collections but over overlayCanvas. The settings, rewards, ship
    /// selection, donate and daily reward widgets are all read from these.
    /// </summary>
    private Collection<CanvasGroup> overlayCanvasGroups;
    private Collection<RectTransform> overlayRectTransforms;
    private Collection<ScrollRect> overlayScrollRects;
    private Collection<Button> overlayButtons;

    private RectTransform fadeRectTransform;
    /// <summary>
    /// Holds the menu panels that fade behind an expanded view. Each expand method fades it to 0
    /// and shrinks it to 0.9 after moving the expanding panel out of it. Otherwise the panel would
    /// fade along with it.
    /// </summary>
    private CanvasGroup fadeGroup;

    //Profile Panel
    private RectTransform profilePanel;
    private RawImage profilePic;
    private Text profileNameText;
    private Text rankText;
    private Text statsText;
    private Text classLetter;
    private Image rankBadge;

    //Quests Panel
    private CanvasGroup questsGroup;
    private RectTransform questsRectTransform;
    private CanvasGroup questsNormalGroup;
    private CanvasGroup questsExpandedGroup;
    private Button questsButton;
    private Button questsCloseButton;
    /// <summary>
    /// Captured in Awake before any expansion, so collapsing the quests panel can tween back to its
    /// authored size.
    /// </summary>
    private Vector2 questsNormalSizeDelta;
    public QuestInfoElement currentQuestElement;
    public QuestInfoElement masteryQuestElement, powerQuestElement, destructionQuestElement;
    /// <summary>
    /// SetQuestSelection moves this to one of the Y values in pos.
    /// </summary>
    private RectTransform questSelectionSlider;
    //Leaderboards
    private CanvasGroup leaderboardFriendsPanel;
    private CanvasGroup leaderboardGlobalPanel;
    private ScrollRect leaderboardFriendsList;
    private ScrollRect leaderboardGlobalList;
    private LeaderboardElement[] leaderboardFriendsElements;
    /// <summary>
    /// Sized in Awake from the two count fields, filled with inactive rows by
    /// PopulateLeaderboardList in Start, and indexed by zero-based rank in SetLeaderboardElement.
    /// </summary>
    private LeaderboardElement[] leaderboardGlobalElements;
    private CanvasGroup facebookPrompt;
    private CanvasGroup leaderboardFriendsLoader;
    private CanvasGroup leaderboardGlobalLoader;
    private CanvasGroup leaderboardGlobalError;
    public Button leaderboardGlobalErrorButton;


    //Missions Panel
    private CanvasGroup missionsGroup;
    private RectTransform missionsRectTransform;
    private CanvasGroup missionsNormalGroup;
    private CanvasGroup missionsExpandedGroup;
    private Button missionsButton;
    private Button missionsCloseButton;
    private Vector2 missionsNormalSizeDelta;
    private MissionElement[] missions;
    /// <summary>
    /// The compact view's mission elements and the expanded view's current-mission elements.
    /// SetMission addresses both by the same index.
    /// </summary>
    private MissionElement[] expandedCurrentMissions;
    private ScrollRect pendingMissionsList;
    private ScrollRect completedMissionsList;

    //World Info
    private Text worldIDText;
    private Text worldTimerText;
    private Text expandedWorldIDText;
    private Text expandedWorldTimerText;

    private CanvasGroup worldGroup;
    private RectTransform worldRectTransform;
    private CanvasGroup worldNormalGroup;
    private CanvasGroup worldExpandedGroup;
    private Button worldButton;
    private Button worldCloseButton;
    private Vector2 worldNormalSizeDelta;

    //World Schedule
    private Slider worldSlider;
    private RectTransform worldParentLine;
    /// <summary>
    /// One entry per child of LineParent. worldText has one fewer, because the last child has no
    /// Text child to read.
    /// </summary>
    private Image[] worldLine;
    private Text[] worldText;
    private Image worldImageOrbs;
    private Image worldImageFree;
    private Text worldTextOrbs;
    private Text worldTextFree;
    /// <summary>
    /// SetWorldExpandState shows this only when TimeManager reports no server time.
    /// </summary>
    private RectTransform worldConnectionError;

    //Settings Panel
    private CanvasGroup settingsGroup;
    private RectTransform settingsPanel;
    private Button settingsButton;
    private Slider settingsBgmSlider;
    private Slider settingsSfxSlider;
    private ToggleGroup settingsControlToggleGroup;
    private Toggle settingsTapControlToggle;
    private Toggle settingsTiltControlToggle;
    private Toggle settingsEnableBatterySaver;
    private Toggle settingsEnableBlurToggle;
    private RectTransform settingsEnableBatterySaverPanel;
    private Image settingsOverlay;
    public Button settingsFBDisconnectButton;
    public Button settingsFBConnectButton;
    public Button settingsCloseButton;

    //Rewards Panel
    private CanvasGroup rewardsGroup;
    private RectTransform rewardsPanel;
    private Button rewardsCloseButton;
    private Button rewardsButton;
    private Text textRewardNotifier;
    private RectTransform rectRewardNotifier;

    private Text textDailyRewardNotifier;
    private RectTransform rectDailyRewardNotifier;
    /// <summary>
    /// Kept so ShowClaimedDailyReward can kill a notification that is still playing before it
    /// starts a new one.
    /// </summary>
    private Sequence dailyRewardNotifierSequence;
    public RewardElement rewardElement;


    //Purchase Panel

    private CanvasGroup shipSelectionGroup;
    private RectTransform shipSelectionPanel;
    private Button shipSelectionCloseButton;
    private Button shipSelectionButton;
    public ShipSelectionElement shipSelectionElement;

    //Donate Panel

    private CanvasGroup donateGroup;
    private RectTransform donatePanel;
    private Button donateCloseButton;
    private Button donateButton;
    private Button donateButton01;
    private Button donateButton02;
    private Button donateButton03;
    private Text donateTextReward;

    /// <summary>
    /// Setting the type while a transition runs is ignored, so the value and the visible panel
    /// cannot disagree. A switch is itself a transition until its fade completes.
    /// </summary>
    public LeaderboardType leaderboardType
    {
        get
        {
            return _leaderboardType;
        }
        set
        {
            // Checks the shared flag, so clicking a leaderboard tab during any menu transition,
            // not only a leaderboard fade, changes nothing.
            if (isAnimating)
                return;
            _leaderboardType = value;
            // Runs before the flag is raised, because UpdateLeaderboardUI itself returns early
            // while isAnimating is true. Setting the current type again still replays the fades.
            UpdateLeaderboardUI();
            // Raised after the fades have been started. The fade's OnComplete in
            // UpdateLeaderboardUI clears it again after leaderboardChangeDuration, which is 0.6 s
            // by default.
            isAnimating = true;
        }
    }
    public Button facebookButton
    {
        // Assigned once in Awake from the "FBConnect" button. Other code can read it but cannot
        // replace it.
        get; private set;
    }

    //Profile Extended Panel
    private CanvasGroup profileGroup;
    private RectTransform profileRectTransform;
    private CanvasGroup profileNormalGroup;
    private CanvasGroup profileExtendedGroup;
    private Button profileCloseButton;
    private Button profileButton;
    private Vector2 profileNormalSizeDelta;
    private RectTransform profileStat;
    private RectTransform profileExtendedStat;

    private RawImage profileExtendedPic;
    private Text profileExtendedNameText;
    private Image rankExtendedBadge;
    private Button playButton;
    private Text playSubText;
    private MainStateView mainStateView;
    [SerializeField]
    private float showDuration = 0.8f;
    [SerializeField]
    private float leaderboardChangeDuration = 0.6f;

    [SerializeField]
    private bool isAnimating;

    private LeaderboardType _leaderboardType;

    /// <summary>
    /// Must be set before Awake. Awake sizes the element arrays from these counts, and
    /// PopulateLeaderboardList loops to the same counts in Start.
    /// </summary>
    public int leaderboardFriendsCount = 50;
    public int leaderboardGlobalCount = 50;

    /// <summary>
    /// Pools of expanded-view mission rows. PopulateMissionsList adds rows when more are needed and
    /// deactivates surplus ones, and never destroys any.
    /// </summary>
    List<MissionElement> expandedPendingMissions = new List<MissionElement>();
    List<MissionElement> expandedCompletedMissions = new List<MissionElement>();

    /// <summary>
    /// Local Y targets for questSelectionSlider, indexed by quest type index. Any index outside 0–2
    /// throws in SetQuestSelection.
    /// </summary>
    int[] pos = new int[3] { 302, -23, -353 };
    /// <summary>
    /// Highlight colour for elapsed days and the current bonus box. notSelectDay is the dimmed
    /// colour used for everything else.
    /// </summary>
    Color selectDay = new Color(0.68f, 0.9f, 0.35f, 1f);
    Color notSelectDay = new Color(0.23f, 0.24f, 0.25f, 1f);

    private void Awake()
    {
        // Added in Awake and removed only in OnDestroy, so quest and sector updates still arrive
        // while the menu is disabled. The score listener differs: it lives only between OnEnable
        // and OnDisable.
        Messenger.AddListener<GameEventTags>(GameEventTags.ONCOMPLETEDQUEST, OnQuestCompleted);
        Messenger.AddListener<GameEventTags>(GameEventTags.ONCHECKPOINTCHANGED, SetSectorText);

        // Found on a parent object. The expand methods ask it to change camera view, and ship
        // selection asks it to update the ship.
        mainStateView = GetComponentInParent<MainStateView>();
        //Initialization and Retrieval

        canvasGroup = GetComponent<CanvasGroup>();
        // The menu starts invisible and appears only when SetUIState(true) fades it in.
        canvasGroup.alpha = 0f;

        //CanvasGroups
        canvasGroups = new Collection<CanvasGroup>(gameObject);

        //RectTransforms
        rectTransforms = new Collection<RectTransform>(gameObject);

        //ScrollRects
        scrollRects = new Collection<ScrollRect>(gameObject);

        //Buttons
        buttons = new Collection<Button>(gameObject);

        // The blur component and mainMenuCanvasCamera both come from the object named
        // MainMenuCanvasCamera.
        blur = GameObject.Find("MainMenuCanvasCamera").GetComponent<BlurCustom>();
        mainMenuCanvas = GameObject.Find("MainMenuCanvas").GetComponent<Canvas>();
        mainMenuCanvasCamera = GameObject.Find("MainMenuCanvasCamera").GetComponent<Camera>();
        overlayCanvas = GameObject.Find("OverlayCanvas");
        mainMenuCamera = GameObject.Find("MainMenu3DCamera");

        //Overlay UI-------
        //CanvasGroups
        overlayCanvasGroups = new Collection<CanvasGroup>(overlayCanvas);

        //RectTransforms
        overlayRectTransforms = new Collection<RectTransform>(overlayCanvas);

        //ScrollRects
        overlayScrollRects = new Collection<ScrollRect>(overlayCanvas);

        //Buttons
        overlayButtons = new Collection<Button>(overlayCanvas);

        // SetOverlayCanvasState always keeps these two raycasters in opposite states, so only one
        // canvas takes input at a time.
        mainRaycaster = mainMenuCanvas.GetComponent<GraphicRaycaster>();
        overlayRaycaster = overlayCanvas.GetComponent<GraphicRaycaster>();

        //Leaderboard--------------------
        leaderboardFriendsPanel = canvasGroups["Friends"];
        leaderboardGlobalPanel = canvasGroups["Global"];

        leaderboardFriendsList = scrollRects["LBFriendsList"];
        leaderboardGlobalList = scrollRects["LBGlobalList"];
        leaderboardFriendsElements = new LeaderboardElement[leaderboardFriendsCount];
        leaderboardGlobalElements = new LeaderboardElement[leaderboardGlobalCount];

        facebookPrompt = canvasGroups["Facebook"];
        leaderboardFriendsLoader = canvasGroups["FriendsLoader"];
        leaderboardGlobalLoader = canvasGroups["GlobalLoader"];
        // Both loaders and the global error start fully transparent. SetLoaderState and
        // ShowLeaderboardError fade them in when needed.
        leaderboardFriendsLoader.alpha = 0f;
        leaderboardGlobalLoader.alpha = 0f;
        leaderboardGlobalError = canvasGroups["GlobalError"];
        leaderboardGlobalError.alpha = 0f;
        leaderboardGlobalErrorButton = buttons["GlobalError"];

        facebookButton = buttons["FBConnect"];
        //-------------------------------

        //Profile--------------------
        profilePanel = rectTransforms["PlayerProfile"];
        // These child paths are relative to the PlayerProfile panel, unlike the key lookups around
        // them, so moving a child in the hierarchy breaks the lookup.
        profilePic = profilePanel.FindChild("ProfilePic").GetComponent<RawImage>();
        profileNameText = profilePanel.FindChild("ProfileName").GetComponent<Text>();
        statsText = profilePanel.FindChild("StatsText").GetComponent<Text>();
        rankText = profilePanel.FindChild("PilotClass/ProfileClassLetter").GetComponent<Text>();
        rankBadge = rectTransforms["Badge"].GetComponent<Image>();
        classLetter = rectTransforms["ProfileClassLetter"].GetComponent<Text>();
        //-------------

        //Fade----------------
        fadeGroup = canvasGroups["FadeGroup"];
        fadeRectTransform = rectTransforms["FadeGroup"];
        //----------------

        //Quests--------------
        questsGroup = canvasGroups["Quests"];
        questsRectTransform = rectTransforms["Quests"];
        questsNormalGroup = canvasGroups["CurrentQuest"];
        questsExpandedGroup = canvasGroups["ExpandedQuestView"];

        questsButton = buttons["CurrentQuest"];
        questsCloseButton = buttons["ButtonQuestExit"];
        // The collapsed size is recorded here, before any tween changes it.
        questsNormalSizeDelta = questsRectTransform.sizeDelta;
        questSelectionSlider = rectTransforms["SelectedSlider"];

        //---------------------

        //Missions----------------
        missionsGroup = canvasGroups["Missions"];
        missionsRectTransform = rectTransforms["Missions"];
        missionsNormalGroup = canvasGroups["CurrentMission"];
        missionsExpandedGroup = canvasGroups["ExpandedMissionView"];

        missionsButton = buttons["CurrentMission"];
        missionsCloseButton = buttons["ButtonMissionExit"];
        missionsNormalSizeDelta = missionsRectTransform.sizeDelta;
        // The order of GetComponentsInChildren sets mission index order, so mission i in data maps
        // to the i-th MissionElement in hierarchy order.
        missions = rectTransforms["CurrentMission"].GetComponentsInChildren<MissionElement>();
        expandedCurrentMissions = rectTransforms["ExpandedCurrentMissions"].GetComponentsInChildren<MissionElement>();

        pendingMissionsList = scrollRects["PendingMissionsList"];
        completedMissionsList = scrollRects["CompletedMissionsList"];
        //---------------------

        currentQuestElement = rectTransforms["CurrentQuest"].GetComponent<QuestInfoElement>();
        masteryQuestElement = rectTransforms["QuestMastery"].GetComponent<QuestInfoElement>();
        powerQuestElement = rectTransforms["QuestPower"].GetComponent<QuestInfoElement>();
        destructionQuestElement = rectTransforms["QuestDestruction"].GetComponent<QuestInfoElement>();

        //reward notifier
        textRewardNotifier = rectTransforms["TextRewardNotifier"].GetComponent<Text>();
        rectRewardNotifier = rectTransforms["CollectRewardNotifier"];


        //Settings
        settingsButton = buttons["ButtonSettings"];
        settingsPanel = overlayRectTransforms["Settings"];
        settingsGroup = overlayCanvasGroups["Settings"];
        settingsCloseButton = overlayButtons["ButtonSettingsExit"];

        // Settings controls are reached by hierarchy path under the Settings overlay panel instead
        // of by key.
        settingsBgmSlider = settingsPanel.Find("SettingsView/Volume/BGM/Slider").GetComponent<Slider>();
        settingsSfxSlider = settingsPanel.Find("SettingsView/Volume/SFX/Slider").GetComponent<Slider>();
        settingsControlToggleGroup = settingsPanel.Find("SettingsView/Controls/ControlMethod").GetComponent<ToggleGroup>();
        settingsTapControlToggle = settingsControlToggleGroup.transform.Find("TapToggle").GetComponent<Toggle>();
        settingsTiltControlToggle = settingsControlToggleGroup.transform.Find("TiltToggle").GetComponent<Toggle>();
        settingsEnableBatterySaverPanel = settingsPanel.Find("SettingsView/Features/EnableBatterySaver").GetComponent<RectTransform>();
        settingsEnableBatterySaver = settingsEnableBatterySaverPanel.Find("BatterySaverToggle").GetComponent<Toggle>();

        settingsEnableBlurToggle = settingsPanel.Find("SettingsView/Features/EnableBlur").GetComponent<Toggle>();

        settingsFBConnectButton = settingsPanel.Find("SettingsView/FBConnect").GetComponent<Button>();
        settingsFBDisconnectButton = settingsPanel.Find("SettingsView/FBDisconnect").GetComponent<Button>();

        settingsOverlay = settingsPanel.Find("Overlay").GetComponent<Image>();

        //Rewards
        rewardsButton = buttons["ButtonRewards"];
        rewardsPanel = overlayRectTransforms["Rewards"];
        rewardsGroup = overlayCanvasGroups["Rewards"];
        rewardsCloseButton = overlayButtons["ButtonRewardsExit"];
        rewardElement = rewardsPanel.GetComponent<RewardElement>();

        //Daily Reward Notification
        rectDailyRewardNotifier = overlayRectTransforms["DailyRewardNotifier"];
        textDailyRewardNotifier = overlayRectTransforms["TextDailyReward"].GetComponent<Text>();

        //World Info
        worldIDText = rectTransforms["WorldIDValue"].GetComponent<Text>();
        worldTimerText = rectTransforms["NewWorldTimer"].GetComponent<Text>();
        expandedWorldIDText = rectTransforms["ExpandedWorldIDValue"].GetComponent<Text>();
        expandedWorldTimerText = rectTransforms["ExpandedNewWorldTimer"].GetComponent<Text>();


        //Purchase
        shipSelectionButton = buttons["ButtonShip"];
        shipSelectionGroup = overlayCanvasGroups["ShipSelection"];
        shipSelectionPanel = overlayRectTransforms["ShipSelection"];
        shipSelectionCloseButton = overlayButtons["ButtonSelectionExit"];
        shipSelectionElement = overlayRectTransforms["ShipSelection"].GetComponent<ShipSelectionElement>();

        //Profile Extended
        profileGroup = canvasGroups["Profile"];
        profileRectTransform = rectTransforms["Profile"];
        profileNormalGroup = canvasGroups["CurrentProfileView"];
        profileExtendedGroup = canvasGroups["ExpandedProfileView"];
        profileNormalSizeDelta = profileRectTransform.sizeDelta;
        profileStat = rectTransforms["ProfileStats"];
        profileExtendedStat = rectTransforms["ExpandedStats"];

        profileCloseButton = buttons["ButtonProfileExit"];
        profileButton = buttons["CurrentProfileView"];

        //Extended Profile
        profileExtendedPic = rectTransforms["ProfilePicExtended"].GetComponent<RawImage>();
        profileExtendedNameText = rectTransforms["ProfileNameExtended"].GetComponent<Text>();
        rankExtendedBadge = rectTransforms["BadgeExtended"].GetComponent<Image>();

        //World Extended
        worldGroup = canvasGroups["World"];
        worldRectTransform = rectTransforms["World"];
        worldNormalGroup = canvasGroups["CurrentWorld"];
        worldExpandedGroup = canvasGroups["ExpandedWorldView"];
        worldButton = buttons["CurrentWorld"];
        worldCloseButton = buttons["ButtonWorldExit"];
        worldNormalSizeDelta = worldRectTransform.sizeDelta;
        worldSlider = rectTransforms["WeekSlider"].GetComponent<Slider>();
        worldParentLine = rectTransforms["LineParent"];

        // Example: with 7 children, worldLine gets 7 entries and worldText gets 6, and the loop
        // skips the Text lookup for the seventh child.
        worldLine = new Image[worldParentLine.childCount];
        worldText = new Text[worldParentLine.childCount - 1];
        for (int i = 0; i < worldParentLine.childCount; i++)
        {
            Transform childLine = worldParentLine.GetChild(i);
            worldLine[i] = childLine.GetComponent<Image>();

            if (i < worldParentLine.childCount - 1)
            {
                worldText[i] = childLine.FindChild("Text").GetComponent<Text>();
            }
        }

        worldImageOrbs = rectTransforms["ImageOrbsBox"].GetComponent<Image>();
        worldImageFree = rectTransforms["ImageFreeBox"].GetComponent<Image>();
        worldTextOrbs = rectTransforms["TextOrbBonus"].GetComponent<Text>();
        worldTextFree = rectTransforms["TextFreeBonus"].GetComponent<Text>();
        worldConnectionError = rectTransforms["ConnectionError"];

        //Donate Panel 
        donateGroup = overlayCanvasGroups["Donate"];
        donatePanel = overlayRectTransforms["Donate"];
        donateCloseButton = overlayButtons["ButtonDonateExit"];
        donateButton = overlayButtons["BtnDonate"];
        donateButton01 = overlayButtons["Donate1"];
        donateButton02 = overlayButtons["Donate2"];
        donateButton03 = overlayButtons["Donate3"];

        donateTextReward = overlayRectTransforms["TextDonateReward"].GetComponent<Text>();

        playButton = buttons["Play"];
        // The sub-label is the Play button's second child. It reads "SECTOR 1" until a checkpoint
        // event calls SetSectorText.
        playSubText = playButton.transform.GetChild(1).GetComponent<Text>();
        playSubText.text = "SECTOR 1";

        // Runs while isAnimating is still false, so the panels fade to the default Friends type.
        // This call does not raise the flag, but its completion clears it.
        UpdateLeaderboardUI();
        UpdateWorldUI();

        //Sliders + Toggles

        settingsBgmSlider.onValueChanged.AddListener((float val) =>
        {
            SettingsController.UpdateBGMVolume(val);
        }
        );
        settingsSfxSlider.onValueChanged.AddListener((float val) =>
        {
            SettingsController.UpdateSFXVolume(val);
        }
        );
        // Only the tap toggle is listened to. In its toggle group, choosing tilt switches tap off,
        // which reports false.
        settingsTapControlToggle.onValueChanged.AddListener((bool val) =>
        {
            SettingsController.UpdateControlMethod(val);
        }
        );
        settingsEnableBatterySaver.onValueChanged.AddListener((bool val) =>
        {
            SettingsController.UpdateBatterySaverMode(val);
        }
        );
        settingsEnableBlurToggle.onValueChanged.AddListener((bool val) =>
        {
            SettingsController.UpdateEnableBlur(val);
        }
        );
    }

    /// <summary>
    /// Button listeners are added here and all removed in OnDisable, so enabling and disabling the
    /// menu repeatedly never stacks duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        questsButton.onClick.AddListener(() =>
        {
            SetQuestsExpandState(true);
        });

        questsCloseButton.onClick.AddListener(() =>
        {
            SetQuestsExpandState(false);
        });

        missionsButton.onClick.AddListener(() =>
        {
            SetMissionsExpandState(true);
        });

        missionsCloseButton.onClick.AddListener(() =>
        {
            SetMissionsExpandState(false);
        });

        settingsButton.onClick.AddListener(() =>
        {
            SetSettingsState(true);
        });

        settingsCloseButton.onClick.AddListener(() =>
        {
            SetSettingsState(false);
        });

        rewardsButton.onClick.AddListener(() =>
        {
            SetRewardsState(true);
        });

        rewardsCloseButton.onClick.AddListener(() =>
        {
            SetRewardsState(false);
        });

        shipSelectionButton.onClick.AddListener(() =>
       {
           SetShipSelectionState(true);
       });

        shipSelectionCloseButton.onClick.AddListener(() =>
        {
            SetShipSelectionState(false);
        });

        profileButton.onClick.AddListener(() =>
        {
            SetProfileExpandState(true);
        });

        profileCloseButton.onClick.AddListener(() =>
        {
            SetProfileExpandState(false);
        });

        worldButton.onClick.AddListener(() =>
        {
            SetWorldExpandState(true);
        });

        worldCloseButton.onClick.AddListener(() =>
        {
            SetWorldExpandState(false);
        });

        donateButton.onClick.AddListener(() =>
        {
            SetDonateState(true);
        });

        donateCloseButton.onClick.AddListener(() =>
        {
            SetDonateState(false);
        });

        donateButton01.onClick.AddListener(() =>
        {
            Donate("sss_iap1");
        });

        donateButton02.onClick.AddListener(() =>
        {
            Donate("sss_iap2");
        });

        donateButton03.onClick.AddListener(() =>
        {
            Donate("sss_iap3");
        });

        // The leaderboard tab buttons are read from the collection each time rather than cached,
        // and they go through the leaderboardType setter and its animation guard.
        buttons["LBGlobal"].onClick.AddListener(() =>
        {
            leaderboardType = LeaderboardType.Global;
        });
        buttons["LBFriends"].onClick.AddListener(() =>
        {
            leaderboardType = LeaderboardType.Friends;
        });

        // The score listener is active only while the menu is enabled.
        Messenger.AddListener<GameEventTags>(GameEventTags.ONUPDATESCORE, SetScore);
    }

    private void OnDisable()
    {
        questsButton.onClick.RemoveAllListeners();
        questsCloseButton.onClick.RemoveAllListeners();

        missionsButton.onClick.RemoveAllListeners();
        missionsCloseButton.onClick.RemoveAllListeners();

        settingsButton.onClick.RemoveAllListeners();
        settingsCloseButton.onClick.RemoveAllListeners();

        rewardsButton.onClick.RemoveAllListeners();
        rewardsCloseButton.onClick.RemoveAllListeners();

        shipSelectionButton.onClick.RemoveAllListeners();
        shipSelectionCloseButton.onClick.RemoveAllListeners();

        profileButton.onClick.RemoveAllListeners();
        profileCloseButton.onClick.RemoveAllListeners();

        worldButton.onClick.RemoveAllListeners();
        worldCloseButton.onClick.RemoveAllListeners();

        donateButton.onClick.RemoveAllListeners();
        donateCloseButton.onClick.RemoveAllListeners();
        donateButton01.onClick.RemoveAllListeners();
        donateButton02.onClick.RemoveAllListeners();
        donateButton03.onClick.RemoveAllListeners();

        buttons["LBGlobal"].onClick.RemoveAllListeners();
        buttons["LBFriends"].onClick.RemoveAllListeners();

        Messenger.RemoveListener<GameEventTags>(GameEventTags.ONUPDATESCORE, SetScore);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<GameEventTags>(GameEventTags.ONCOMPLETEDQUEST, OnQuestCompleted);
        Messenger.RemoveListener<GameEventTags>(GameEventTags.ONCHECKPOINTCHANGED, SetSectorText);
    }

    private void Start()
    {
        // Runs after Awake has sized the element arrays that this fills. Friends and Global each
        // get their own pool of inactive rows.
        this.PopulateLeaderboardList(LeaderboardType.Friends);
        this.PopulateLeaderboardList(LeaderboardType.Global);

        blur.DisableBlur();
    }

    private void Update()
    {
        // Keyboard shortcuts: S opens settings and W closes them. Both go through the usual
        // isAnimating guard.
        if (Input.GetKeyDown(KeyCode.S))
        {
            this.SetSettingsState(true);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            this.SetSettingsState(false);
        }

        // Polled each frame. The flag is cleared first so the reset happens once, then the stored
        // best score and both score labels are set to zero.
        if (BuddyHelper.Instance.scoreNeedsReset)
        {
            BuddyHelper.Instance.scoreNeedsReset = false;
            DataController.Instance.playerData.highestScore = 0;
            SetScore(0);
        }

        // Keeps blocksRaycasts equal to !isAnimating. Example: isAnimating true and blocksRaycasts
        // true → it becomes false. Once any transition ends, the group blocks raycasts again, even
        // after a hide.
        if (canvasGroup.blocksRaycasts == this.isAnimating)
        {
            canvasGroup.blocksRaycasts = !isAnimating;
        }
    }

    /// <summary>
    /// Has an effect only for a world-space canvas. It eases the camera's yaw toward pos.x × 1.5
    /// degrees, so pos.x = 10 aims at 15°. At 60 fps each call closes about 8% (deltaTime × 5) of
    /// the remaining gap.
    /// </summary>
    public void MoveCameraCanvas(Vector3 pos)
    {
        if (mainMenuCanvas.renderMode == RenderMode.WorldSpace)
            mainMenuCanvasCamera.transform.rotation = Quaternion.Lerp(mainMenuCanvasCamera.transform.rotation, Quaternion.Euler(Vector3.up * (pos.x * 1.5f)), Time.deltaTime * 5f);
    }

    /// <summary>
    /// Opening an overlay switches input at once, then tweens timeScale to 0 and the blur in over
    /// 0.3 s. When that completes, the main canvas, its 3D camera and its input are switched off.
    /// Closing restores the main canvas first, then undoes the blur and time scale, and hides the
    /// overlay canvas only after the blur is gone.
    /// </summary>
    public void SetOverlayCanvasState(bool show)
    {
        mainRaycaster.enabled = !show;
        overlayRaycaster.enabled = show;

        if (show)
        {
            mainMenuCanvas.worldCamera = mainMenuCanvasCamera;
            overlayCanvas.SetActive(true);

            // Both tweens use SetUpdate(true), so they run on unscaled time and keep going while
            // timeScale falls to 0.
            DOTween.To(() => Time.timeScale, scale => Time.timeScale = scale, 0, 0.3f).SetUpdate(true);
            blur.BlurIn(0.3f).SetUpdate(true).OnComplete(() =>
            {
                // Freezing the blur and disabling the 3D camera and main canvas only after the
                // blur completes keeps the main menu visible behind the blur while it fades in.
                blur.freeze = true;
                this.canvasGroup.alpha = 0f;
                this.canvasGroup.interactable = false;
                this.mainMenuCamera.SetActive(false);
                this.mainMenuCanvas.enabled = false;
            }
             );
        }
        else
        {
            // The main menu is re-enabled before the blur-out starts, so it is already drawn when
            // the blur clears.
            this.canvasGroup.alpha = 1f;
            this.canvasGroup.interactable = true;
            this.mainMenuCamera.SetActive(true);
            this.mainMenuCanvas.enabled = true;

            DOTween.To(() => Time.timeScale, scale => Time.timeScale = scale, 1, 0.3f).SetUpdate(true);
            blur.BlurOut(0.3f).SetUpdate(true).OnComplete(() =>
            {
                blur.DisableBlur();
                this.mainMenuCanvas.worldCamera = this.mainMenuCanvasCamera;
                this.overlayCanvas.SetActive(false);
            }
            );
        }
    }

    public void SetSectorText(params object[] args)
    {
        // args[0] must be a boxed int. For example, 3 gives "SECTOR 3".
        int currSector = (int)args[0];
        playSubText.text = "SECTOR " + currSector;
    }

    /// <summary>
    /// Shows or hides the whole menu by fading alpha and scaling between 0.9 and 1 over
    /// showDuration. Only the scale tween's completion clears the flag. These tweens run on scaled
    /// time, unlike the overlay dialog tweens.
    /// </summary>
    public void SetUIState(bool show)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (show)
        {
            canvasGroup.alpha = 0f;
            canvasGroup.transform.localScale = Vector3.one * 0.9f;
            canvasGroup.DOFade(1f, showDuration);
            canvasGroup.transform.DOScale(1f, showDuration).OnComplete(() =>
            {
                isAnimating = false;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
            );
        }
        else
        {
            // Input is cut before the hide starts, so nothing can be clicked while the menu fades
            // out.
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 1f;
            canvasGroup.transform.localScale = Vector3.one;
            canvasGroup.DOFade(0f, showDuration);
            canvasGroup.transform.DOScale(0.9f, showDuration).OnComplete(() =>
            {
                isAnimating = false;
            }
            );
        }
    }

    /// <summary>
    /// Does not check or raise isAnimating, but both branches clear it when the 0.5 s fade ends.
    /// This also unlocks a transition that another method started. On show the friends list is
    /// hidden at once. On hide it comes back only after the prompt has faded out.
    /// </summary>
    public void SetFacebookPromptState(bool show)
    {
        if (show)
        {
            leaderboardFriendsList.gameObject.SetActive(false);
            facebookPrompt.DOFade(1f, 0.5f).OnComplete(() =>
            {
                isAnimating = false;
            }
            );
        }
        else
        {
            facebookPrompt.DOFade(0f, 0.5f).OnComplete(() =>
            {
                leaderboardFriendsList.gameObject.SetActive(true);
                isAnimating = false;
            }
            );
        }
    }

    /// <summary>
    /// While loading, the list's content is hidden and the loader fades in. When loading ends,
    /// content returns and the loader fades out. Only Global has an error panel, and showing its
    /// loader also fades the error out and stops it from taking clicks.
    /// </summary>
    public void SetLoaderState(LeaderboardType type, bool show)
    {
        CanvasGroup loader = null, error = null;
        ScrollRect list = null;
        switch (type)
        {
            case LeaderboardType.Friends:
                loader = leaderboardFriendsLoader;
                list = leaderboardFriendsList;
                break;

            case LeaderboardType.Global:
                loader = leaderboardGlobalLoader;
                list = leaderboardGlobalList;
                error = leaderboardGlobalError;
                break;
        }

        list.content.gameObject.SetActive(!show);
        if (show && error != null)
        {
            error.interactable = false;
            error.blocksRaycasts = false;
            error.DOFade(0f, 0.25f);
        }
        loader.DOFade(show ? 1f : 0f, 0.5f);
    }

    /// <summary>
    /// Opening donate first closes settings by calling SetSettingsState(false, true). That skips
    /// the overlay canvas change, so the overlay stays up, and ShowDonate(true) runs when the
    /// settings fade ends. If a transition is already running, SetSettingsState returns early and
    /// donate does not open. Closing goes straight to ShowDonate(false).
    /// </summary>
    public void SetDonateState(bool show)
    {
        if (show)
        {
            this.SetSettingsState(false, show);
        }
        else
        {
            this.ShowDonate(show);
        }
    }

    /// <summary>
    /// On show, it refreshes the connection message and cuts input to the other overlay dialogs,
    /// then fades and scales the donate panel in on unscaled time. On hide, it also removes the
    /// overlay canvas through SetOverlayCanvasState(false).
    /// </summary>
    private void ShowDonate(bool show)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (show)
        {
            Debug.Log("show donate");
            SetDonateConnectionStatus(false);
            rewardsGroup.interactable = false;
            rewardsGroup.blocksRaycasts = false;
            shipSelectionGroup.interactable = false;
            shipSelectionGroup.blocksRaycasts = false;
            settingsGroup.interactable = false;
            settingsGroup.blocksRaycasts = false;

            donateGroup.alpha = 0f;
            donatePanel.localScale = Vector3.one * 0.9f;
            donateGroup.DOFade(1f, 0.3f).SetUpdate(true);
            donatePanel.DOScale(1f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                Debug.Log("disable donate");
                donateGroup.interactable = true;
                donateGroup.blocksRaycasts = true;
                isAnimating = false;
            }
            );
        }
        else
        {
            SetOverlayCanvasState(show);
            donateGroup.DOFade(0f, 0.3f).SetUpdate(true);
            donatePanel.DOScale(0.9f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                isAnimating = false;
            }
            );
        }
    }

    /// <summary>
    /// inGame darkens the overlay background to 80% black and only toggles the overlay raycaster
    /// instead of running the full overlay transition. showDonate also skips the overlay transition
    /// so the overlay can stay up for donate. Example: SetSettingsState(false, true) fades settings
    /// out over 0.3 s, clears the flag, then calls ShowDonate(true).
    /// </summary>
    public void SetSettingsState(bool show, bool showDonate = false, bool inGame = false)
    {
        if (isAnimating)
            return;

        settingsOverlay.color = inGame ? new Color(0f, 0f, 0f, 0.8f) : new Color(0f, 0f, 0f, 0f);

        isAnimating = true;

        if (!showDonate && !inGame)
            SetOverlayCanvasState(show);
        if (inGame)
            overlayRaycaster.enabled = show;

        if (show)
        {
            rewardsGroup.interactable = false;
            rewardsGroup.blocksRaycasts = false;
            shipSelectionGroup.interactable = false;
            shipSelectionGroup.blocksRaycasts = false;
            donateGroup.interactable = false;
            donateGroup.blocksRaycasts = false;
            // The stored settings are written into the controls before the panel fades in, so the
            // panel always opens showing the current values.
            settingsBgmSlider.normalizedValue = SettingsController.BGMVolume;
            settingsSfxSlider.normalizedValue = SettingsController.SFXVolume;
            settingsEnableBatterySaver.isOn = SettingsController.EnableBatterySaver;
            settingsEnableBlurToggle.isOn = SettingsController.EnableBlur;
            (SettingsController.CurrentControlMethod == SettingsController.ControlMethod.Tap ? settingsTapControlToggle : settingsTiltControlToggle).isOn = true;

            settingsGroup.alpha = 0f;
            settingsPanel.localScale = Vector3.one * 0.9f;
            settingsGroup.DOFade(1f, 0.3f).SetUpdate(true);
            // Refreshed on every open, so the connect and disconnect buttons match the Facebook
            // login state at that moment.
            UpdateSettingsFBButton();
            settingsPanel.DOScale(1f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                settingsGroup.interactable = true;
                settingsGroup.blocksRaycasts = true;
                isAnimating = false;
            }
            );
        }
        else
        {
            settingsGroup.DOFade(0f, 0.3f).SetUpdate(true);
            settingsPanel.DOScale(0.9f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                Debug.Log("go here");
                isAnimating = false;
                if (showDonate)
                {
                    ShowDonate(showDonate);
                }
            }
            );
        }
    }

    /// <summary>
    /// Exactly one of the two Facebook buttons is active: connect when not logged in, disconnect
    /// when logged in.
    /// </summary>
    public void UpdateSettingsFBButton()
    {
        Debug.Log("Is FB Logged in? " + FB.IsLoggedIn);
        settingsFBConnectButton.gameObject.SetActive(!FB.IsLoggedIn);
        settingsFBDisconnectButton.gameObject.SetActive(FB.IsLoggedIn);
    }

    /// <summary>
    /// Unlike settings, both opening and closing always run the full overlay transition. The other
    /// dialogs lose input while rewards is shown.
    /// </summary>
    public void SetRewardsState(bool show)
    {
        if (isAnimating)
            return;

        isAnimating = true;
        SetOverlayCanvasState(show);

        if (show)
        {
            settingsGroup.interactable = false;
            settingsGroup.blocksRaycasts = false;
            shipSelectionGroup.interactable = false;
            shipSelectionGroup.blocksRaycasts = false;
            donateGroup.interactable = false;
            donateGroup.blocksRaycasts = false;
            rewardsGroup.alpha = 0f;
            rewardsPanel.localScale = Vector3.one * 0.9f;
            rewardsGroup.DOFade(1f, 0.3f).SetUpdate(true);
            rewardsPanel.DOScale(1f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                rewardsGroup.interactable = true;
                rewardsGroup.blocksRaycasts = true;
                isAnimating = false;
            }
            );
        }
        else
        {
            rewardsGroup.DOFade(0f, 0.3f).SetUpdate(true);
            rewardsPanel.DOScale(0.9f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                isAnimating = false;
            }
            );
        }
    }

    public void SetShipSelectionState(bool show)
    {
        // Runs before the isAnimating check, so the ship is updated even when the open or close
        // request itself is dropped.
        mainStateView.UpdateShip();
        if (isAnimating)
            return;

        isAnimating = true;
        SetOverlayCanvasState(show);


        if (show)
        {
            // The selection view opens on the player's current ship, found through the stored
            // shipIndex.
            this.InitializeShipSelection(ShipDataController.Instance.GetShipData(DataController.Instance.playerData.shipIndex), false);
            settingsGroup.interactable = false;
            settingsGroup.blocksRaycasts = false;
            rewardsGroup.interactable = false;
            rewardsGroup.blocksRaycasts = false;
            shipSelectionGroup.alpha = 0f;
            shipSelectionPanel.localScale = Vector3.one * 0.9f;
            shipSelectionGroup.DOFade(1f, 0.3f).SetUpdate(true);
            shipSelectionPanel.DOScale(1f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                shipSelectionGroup.interactable = true;
                shipSelectionGroup.blocksRaycasts = true;
                isAnimating = false;
            }
            );
        }
        else
        {
            
            shipSelectionGroup.DOFade(0f, 0.3f).SetUpdate(true);
            shipSelectionPanel.DOScale(0.9f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                isAnimating = false;
            }
            );
        }
    }

    public void SetProfileBadge(Sprite badge)
    {
        rankBadge.sprite = badge;
        rankExtendedBadge.sprite = badge;
    }

    /// <summary>
    /// Fills both the compact and the expanded profile. The name and rank are upper-cased, so a
    /// null name or rank throws.
    /// </summary>
    public void SetProfileInfo(string name, string rank, Texture pic, Sprite badge)
    {
        profilePic.texture = pic;
        profileNameText.text = name.ToUpper();
        rankText.text = rank.ToUpper();
        rankBadge.sprite = badge;

        //ExtendedProfile
        profileExtendedPic.texture = pic;
        profileExtendedNameText.text = name.ToUpper();
        rankExtendedBadge.sprite = badge;
    }

    public void SetPlayerStats(string stats)
    {
        statsText.text = stats;
    }

    /// <summary>
    /// args[0] must be a boxed int. It is written to the first stat of both stat lists, formatted
    /// with the current culture's group separators, for example 1234567 as "1,234,567" in an
    /// English culture.
    /// </summary>
    public void SetScore(params object[] args)
    {
        int newScore = (int)args[0];
        Transform childScore = profileStat.GetChild(0);
        childScore.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", newScore);

        Transform childExpandedScore = profileExtendedStat.GetChild(0);
        childExpandedScore.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", newScore);
    }

    /// <summary>
    /// The stats are matched by child position: child 0 gets the score, child 1 the distance with
    /// an " M" suffix, and child 2 the orb total.
    /// </summary>
    public void SetPlayerStats(int highestScore, int bestDistance, int totalOrbs)
    {
        Transform child1 = profileStat.GetChild(0);
        Transform child2 = profileStat.GetChild(1);
        Transform child3 = profileStat.GetChild(2);
        child1.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", highestScore);
        child2.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0} M", bestDistance);
        child3.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", totalOrbs);
    }

    /// <summary>
    /// Requires at least nine children under ExpandedStats, filled in argument order. The
    /// multiplier gets an "x " prefix, and the time string is shown as given.
    /// </summary>
    public void SetExpandedPlayerStats(int highestScore, int bestDistance, int totalOrbs, int sector, int multiplier,
        int nearMiss, int destroyed, int jumps, string time)
    {
        Transform child1 = profileExtendedStat.GetChild(0);
        Transform child2 = profileExtendedStat.GetChild(1);
        Transform child3 = profileExtendedStat.GetChild(2);
        Transform child4 = profileExtendedStat.GetChild(3);
        Transform child5 = profileExtendedStat.GetChild(4);
        Transform child6 = profileExtendedStat.GetChild(5);
        Transform child7 = profileExtendedStat.GetChild(6);
        Transform child8 = profileExtendedStat.GetChild(7);
        Transform child9 = profileExtendedStat.GetChild(8);

        child1.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", highestScore);
        child2.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0} M", bestDistance);
        child3.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", totalOrbs);
        child4.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", sector);
        child5.FindChild("TextScore").GetComponent<Text>().text = string.Format("x {0:N0}", multiplier);
        child6.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", nearMiss);
        child7.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", destroyed);
        child8.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0:N0}", jumps);
        child9.FindChild("TextScore").GetComponent<Text>().text = string.Format("{0}", time);
    }

    public void SetPlayerClass(string pclass)
    {
        classLetter.text = pclass;
    }

    /// <summary>
    /// rank is a zero-based array index and the row shows rank + 1, so rank 0 is displayed as 1. A
    /// rank at or beyond the pool size returns null and changes nothing. The row is activated and
    /// returned so the caller can update it further.
    /// </summary>
    public LeaderboardElement SetLeaderboardElement(LeaderboardType type, int rank, string name, int score, UnityEngine.Object pic)
    {
        LeaderboardElement[] list = null;
        bool isFacebook = false;

        switch (type)
        {
            case LeaderboardType.Friends:
                isFacebook = true;
                list = leaderboardFriendsElements;
                break;

            case LeaderboardType.Global:
                list = leaderboardGlobalElements;
                break;
        }

        if (rank < list.Length)
        {
            list[rank].gameObject.SetActive(true);
            list[rank].SetName(name);

            // Friends pictures are treated as Texture and Global ones as Sprite. The as-casts give
            // null when the object is of the other type.
            if (isFacebook)
                list[rank].SetProfilePic(pic as Texture);
            else
                list[rank].SetProfilePic(pic as Sprite);

            list[rank].SetRank(rank + 1);
            list[rank].SetScore(score);

            return list[rank];
        }

        return null;
    }

    public void SetMission(int index, DataMission data, bool isExpandedView = false)
    {
        // An index outside the compact mission array is ignored without error.
        if (index >= 0 && index < missions.Length)
        {
            if (isExpandedView)
            {
                expandedCurrentMissions[index].SetMissionValue(data);
            }
            else
            {
                missions[index].SetMissionValue(data);
            }
        }
    }

    /// <summary>
    /// Expand: cut the compact view's input, move the world panel out of fadeGroup, fade fadeGroup
    /// to 0 and scale it to 0.9. The panel then grows to 1950×1077 from 0.25 s to 0.75 s, and only
    /// then does the expanded content fade in. Collapse reverses this: the expanded content fades
    /// out, then the size and fadeGroup are restored, and the panel rejoins fadeGroup once
    /// fadeGroup's scale completes.
    /// </summary>
    public void SetWorldExpandState(bool expand)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (expand)
        {
            mainStateView.ChangeCamView(true);
            worldNormalGroup.interactable = false;
            worldNormalGroup.blocksRaycasts = false;

            // Passing false to SetParent keeps the panel's local layout values under the new
            // parent instead of its world position.
            worldGroup.transform.SetParent(fadeGroup.transform.parent, false);

            fadeGroup.DOFade(0f, showDuration);
            fadeGroup.transform.DOScale(0.9f, showDuration);

            worldNormalGroup.DOFade(0f, 0.3f);
            worldRectTransform.DOSizeDelta(new Vector2(1950f, 1077f), 0.5f).SetDelay(0.25f).OnComplete(() =>
            {
                worldExpandedGroup.DOFade(1f, 0.5f);
                worldExpandedGroup.interactable = true;
                worldExpandedGroup.blocksRaycasts = true;
                isAnimating = false;
                // The connection error is set each time the panel expands, so it follows the
                // server-time state at that moment.
                worldConnectionError.gameObject.SetActive(!TimeManager.hasServerTime);
                worldCloseButton.interactable = true;
            }
            );
        }
        else
        {
            mainStateView.ChangeCamView(false);
            worldExpandedGroup.interactable = false;
            worldExpandedGroup.blocksRaycasts = false;


            worldExpandedGroup.DOFade(0f, 0.25f).OnComplete(() =>
            {
                worldRectTransform.DOSizeDelta(worldNormalSizeDelta, 0.5f);
                fadeGroup.DOFade(1f, showDuration);
                fadeGroup.transform.DOScale(1f, showDuration).OnComplete(() =>
                {
                    worldNormalGroup.DOFade(1f, 0.25f);
                    worldNormalGroup.interactable = true;
                    worldNormalGroup.blocksRaycasts = true;
                    // Re-parented only after fadeGroup is fully visible again, so the panel never
                    // takes part in a partial fade.
                    worldGroup.transform.SetParent(fadeGroup.transform, false);
                    isAnimating = false;
                }
                );
            }
            );
        }
    }

    /// <summary>
    /// Follows the same expand and collapse sequence as the world panel, and also rotates the panel
    /// flat (0° Y) while it expands and back to −6.5° Y while it collapses.
    /// </summary>
    public void SetProfileExpandState(bool expand)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (expand)
        {
            mainStateView.ChangeCamView(true);
            profileNormalGroup.interactable = false;
            profileNormalGroup.blocksRaycasts = false;

            profileGroup.transform.SetParent(fadeGroup.transform.parent, false);

            fadeGroup.DOFade(0f, showDuration);
            fadeGroup.transform.DOScale(0.9f, showDuration);

            profileNormalGroup.DOFade(0f, 0.3f);
            profileRectTransform.DOLocalRotate(Vector3.zero, 0.5f).SetDelay(0.25f);
            profileRectTransform.DOSizeDelta(new Vector2(1950f, 1077f), 0.5f).SetDelay(0.25f).OnComplete(() =>
            {
                profileExtendedGroup.DOFade(1f, 0.5f);
                profileExtendedGroup.interactable = true;
                profileExtendedGroup.blocksRaycasts = true;
                isAnimating = false;
                profileCloseButton.interactable = true;
            }
            );
        }
        else
        {
            mainStateView.ChangeCamView(false);
            profileExtendedGroup.interactable = false;
            profileExtendedGroup.blocksRaycasts = false;

            profileExtendedGroup.DOFade(0f, 0.25f).OnComplete(() =>
            {
                profileRectTransform.DOLocalRotate(new Vector3(0, -6.5f, 0f), 0.5f);
                profileRectTransform.DOSizeDelta(profileNormalSizeDelta, 0.5f);
                fadeGroup.DOFade(1f, showDuration);
                fadeGroup.transform.DOScale(1f, showDuration).OnComplete(() =>
                {
                    profileNormalGroup.DOFade(1f, 0.25f);
                    profileNormalGroup.interactable = true;
                    profileNormalGroup.blocksRaycasts = true;
                    profileGroup.transform.SetParent(fadeGroup.transform, false);
                    isAnimating = false;
                }
                );
            }
            );
        }
    }

    /// <summary>
    /// The same sequence with a 1950×1075 target size. After expanding, the selection slider moves
    /// to the quest type that QuestManager marks as current.
    /// </summary>
    public void SetQuestsExpandState(bool expand)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (expand)
        {
            mainStateView.ChangeCamView(true);
            questsNormalGroup.interactable = false;
            questsNormalGroup.blocksRaycasts = false;

            questsGroup.transform.SetParent(fadeGroup.transform.parent, false);

            fadeGroup.DOFade(0f, showDuration);
            fadeGroup.transform.DOScale(0.9f, showDuration);

            questsNormalGroup.DOFade(0f, 0.3f);
            questsRectTransform.DOSizeDelta(new Vector2(1950f, 1075f), 0.5f).SetDelay(0.25f).OnComplete(() =>
            {
                questsExpandedGroup.DOFade(1f, 0.5f);
                questsExpandedGroup.interactable = true;
                questsExpandedGroup.blocksRaycasts = true;
                isAnimating = false;
                SetQuestSelection(QuestManager.Instance.currentQuestTypeIndex);
                questsCloseButton.interactable = true;
            }
            );
        }
        else
        {
            mainStateView.ChangeCamView(false);
            questsExpandedGroup.interactable = false;
            questsExpandedGroup.blocksRaycasts = false;

            questsExpandedGroup.DOFade(0f, 0.25f).OnComplete(() =>
            {
                questsRectTransform.DOSizeDelta(questsNormalSizeDelta, 0.5f);
                fadeGroup.DOFade(1f, showDuration);
                fadeGroup.transform.DOScale(1f, showDuration).OnComplete(() =>
                {
                    questsNormalGroup.DOFade(1f, 0.25f);
                    questsNormalGroup.interactable = true;
                    questsNormalGroup.blocksRaycasts = true;
                    questsGroup.transform.SetParent(fadeGroup.transform, false);
                    isAnimating = false;
                }
                );
            }
            );
        }
    }

    /// <summary>
    /// The same sequence with a 1950×1075 target. The panel is also moved to the anchor origin
    /// while it expands and back to (0, −83) while it collapses.
    /// </summary>
    public void SetMissionsExpandState(bool expand)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        if (expand)
        {
            mainStateView.ChangeCamView(true);
            missionsNormalGroup.interactable = false;
            missionsNormalGroup.blocksRaycasts = false;

            missionsGroup.transform.SetParent(fadeGroup.transform.parent, false);

            fadeGroup.DOFade(0f, showDuration);
            fadeGroup.transform.DOScale(0.9f, showDuration);

            missionsNormalGroup.DOFade(0f, 0.3f);
            missionsRectTransform.DOAnchorPos(Vector2.zero, 0.5f).SetDelay(0.25f);
            missionsRectTransform.DOSizeDelta(new Vector2(1950f, 1075f), 0.5f).SetDelay(0.25f).OnComplete(() =>
            {
                missionsExpandedGroup.DOFade(1f, 0.5f);
                missionsExpandedGroup.interactable = true;
                missionsExpandedGroup.blocksRaycasts = true;
                isAnimating = false;
                missionsCloseButton.interactable = true;
            }
            );
        }
        else
        {
            mainStateView.ChangeCamView(false);
            missionsExpandedGroup.interactable = false;
            missionsExpandedGroup.blocksRaycasts = false;

            missionsExpandedGroup.DOFade(0f, 0.25f).OnComplete(() =>
            {
                missionsRectTransform.DOAnchorPos(new Vector2(0f, -83f), 0.5f);
                missionsRectTransform.DOSizeDelta(missionsNormalSizeDelta, 0.5f);
                fadeGroup.DOFade(1f, showDuration);
                fadeGroup.transform.DOScale(1f, showDuration).OnComplete(() =>
                {
                    missionsNormalGroup.DOFade(1f, 0.5f);
                    missionsNormalGroup.interactable = true;
                    missionsNormalGroup.blocksRaycasts = true;
                    missionsGroup.transform.SetParent(fadeGroup.transform, false);
                    isAnimating = false;
                }
                );
            }
            );
        }
    }

    /// <summary>
    /// The seed is stored as decimal text in PlayerPrefs, with "0" when the key is missing.
    /// ulong.Parse throws on text that is not a non-negative integer. The seed is shown as 16
    /// upper-case hex digits, so 255 becomes "00000000000000FF".
    /// </summary>
    public void UpdateWorldUI()
    {
        ulong worldSeed = ulong.Parse(PlayerPrefs.GetString("WorldSeed", "0"));
        worldIDText.text = worldSeed.ToString("X16");
        expandedWorldIDText.text = worldSeed.ToString("X16");
    }

    /// <summary>
    /// Fades one leaderboard panel in and the other out. Each panel's input is swapped only when
    /// the fade completes, which also clears isAnimating.
    /// </summary>
    private void UpdateLeaderboardUI()
    {
        if (isAnimating)
            return;

        switch (_leaderboardType)
        {
            case LeaderboardType.Friends:
                leaderboardGlobalPanel.DOFade(0f, leaderboardChangeDuration);
                leaderboardFriendsPanel.DOFade(1f, leaderboardChangeDuration).OnComplete(() =>
                {
                    leaderboardGlobalPanel.interactable = false;
                    leaderboardGlobalPanel.blocksRaycasts = false;
                    leaderboardFriendsPanel.interactable = true;
                    leaderboardFriendsPanel.blocksRaycasts = true;
                    isAnimating = false;
                }
                );
                break;

            case LeaderboardType.Global:
                leaderboardGlobalPanel.DOFade(1f, leaderboardChangeDuration);
                leaderboardFriendsPanel.DOFade(0f, leaderboardChangeDuration).OnComplete(() =>
                {
                    leaderboardGlobalPanel.interactable = true;
                    leaderboardGlobalPanel.blocksRaycasts = true;
                    leaderboardFriendsPanel.interactable = false;
                    leaderboardFriendsPanel.blocksRaycasts = false;
                    isAnimating = false;
                }
                );
                break;
        }
    }

    /// <summary>
    /// Loops over the compact mission elements, so missionData needs at least that many entries or
    /// the lookup throws.
    /// </summary>
    public void UpdateCurrentMissionUI(DataMission[] missionData, bool isExpandedView = false)
    {
        for (int i = 0; i < missions.Length; i++)
        {
            SetMission(i, missionData[i], isExpandedView);
        }
    }

    /// <summary>
    /// Instantiates count copies of the LBElement resource under the list's content and keeps them
    /// in the matching array. Each row gets its position as rank and a placeholder score, and stays
    /// inactive until SetLeaderboardElement fills and activates it.
    /// </summary>
    private void PopulateLeaderboardList(LeaderboardType type)
    {
        ScrollRect list = null;
        int count = 0;
        LeaderboardElement[] elements = null;

        switch (type)
        {
            case LeaderboardType.Friends:
                list = leaderboardFriendsList;
                count = leaderboardFriendsCount;
                elements = leaderboardFriendsElements;
                break;

            case LeaderboardType.Global:
                list = leaderboardGlobalList;
                count = leaderboardGlobalCount;
                elements = leaderboardGlobalElements;
                break;
        }

        LeaderboardElement lbElementPrefab = Resources.Load<LeaderboardElement>("LBElement");

        for (int i = 0; i < count; i++)
        {
            LeaderboardElement lbElement = Instantiate(lbElementPrefab);
            lbElement.transform.SetParent(list.content, false);
            lbElement.SetRank(i + 1);
            lbElement.SetScore(1234567890);
            lbElement.gameObject.SetActive(false);

            elements[i] = lbElement;
        }
    }

    public void PopulateMissionsList(List<DataMission> pendingMissions, List<DataMission> completedMissions)
    {
        MissionElement missionElementPrefab = Resources.Load<MissionElement>("MissionElement");
        // The pool sizes are captured before the loops. Rows added during this call therefore
        // count as in use and are not deactivated by the while loops.
        int exPendingCount = expandedPendingMissions.Count, exCompletedCount = expandedCompletedMissions.Count;
        int i = 0;
        // Example: with 5 pooled rows and 3 pending missions, rows 0–2 are filled and activated
        // and rows 3–4 are deactivated. With 7 pending missions, 2 new rows are instantiated and
        // all 7 are filled.
        for (; i < pendingMissions.Count; i++)
        {
            if (i >= exPendingCount)
            {
                MissionElement missionElement = Instantiate(missionElementPrefab);
                missionElement.transform.SetParent(pendingMissionsList.content, false);
                expandedPendingMissions.Add(missionElement);
            }
            expandedPendingMissions[i].gameObject.SetActive(true);
            expandedPendingMissions[i].SetMissionValue(pendingMissions[i]);
        }
        while (i < exPendingCount)
        {
            expandedPendingMissions[i++].gameObject.SetActive(false);
        }

        // Completed missions use a separate prefab and their own list and pool, with the same
        // reuse rule as pending ones.
        missionElementPrefab = Resources.Load<MissionElement>("CompletedMissionElement");
        i = 0;
        for (; i < completedMissions.Count; i++)
        {
            if (i >= exCompletedCount)
            {
                MissionElement missionElement = Instantiate(missionElementPrefab);
                missionElement.transform.SetParent(completedMissionsList.content, false);
                expandedCompletedMissions.Add(missionElement);
            }
            expandedCompletedMissions[i].gameObject.SetActive(true);
            expandedCompletedMissions[i].SetMissionValue(completedMissions[i]);
        }
        while (i < exCompletedCount)
        {
            expandedCompletedMissions[i++].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Has an effect only for Global, because Friends has no error panel.
    /// </summary>
    public void ShowLeaderboardError(LeaderboardType type)
    {
        CanvasGroup error = null;
        switch (type)
        {
            case LeaderboardType.Friends:
                break;

            case LeaderboardType.Global:
                error = leaderboardGlobalError;
                break;
        }

        if (error != null)
        {
            // DOKill(true) completes the loader's running fade at once, so it cannot end after the
            // fade-out that SetLoaderState starts next.
            leaderboardGlobalLoader.DOKill(true);
            SetLoaderState(type, false);

            // The error panel fades in over 0.5 s and accepts clicks only after that fade
            // completes.
            leaderboardGlobalError.DOFade(1f, 0.5f).OnComplete(() =>
            {
                leaderboardGlobalError.interactable = true;
                leaderboardGlobalError.blocksRaycasts = true;
            }
            );
        }
    }

    private void OnQuestCompleted(params object[] args)
    {
        // Refreshes the current-quest card from QuestManager's current quest type, then has each
        // of the three quest cards update its own status.
        currentQuestElement.SetCurrentQuestInfo(QuestManager.Instance.GetDataQuest((QuestType)QuestManager.Instance.currentQuestTypeIndex), QuestManager.Instance.currentQuestTypeIndex);
        masteryQuestElement.UpdateQuestStatus();
        powerQuestElement.UpdateQuestStatus();
        destructionQuestElement.UpdateQuestStatus();
    }

    public void UpdateQuest(List<QuestData> data, int currentIndex)
    {
        currentQuestElement.SetCurrentQuestInfo(data, currentIndex);
    }

    public void ShowQuestClaimedReward(float reward, int index, bool finished = false)
    {
        // For finished quests, index 0, 1 and 2 each get a fixed message, and reward is not used
        // there. A finished quest with any other index leaves the previous text. Otherwise reward
        // is inserted, so 50 shows "You got 50 ORBS!".
        if (finished)
        {
            if (index == 0)
            {
                textRewardNotifier.text = string.Format("You got Additional 25% Turn speed", reward);
            }
            else if (index == 1)
            {
                textRewardNotifier.text = string.Format("You've unlocked the Jump Power-Up", reward);
            }
            else if (index == 2)
            {
                textRewardNotifier.text = string.Format("You're weapon has been upgraded to Laser Gun", reward);
            }
        }
        else
        {
            textRewardNotifier.text = string.Format("You got {0} ORBS!", reward);
        }
        
        // Index 0 hides the mastery claim button and index 1 the power button. Any other index
        // hides the destruction button.
        if (index == 0)
        {
            masteryQuestElement.btnReward.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            powerQuestElement.btnReward.gameObject.SetActive(false);
        }
        else
        {
            destructionQuestElement.btnReward.gameObject.SetActive(false);
        }

        // The sequence slides the bar in, opens it, brings the text in, holds for 1.5 s, then
        // reverses, taking 2.9 s in all on scaled time. The last step parks the text at x = −1000,
        // so the next notice slides in from the left.
        Sequence notifierSequence = DOTween.Sequence();
        notifierSequence.Append(rectRewardNotifier.DOAnchorPos(Vector2.zero, 0.3f))
            .Append(rectRewardNotifier.DOSizeDelta(new Vector2(1950f, 80f), 0.2f))
            .Append(textRewardNotifier.rectTransform.DOAnchorPos(Vector2.zero, 0.2f))
            .AppendInterval(1.5f)
            .Append(textRewardNotifier.rectTransform.DOAnchorPos(new Vector2(1000f, 0f), 0.2f))
            .Append(rectRewardNotifier.DOSizeDelta(new Vector2(1950f, 0f), 0.2f))
            .Append(rectRewardNotifier.DOAnchorPos(new Vector2(0f, -1000f), 0.3f))
            .AppendCallback(()
                =>
            {
                textRewardNotifier.rectTransform.anchoredPosition = new Vector2(-1000f, 0f);
            }
            );
    }

    public void SetQuestSelection(int index)
    {
        // index must be 0–2, the valid range of pos. The slider eases to that Y over 0.2 s.
        questSelectionSlider.DOLocalMoveY(pos[index], 0.2f).SetEase(Ease.InOutQuad);
    }

    public void UpdateDailyReward(int index)
    {
        rewardElement.SetDailyReward(index);
    }

    public void SetTimer(long time)
    {
        rewardElement.SetTimer(time);

        // Converts the seconds left until the world expires into ticks for SetNewWorldTimer. For
        // example, 3,600 seconds becomes 36,000,000,000 ticks.
        SetNewWorldTimer((TimeManager.WorldExpirySeconds - TimeManager.CurrentSeconds) * TimeSpan.TicksPerSecond);
    }

    /// <summary>
    /// The time left is given in ticks, because it goes straight into the TimeSpan ticks
    /// constructor. The division by TicksPerSecond below turns it back into whole seconds for the
    /// week slider.
    /// </summary>
    public void SetNewWorldTimer(long ticks)
    {
        TimeSpan t = new TimeSpan(ticks);

        // The labels and the week slider update only while the compact timer text is active in the
        // hierarchy.
        if (worldTimerText.IsActive())
        {
            // From one hour up, it shows hours and minutes, otherwise minutes and seconds.
            // TimeSpan.Hours drops whole days, so 26 hours shows "2H 0MIN", and 90 seconds shows
            // "1MIN 30SEC".
            string timeString = ticks >= TimeSpan.TicksPerHour ? String.Format("{0}H {1}MIN", t.Hours, t.Minutes) : String.Format("{0}MIN {1}SEC", t.Minutes, t.Seconds);
            worldTimerText.text = timeString;
            expandedWorldTimerText.text = timeString;

            this.SetWorldSlider(TimeManager.CurrentDayNumber, ticks / TimeSpan.TicksPerSecond);
        }
    }

    public void SetClaimRewardCallback(UnityEngine.Events.UnityAction callBack)
    {
        rewardElement.SetCallBack(callBack);
    }

    public void ShowClaimedDailyReward(int index)
    {
        // The previous notification sequence is killed without being completed, so a new claim
        // restarts the animation from the current state instead of waiting.
        dailyRewardNotifierSequence.Kill(false);

        dailyRewardNotifierSequence = DOTween.Sequence();
        textDailyRewardNotifier.text = MonoSingleton<DailyRewardManager>.Instance.Description(index);

        // The sequence opens the bar, bounces the text in, holds for 1.5 s, then reverses, taking
        // 2.3 s in all. The final SetUpdate(true) puts the sequence on unscaled time, so it plays
        // even while an overlay has time frozen.
        dailyRewardNotifierSequence.Append(rectDailyRewardNotifier.DOSizeDelta(new Vector2(1105f, 80f), 0.2f))
            .Append(textDailyRewardNotifier.rectTransform.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.InBounce))
            .AppendInterval(1.5f)
            .Append(textDailyRewardNotifier.rectTransform.DOAnchorPos(new Vector2(0f, -100f), 0.2f).SetEase(Ease.OutBounce))
            .Append(rectDailyRewardNotifier.DOSizeDelta(new Vector2(1105f, 0f), 0.2f))
            .AppendCallback(()
                =>
            {
                // Parks the text above the bar, ready for the next notification to drop in.
                textDailyRewardNotifier.rectTransform.anchoredPosition = new Vector2(0f, 100f);
            }
            ).SetUpdate(true);

    }

    public void ResetRewardCallback()
    {
        rewardElement.ResetCallback();
    }

    public void InitializeShipSelection(ShipData data, bool isinitialize = false)
    {
        shipSelectionElement.InitializeShipDisplay(data, isinitialize);
    }

    public void SelectShipDisplay(ShipData data)
    {
        shipSelectionElement.DisplayShipInfo(data);
    }

    public void ShowInfsufficientFunds()
    {
        // Passes the insufficient-funds notice to the ship selection element.
        shipSelectionElement.ShowInsuffiecientFunds();
    }

    public void SetWorldSlider(int dayOfWeek, long seconds)
    {
        // The elapsed part of today in seconds. For example, 86,400 − 43,200 = 43,200.
        float elapsedDaySeconds = (86400 - (float)seconds);
        // Each whole day before today fills one seventh of the slider, and today's elapsed share
        // adds up to one more seventh. Example: day 3 with 43,200 s → 2/7 + 0.5 × 1/7 ≈ 0.357.
        float incrementPercentage = (dayOfWeek - 1) / 7f;
        float currentSecondPercentage = (elapsedDaySeconds / 86400f) * (1f / 7f);
        float currentTotalPercentage = incrementPercentage + currentSecondPercentage;

        worldSlider.value = currentTotalPercentage;
        SetWorldIndicator(dayOfWeek);
    }

    /// <summary>
    /// index is a one-based day number. With initialize, every line and label up to that day is
    /// highlighted and the rest are dimmed, so index 3 highlights entries 0–2. Without it, only day
    /// index − 1 is highlighted and earlier colours are left as they were. Day 4 highlights the
    /// orbs box and day 7 the free box. In each box the text takes the opposite colour to its
    /// image.
    /// </summary>
    public void SetWorldIndicator(int index, bool initialize = false)
    {
        if (initialize)
        {
            selectDay = new Color(0.68f, 0.9f, 0.35f, 1f);
            for (int i = 0; i < worldLine.Length; i++)
            {
                worldLine[i].color = i <= index - 1 ? selectDay : notSelectDay;

                if (i < worldText.Length)
                {
                    worldText[i].color = i <= index - 1 ? selectDay : notSelectDay;
                }
            }
            worldImageOrbs.color = index == 4 ? selectDay : notSelectDay;
            worldTextOrbs.color = index == 4 ? notSelectDay : selectDay;
            worldImageFree.color = index == 7 ? selectDay : notSelectDay;
            worldTextFree.color = index == 7 ? notSelectDay : selectDay;
        }
        else
        {
            worldLine[index - 1].color = selectDay;

            if (index - 1 < worldText.Length)
            {
                worldText[index - 1].color = selectDay;
            }
            worldImageOrbs.color = index == 4 ? selectDay : notSelectDay;
            worldTextOrbs.color = index == 4 ? notSelectDay : selectDay;
            worldImageFree.color = index == 7 ? selectDay : notSelectDay;
            worldTextFree.color = index == 7 ? notSelectDay : selectDay;
        }
    }

    public void Donate(string id)
    {
        // The purchase request is sent only when TimeManager reports server time. Otherwise the
        // click does nothing, and the connection message set by SetDonateConnectionStatus stays
        // shown.
        if (TimeManager.hasServerTime)
            UnityStoreKit.Instance.Buy(id);
    }

    public void SetDonateConnectionStatus(bool success = false)
    {
        // A success with server time shows the thank-you text. A success without server time
        // changes nothing. On the default false path, the text is hidden when server time exists,
        // and otherwise it asks the player to connect.
        if (success)
        {
            if (TimeManager.hasServerTime)
            {
                donateTextReward.gameObject.SetActive(true);
                donateTextReward.text = String.Format("{0}", "THANK YOU FOR DONATING");
            }
        }
        else
        {
            if (TimeManager.hasServerTime)
            {
                donateTextReward.gameObject.SetActive(false);
            }
            else
            {
                donateTextReward.gameObject.SetActive(true);
                donateTextReward.text = String.Format("{0}", "CONNECT TO INTERNET TO DONATE");
            }
        }
    }
}
