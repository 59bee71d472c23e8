/*
 * Runs the boot menu screen, which appears both at startup and in game. Booting is simply not
 * InGame, and it decides whether Awake speeds up loading and may jump to the main menu scene,
 * whether Exit is wired or hidden, and whether Play loads the splash scene or only hides the GUI.
 * Start wires the buttons, syncs the language picker, and fills the store and patch-note cards. It
 * also starts the Steam RSS download and creates the feed and the workshop request. Update
 * consumes each later result once, nulling its source. Every card comes from SpawnUiPrefab, which
 * marks the news row for a newest-first re-sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Boot.Settings;
using SeltaVel.Core;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Steam.UIs.Routines;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.ResourceAccess;
using Steamworks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SeltaVel.Core.DeveloperFeed;

namespace SeltaVel.BootMenu
{
    //	Master Menu Script
    public class BootMenu : MonoUiBase
    {
        /// <summary>
        /// Defaults to false, so an instance counts as booting until something sets InGame.
        /// </summary>
        public bool InGame { get; set; } = false;
        public bool Booting
        {
            get { return !InGame; }
        }

        #region Creating

        public BootMenu()
        {
            
        }

        /// <summary>
        /// Each entry becomes one store card in Start, with its sprite, relative size and URL.
        /// </summary>
        [SerializeField] public List<Merch> Merch = new List<Merch>();
        private RectTransform _storeScroll;

        public string A = "";

        private RectTransform _newsScroll;

        private RectTransform _workshopScroll;

        private RectTransform _bugsScroll;

        public Sprite DefaultPatchNoteIcon;

        public Sprite DefaultAnnouncementIcon;
        public Sprite DefaultBugIcon;
        public Sprite DefaultGithubAnnouncementIcon;


        /// <summary>
        /// Sets the relative width of patch-note and Steam announcement cards. Other news, bug and
        /// workshop cards use a fixed 1.5.
        /// </summary>
        public float PatchNoteRelativeWidth = 1.5f;

        private FtdFeed _feed;

        //--Localisation--
        public static ILocFile _locFile;
        /// <summary>
        /// The localisation file is loaded once for the type, before any instance or static member
        /// uses it.
        /// </summary>
        static BootMenu()
        {
            _locFile = Loc.GetFile("Menu_BootMenu");
        }

        #endregion


        public void Awake()
        {
            
            if (Booting)
            {
                //set high target frame rate here in awake so that the models load quick
                Application.targetFrameRate = 80;
                // The time scale is reset to 1, so the menu runs at normal speed during boot.
                Time.timeScale = 1;
            }

            //start the splash screen routine, if required
            if (Booting)
            {
                // Splash basics are given the user's documents folder and the streaming assets
                // path before any scene change.
                GameStarterCode.InitialiseSplashScreenBasics(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    Application.streamingAssetsPath);
                //load the boot scene if set through settings
                if (!BootSettings.SplashScreen && SceneManager.GetActiveScene().buildIndex == 0)
                {
                    // When the splash screen is turned off in the settings, the main menu scene
                    // loads straight away at boot. The launcher's copy wakes here before it is
                    // marked in-game, so it is known by the scene it wakes in.
                    SceneManager.LoadScene("Main menu");
                }
            }
        }

        /// <summary>
        /// Each routine is released only if it exists. _items has already been set to null once
        /// Update has shown the workshop results, so usually only _preview is released here.
        /// </summary>
        public void OnDestroy()
        {
            if (_preview != null)
                _preview.FinishedWith();
            if (_items != null)
                _items.FinishedWith();
            SpriteFinder.ClearOut();
        }

        private UnityEngine.UI.ScrollRect _topScroll;

        private RetrieveItemsRoutine _items;
        public GetPreviewRoutine _preview;

        public void Start()
        {
            // All of these lookups use hard-coded child paths, so renaming objects in the scene
            // breaks Start with a null reference.
            _topScroll = transform.Find("Panel/Scroll View").GetComponent<ScrollRect>();

            transform.Find("ButtonPanel/Play").GetComponent<Button>().onClick.AddListener(OnPressPlay);

            transform.Find("ButtonPanel/Twitter").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenTwitter);
            transform.Find("ButtonPanel/Facebook").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenFacebook);
            transform.Find("ButtonPanel/Discord").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenDiscord);
            transform.Find("ButtonPanel/Steam").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenSteam);
            transform.Find("ButtonPanel/Wiki").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenWiki);
            transform.Find("ButtonPanel/Reddit").GetComponent<Button>().onClick
                .AddListener(SocialLinks.OpenReddit);



            // In game, the Exit button is hidden instead of wired, so only the boot copy can quit
            // the application.
            if (Booting)
            {
                transform.Find("Panel/Exit").GetComponent<Button>().onClick.AddListener(OnPressExit);
            }
            else
            {
                transform.Find("Panel/Exit").gameObject.SetActive(false);
            }

            Dropdown languagesDropdown = transform.Find("ButtonPanel/Language").GetComponent<Dropdown>();

            // Dropdown index 0 is English, 1 is Russian and 2 is Japanese, matching OnPressPlay.
            // Other known languages leave the dropdown as it is, and a value outside the enum
            // throws.
            switch (OmnipresentOptionsManager.Instance.Options.Language)
            {
                case Language.English:
                    languagesDropdown.value = 0;
                    break;
                case Language.Chinese:
                    break;
                case Language.French:
                    break;
                case Language.German:
                    break;
                case Language.Italian:
                    break;
                case Language.Japanese:
                    languagesDropdown.value = 2;
                    break;
                case Language.Korean:
                    break;
                case Language.Russian:
                    languagesDropdown.value = 1;
                    break;
                case Language.Spanish1:
                    break;
                case Language.Spanish2:
                    break;
                case Language.Spanish3:
                    break;
                case Language.Tagalog:
                    break;
                case Language.Ukrainian:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Transform scrollPanel = transform.Find("Panel/Scroll View");

            _storeScroll = scrollPanel.Find("Viewport/Content/StoreScroll/Viewport/Content").GetComponent<RectTransform>();

            _newsScroll = scrollPanel.Find("Viewport/Content/NewsScroll/Viewport/Content").GetComponent<RectTransform>();

            _workshopScroll = scrollPanel.Find("Viewport/Content/WorkshopScroll/Viewport/Content").GetComponent<RectTransform>();

            _bugsScroll = scrollPanel.Find("Viewport/Content/BugsScroll/Viewport/Content").GetComponent<RectTransform>();

            // The merch cards go into the store row, so they do not set the news re-sort flag.
            foreach (var merchItem in Merch)
            {
                var prefab = SpawnUiPrefab(_storeScroll);
                prefab.Image = merchItem.Sprite;
                prefab.RelativeSize(merchItem.RelativeSize);
                prefab.SetUrl(merchItem.Url, true);
            }

            //read the logs, if we are coming from the splash screen
            if (Booting)
            {
                GameStarterCode.ReadLogs();
            }

            var changeControl = ConfigurationManagement.Instance;

            var versions = changeControl.GetVersions();

            // The loop walks from the newest version downward and stops above max(0, count - 10).
            // With 25 versions i runs 24 to 16, giving nine cards; with 5 versions i runs 4 to 1,
            // so index 0 is not shown.
            for (int i = versions.Count - 1; i > Mathf.Max(0, versions.Count - 10); i--)
            {
                var v = versions[i];
                // A version with no release date gets no card at all.
                if (changeControl.GetReleaseDate(v, out DateTime releaseDate))
                {
                    var prefab = SpawnUiPrefab(_newsScroll);

                    prefab.SortingDate = releaseDate;

                    prefab.Title("v" + v.ToString());

                    if (changeControl.GetReleaseSummary(v, out string summary))
                    {
                        prefab.Description(
                            _locFile.Format(
                                "String_PatchNote",
                                "Patch note: {0}\n<i>{1}</i>",
                                summary,
                                releaseDate.ToString(_dateFormatCode)));
                    }
                    else
                    {
                        prefab.Description(
                            _locFile.Format(
                                "String_patchNote2",
                                "Patch note: <i>{0}</i>",
                                releaseDate.ToString(_dateFormatCode)));
                    }
                    prefab.Image = DefaultPatchNoteIcon;
                    prefab.RelativeSize(PatchNoteRelativeWidth);

                    // The reader view is built lazily, each time it is needed, through
                    // GetStringForVersion.
                    prefab.ConfigureConversionToReaderView(() => GetStringForVersion(v));

                    // The card for the running game's major, minor and sub version is opened at
                    // once. It is also dated now, so the sort puts it first.
                    var active = Constants.Get.Game.GetAsVObject();
                    if(active.Major == v.Major && active.Minor == v.Minor && active.Sub == v.Sub)
                    {
                        prefab.MockClick();
                        prefab.SortingDate = DateTime.Now;
                    }
                }
            }
            
            // The RSS download runs as a coroutine, and its cards appear whenever it completes.
            StartCoroutine(RetrieveFeed());

            _feed = new FtdFeed();

            // Without Steam, the container two levels above the workshop content is hidden and no
            // workshop request is made. _items and _preview then stay null.
            if (SteamWrapper.Initialized)
            {
                _items = new RetrieveItemsRoutine();
                _items.RequestPopularContent();
                _preview = new GetPreviewRoutine();
            }
            else
            {
                _workshopScroll.parent.parent.gameObject.SetActive(false);
            }

            // Invoke finds the method by its string name, so renaming LayoutTopScroll silently
            // stops the delayed layout pass. The 0.1 s delay lets the first cards exist before
            // layout runs.
            Invoke("LayoutTopScroll", 0.1f);
        }

        private void OnPressExit()
        {
            var gevt = new GameEvents();
            gevt.__GameQuit();
        }


        /// <summary>
        /// Forces the top scroll view to recompute its horizontal and vertical layout at once.
        /// </summary>
        private void LayoutTopScroll()
        {
            _topScroll.CalculateLayoutInputHorizontal();
            _topScroll.CalculateLayoutInputVertical();
            _topScroll.SetLayoutHorizontal();
            _topScroll.SetLayoutVertical();
        }

        public void Update()
        {
			
			
            HandleClickAndDragComment();
            if (SteamWrapper.Initialized)
            {
                // Workshop results are used once: after Completed, up to the first 10 entries
                // become cards, and _items is nulled so the next frame skips this block.
                if (_items != null && _items.Completed)
                {
                    for (int i = 0; i < Mathf.Min(10, _items.subscribedDetails.Length); i++)
                    {
                        SubscriptionInfo info = _items.subscribedDetails[i];
                        // Null entries are skipped but still count toward the 10.
                        if (info == null)
                            continue;

                        var subscription = SpawnUiPrefab(_workshopScroll);

                        subscription.Title(info.Title);

                        // The preview arrives later through the callback, which sets the texture
                        // on the card captured for this iteration.
                        _preview.UGCDownloadPreview(info.SteamInfo.m_hPreviewFile,
                            tex => subscription.SetTexture(tex));

                        subscription.SetUrl(info.WebAddress, false);
                        subscription.RelativeSize(1.5f);
                    }

                    _items = null;
                }
            }

            // The bug list is taken and the field nulled in one step, so each delivered list is
            // shown once.
            if (_feed.TheBugs != null)
            {
                var fd = _feed.TheBugs;
                _feed.TheBugs = null;

                bool activeBugsReport = false;

                foreach (var reportedBug in fd.BugList)
                {
                    // Only bugs in Normal state get a card. The bug row is made visible only if at
                    // least one such card was made.
                    if (reportedBug.State == ItemState.Normal)
                    {
                        activeBugsReport = true;
                        
                        var bug = SpawnUiPrefab(_bugsScroll);

                        bug.Title(_locFile.Get("String_BugWarning", "<i>Bug warning: </i>") + reportedBug.Title);
                        // The card shows at most 92 characters with a trailing ellipsis. The
                        // reader view gets the full text.
                        bug.Description(Strings.ShortenString(reportedBug.Description, 92, "..."));
                        bug.RelativeSize(1.5f);
                        bug.Image = DefaultBugIcon;

                        var store = new DataStore();
                        store.AddHeader1(reportedBug.Title);
                        store.AddParagraph(reportedBug.Description);
                        if (!string.IsNullOrEmpty(reportedBug.ToolTip))
                        {
                            store.AddParagraph(reportedBug.ToolTip);
                        }

                        if (reportedBug.HasUrl)
                        {
                            store.AddLink(reportedBug.UrlLink, _locFile.Get("String_ExternalLink", "External link"));
                        }
                        if (reportedBug.IsFixedYet)
                        {
                            store.AddParagraph(_locFile.Format(
                                "String_BugIsFixed",
                                "<b>Bug is fixed for release v{0}</b> <i>(you are on v{1})</i>",
                                reportedBug.VersionFixed.ToString(),
                                Constants.Get.Game.GetAsVObject()));
                        }

                        // The store is declared inside the loop, so each card's reader view shows
                        // its own bug.
                        bug.ConfigureConversionToReaderView(() => store);
                    }
                }

                if (activeBugsReport)
                {
                    _bugsScroll.parent.parent.gameObject.SetActive(true);
                }
            }

            if (_feed.TheFeed != null)
            {
                var feed = _feed.TheFeed;
                _feed.TheFeed = null;

                // Display controls only the headline card. The feed's items are still processed
                // below either way.
                if (feed.Display)
                {
                    var topic = SpawnUiPrefab(_newsScroll);

                    topic.Title(feed.Title);
                    topic.SortingDate = feed.Date;

                    topic.Description(
                        _locFile.Format("String_MessageFrom", "Message from {0} <i>{1}</i>",
                            feed.Author, feed.Date.ToString(_dateFormatCode)));
                    topic.RelativeSize(1.5f);
                    topic.Image = DefaultGithubAnnouncementIcon;

                    var store = new DataStore();
                    store.AddHeader1(feed.Title);
                    store.AddParagraph(feed.Summary);
                    topic.ConfigureConversionToReaderView(() => store);
                }

                for (int i = 0; i < feed.Items.Count; i++)
                {
                    var item = feed.Items[i];

                    if (item.State == ItemState.Normal)
                    {
                        var topic = SpawnUiPrefab(_newsScroll);

                        topic.Title(item.Heading);
                        // Items are dated one hour apart below the feed date, so with feed date D,
                        // item 0 gets D minus 1 h and item 2 gets D minus 3 h. They sort after the
                        // headline in list order.
                        topic.SortingDate = feed.Date - new TimeSpan(i + 1, 0, 0);
                        // The preview is cut to 64 characters with no suffix.
                        topic.Description(Strings.ShortenString(item.Content, 64, ""));
                        topic.RelativeSize(1.5f);
                        topic.Image = DefaultGithubAnnouncementIcon;

                        var store = new DataStore();
                        store.AddHeader1(item.Heading);
                        store.AddParagraph(item.Content);
                        if (item.HasUrl)
                        {
                            store.AddLink(item.UrlLink, _locFile.Get("String_ExternalLink", "External link"));
                        }
                        topic.ConfigureConversionToReaderView(() => store);
                    }
                }
            }

            // The sort runs at most once per frame, however many news cards were added.
            if (_newsNeedsSorting)
            {
                _newsNeedsSorting = false;
                
                var uiPrefabs = _newsScroll.GetComponentsInChildren<UiPrefab>().ToList();
                // The comparison is negated, so later dates come first, and each card's sibling
                // index then sets its position in the row.
                uiPrefabs.Sort((x, y) => -x.SortingDate.CompareTo(y.SortingDate));

                for (int i = 0; i < uiPrefabs.Count; i++)
                {
                    var prefab = uiPrefabs[i];
                    prefab.transform.SetSiblingIndex(i);
                }
            }
        }

        public RealTime _lastScroll = new RealTime();

        private float _scale = 0.01f;

        /// <summary>
        /// Any scroll-wheel movement above 0.01 restamps _lastScroll. For two seconds after that,
        /// the drag hint eases toward scale 1; afterwards it eases toward 0.01 and is deactivated
        /// once below 0.05.
        /// </summary>
        private void HandleClickAndDragComment()
        {
            var scroll = Input.GetAxis("Mouse ScrollWheel");
            if (Mathf.Abs(scroll) > 0.01f)
            {
                _lastScroll.Now();
            }

            // The hint is looked up again every frame rather than cached.
            Transform comment = transform.Find("Panel/ClickNDrag");

            if (_lastScroll.Since < 2f)
            {
                // The lerp factor is deltaTime * 4, so at 60 fps one frame moves about 6.7% of the
                // way; starting from 0.01 that gives roughly 0.076.
                _scale = Mathf.Lerp(_scale, 1, Time.deltaTime * 4);
                comment.gameObject.SetActive(true);
                comment.transform.localScale = new Vector3(_scale, _scale, _scale);
            }
            else
            {
                _scale = Mathf.Lerp(_scale, 0.01f, Time.deltaTime * 4);
                comment.transform.localScale = new Vector3(_scale, _scale, _scale);
                if (_scale < 0.05f)
                {
                    comment.gameObject.SetActive(false);
                }
            }
        }

        private void OnPressPlay()
        {
            Dropdown languagesDropdown = transform.Find("ButtonPanel/Language").GetComponent<Dropdown>();

            // Only indices 0 to 2 change the language. Any other value keeps the stored choice.
            switch (languagesDropdown.value)
            {
                case 0:
                    OmnipresentOptionsManager.Instance.Options.Language = Language.English;
                    break;
                case 1:
                    OmnipresentOptionsManager.Instance.Options.Language = Language.Russian;
                    break;
                case 2:
                    OmnipresentOptionsManager.Instance.Options.Language = Language.Japanese;
                    break;
            }

            // The stored language is applied every time Play is pressed, even when it did not
            // change.
            Loc.SetLanguage(OmnipresentOptionsManager.Instance.Options.Language);

            //if we are actually booting then it's all done from here, disable gui, load into scene
            if (Booting)
            {
                SceneManager.LoadScene("SplashScreen");
            }
            else
            {
                DeactivateGui();
            }
        }

        /// <summary>
        /// Downloads the Steam announcements RSS feed, and the using block disposes the request
        /// after parsing.
        /// </summary>
        private IEnumerator RetrieveFeed()
        {
            using (WWW www = new WWW("https://steamcommunity.com/games/fromthedepths/rss/"))
            {
                yield return www;

                // Only a request that has finished is parsed into cards.
                if (www.isDone)
                {
                    ParseFeed(www.text);
                }
            }
        }

        /// <summary>
        /// One news card is made for each feed item that decodes; items that fail to decode are
        /// skipped.
        /// </summary>
        private void ParseFeed(string text)
        {
            var feedDecode = new RssFeedDecoder(text);
            for (int i = 0; i < feedDecode.FeedItems; i++)
            {
                if (feedDecode.Decode(i, out var data))
                {
                    var topic = SpawnUiPrefab(_newsScroll);

                    topic.Title(data.Title);

                    // If the date does not parse, the raw date string is shown and SortingDate is
                    // not set on the card.
                    if (DateTime.TryParse(data.Date, out DateTime realDate))
                    {
                        topic.SortingDate = realDate;
                        topic.Description(
                            _locFile.Format(
                                "String_SteamAnnouncement",
                                "Steam announcement: <i>{0}</i>",
                                realDate.ToString(_dateFormatCode)));
                    }
                    else
                    {
                        topic.Description(
                            _locFile.Format("String_SteamAnnouncement2", "Steam announcement: <i>{0}</i>", data.Date)
                        );
                    }
                    topic.Image = DefaultAnnouncementIcon;
                    topic.RelativeSize(PatchNoteRelativeWidth);

                    topic.ConfigureConversionToReaderView(() => data);
                }
            }
        }

        /// <summary>
        /// Builds the reader view for one version. It filters the shared change list to that
        /// version, adds the version heading, an optional summary and an optional release date,
        /// then groups changes by type and then by tag. Example: Fixed changes tagged A, A, B give
        /// one Fixes heading, tag A with two dash lines, and tag B with one.
        /// </summary>
        private DataStore GetStringForVersion(V v)
        {
            ConfigurationManagement changes = ConfigurationManagement.Instance;

            // This changes the filter on the shared ConfigurationManagement instance, so
            // GetSelected returns changes for v.
            changes.SetVersionfilter(v, true, true);

            List<Change> filteredChanges = changes.GetSelected();

            DataStore dataStore = new DataStore();

            dataStore.AddHeader1("v" + v.ToString());
            if (changes.GetReleaseSummary(v, out var summary))
            {
                dataStore.AddParagraph(summary);
            }

            if (changes.GetReleaseDate(v, out var date))
            {
                dataStore.AddParagraph(_locFile.Format("String_Released", "Released {0}", date.ToString(_dateFormatCode)));
            }

            // Distinct keeps first-seen order, so types and tags appear in the order of the
            // filtered list.
            foreach (ChangeType changeType in filteredChanges.Select(t => t.Type).Distinct())
            {
                dataStore.AddHeader2(ChangeTypeToString(changeType));
                var changeTypes = filteredChanges.Where(t => t.Type == changeType).ToList();

                foreach (string tag in changeTypes.Select(t => t.Tag).Distinct())
                {
                    dataStore.AddHeader3(tag);

                    var tags = changeTypes.Where(t => t.Tag == tag).ToList();

                    StringBuilder data = new StringBuilder();
                    foreach (Change change in tags)
                    {
                        data.AppendLine("-" + change.Description);
                    }

                    dataStore.AddParagraph(data.ToString());
                }
            }

            return dataStore;
        }

        /// <summary>
        /// Maps each change type to its localised heading; a type outside the four cases throws.
        /// </summary>
        private static string ChangeTypeToString(ChangeType type)
        {
            switch (type)
            {
                case ChangeType.Added:
                    return _locFile.Get("String_Additions", "Additions");
                case ChangeType.Changed:
                    return _locFile.Get("String_Changes", "Changes");
                case ChangeType.Fixed:
                    return _locFile.Get("String_Fixes", "Fixes");
                case ChangeType.Removed:
                    return _locFile.Get("String_Removals", "Removals");
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// The format gives a two-digit day, the full month name and a four-digit year. It uses the
        /// current culture's month names.
        /// </summary>
        private string _dateFormatCode = "dd MMMM yyyy";

        private ComponentLoader<UiPrefab> _uiPrefab = new ComponentLoader<UiPrefab>(
            "ui prefab");

        /// <summary>
        /// Every card is spawned through here. A parent that is the news content, compared by
        /// reference, flags the next Update to re-sort that row.
        /// </summary>
        private UiPrefab SpawnUiPrefab(RectTransform parent)
        {
            if (parent == _newsScroll)
            {
                _newsNeedsSorting = true;
            }

            var newPrefab = _uiPrefab.InstantiateACopyUi(parent);
            return newPrefab;
        }

        private bool _newsNeedsSorting = false;
        public override void SetGuiSettings()
        {

        }
    }
}
