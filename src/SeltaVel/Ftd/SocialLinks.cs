using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.UnityCallbacks;
using AnalyticLogger = SeltaVel.Core.AnalyticLogging.A;

namespace SeltaVel.Ftd
{
    /// <summary>
    ///     Provides a variety of methods for opening social media links in the default
    ///     web browser.
    /// </summary>
    public static class SocialLinks
    {
        /// <summary>
        ///     Opens the Discord page in the default web browser.
        /// </summary>
        public static void OpenDiscord()
        {
            // Logged before opening so the event records the click even if the browser fails to
            // open.
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "discord"});

            // The second argument differs per link; the forum and Steam pass false, the rest true.
            OpenUrl.Open("https://discord.gg/example", true);
        }

        /// <summary>
        ///     Opens the official forum in the default web browser.
        /// </summary>
        public static void OpenForum()
        {
            // Unlike the other links, no analytics event is logged for the forum.
            OpenUrl.Open("https://forum.game.example/", false);
        }

        /// <summary>
        ///     Opens the official Facebook page in the default web browser.
        /// </summary>
        public static void OpenFacebook()
        {
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "facebook"});

            OpenUrl.Open("https://www.facebook.com/ExampleGamePage", true);
        }

        /// <summary>
        ///     Opens the official Twitter page in the default web browser.
        /// </summary>
        public static void OpenTwitter()
        {
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "twitter"});

            OpenUrl.Open("https://twitter.com/ExampleGamePage", true);
        }

        /// <summary>
        ///     Opens the official Steam page in the default web browser.
        /// </summary>
        public static void OpenSteam()
        {
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "steam"});

            // Steam passes false like the forum, yet still logs an event.
            OpenUrl.Open("https://steamcommunity.com/app/000000", false);
        }

        /// <summary>
        ///     Opens the official Reddit page in the default web browser.
        /// </summary>
        public static void OpenReddit()
        {
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "reddit"});

            OpenUrl.Open("https://www.reddit.com/r/ExampleGamePage/", true);
        }

        /// <summary>
        ///     Opens the community Wiki in the default web browser.
        /// </summary>
        public static void OpenWiki()
        {
            // Every event uses the same name and tells links apart only by the "type" value.
            AnalyticLogger.LogCustomEventWithData(EventName.OpenedSocialMediaPage,
                new[] {"type", "wiki"});

            OpenUrl.Open("https://wiki.game.example/", true);
        }
    }
}
