/*
 * Holds a faction's emblem choice and the large and small textures loaded from it; only the source
 * fields are serialized, because the textures are JsonIgnore. The constructor queues a callback on
 * the main thread. That callback makes 1x1 placeholder textures and then calls PostLoadInitiate,
 * which loads built-in textures by BuiltInIndex and, for a Web source, starts two coroutine
 * downloads that replace them later. Wherever an Emblem texture is set here, its Overriden partner
 * is set to the same texture.
 */
using System.Collections;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.World;
using Newtonsoft.Json;
using UnityEngine;


namespace SeltaVel.Ftd.Planets.Factions.Art
{
    public class FactionSpecificationFactionArt
    {
        public FactionArtSource eSource { get; set; }

        public int BuiltInIndex { get; set; }

        public string WebSourceLarge { get; set; }

        public string WebSourceSmall { get; set; }

        [JsonIgnore]
        public Texture2D EmblemLarge { get; set; }

        [JsonIgnore]
        public Texture2D EmblemSmall { get; set; }

        [JsonIgnore]
        public Texture2D OverridenEmblemLarge { get; set; }

        [JsonIgnore]
        public Texture2D OverridenEmblemSmall { get; set; }

        public FactionSpecificationFactionArt()
        {
            // Defaults are a built-in source at index 0. Texture work is queued to the main thread
            // rather than done here, since Unity textures are created on that thread.
            eSource = FactionArtSource.Builtin;
            BuiltInIndex = 0;
            WebSourceLarge = "http://emblems.example/faction-emblem.jpg";
            WebSourceSmall = "http://emblems.example/faction-emblem.jpg";
            GameEvents.Callbacks.DispatchToMainThread(new CreateFactionArtCallback(this));
        }

        public void PostLoadInitiate()
        {
            // If the built-in lookup throws SecurityException, the textures set before this call
            // stay in place, which are the 1x1 placeholders when called from the callback.
            if (eSource == FactionArtSource.Builtin)
            {
                try
                {
                    EmblemLarge = StaticInstantiables.GetTeamTexture(BuiltInIndex);
                    EmblemSmall = StaticInstantiables.GetTeamTextureSmall(BuiltInIndex);

                    OverridenEmblemLarge = EmblemLarge;
                    OverridenEmblemSmall = EmblemSmall;
                }
                catch (System.Security.SecurityException)
                {

                }
               
            }
            else
            {
                if (eSource == FactionArtSource.Web)
                {
                    // A Web source first shows the built-in texture for BuiltInIndex so something
                    // is visible until each download finishes; the large and small downloads
                    // complete independently.
                    EmblemLarge = StaticInstantiables.GetTeamTexture(BuiltInIndex);
                    EmblemSmall = StaticInstantiables.GetTeamTextureSmall(BuiltInIndex);

                    OverridenEmblemLarge = EmblemLarge;
                    OverridenEmblemSmall = EmblemSmall;

                    CoroutineLaunch.StartThisCoroutine(DownloadArt(this.WebSourceLarge, true));
                    CoroutineLaunch.StartThisCoroutine(DownloadArt(this.WebSourceSmall, false));
                }
            }
        }

        /// <summary>
        /// Main-thread work item that gives a new instance its placeholder textures before the real
        /// art is loaded.
        /// </summary>
        private class CreateFactionArtCallback : ICallback
        {
            private FactionSpecificationFactionArt _f;

            public CreateFactionArtCallback(FactionSpecificationFactionArt f)
            {
                _f = f;
            }

            public void Do()
            {
                try
                {
                    _f.EmblemLarge = new Texture2D(1, 1);
                    _f.EmblemSmall = new Texture2D(1, 1);

                    _f.OverridenEmblemLarge = _f.EmblemLarge;
                    _f.OverridenEmblemSmall = _f.EmblemSmall;
                }
                catch (System.Security.SecurityException)
                {

                }

                // This call sits outside the try, so the art is still loaded even if making the
                // placeholders threw SecurityException.
                _f.PostLoadInitiate();
            }
        }
        

        public void SetWebSourceLarge(string str)
        {
            // Only a changed URL starts a download; setting the same URL again does nothing.
            if (str != this.WebSourceLarge)
            {
                this.WebSourceLarge = str;

                CoroutineLaunch.StartThisCoroutine(DownloadArt(this.WebSourceLarge, true));
            }
        }

        public void SetWebSourceSmall (string str)
        {
            if (str != this.WebSourceSmall)
            {
                this.WebSourceSmall = str;

                CoroutineLaunch.StartThisCoroutine(DownloadArt(this.WebSourceSmall, false));
            }
        }

        /// <summary>
        /// Coroutine that yields the WWW request until it completes, then stores its texture in the
        /// large or small pair chosen by the flag; if two downloads for one slot overlap, whichever
        /// finishes last wins.
        /// </summary>
        public IEnumerator DownloadArt(string url, bool large)
        {
            // Start a download of the given URL
            var www = new WWW(url);
            // wait until the download is done
            if (www != null)
            {
                yield return www;

                // A null texture leaves the current emblem unchanged.
                if (www.texture != null)
                {
                    if (large)
                    {
                        EmblemLarge = www.texture;
                        OverridenEmblemLarge = EmblemLarge;
                    }
                    else
                    {
                        EmblemSmall = www.texture;
                        OverridenEmblemSmall = EmblemSmall;
                    }
                }

                
            }
        }
    }
}
