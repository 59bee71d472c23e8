/*
 * Fills reader image slots with pictures fetched by URL, downloading each distinct source only
 * once. DataPicture.Spawn clones an Image template and looks its source up in
 * SpriteFinder.Retrieved. A new source gets a Retrieval, which starts the download at once and
 * holds the image until a sprite exists. A source seen before just hands its image to the existing
 * Retrieval. SpriteFinder.ClearOut deactivates every Retrieval, destroys the sprites and empties
 * the cache, so later Spawns start new downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class Retrieval
    {
        private readonly string _url;
        /// <summary>
        /// Images waiting for the sprite. The list is emptied once the sprite is applied; later
        /// images are served directly by AddImage.
        /// </summary>
        private List<Image> _imagesServed { get; } = new List<Image>();
        public Sprite Sprite;
        /// <summary>
        /// Becomes false in ClearOut. Every later step checks it, so a download that finishes after
        /// the clear-out changes nothing.
        /// </summary>
        private bool Active = true;

        private static LoaderSimple<Sprite> _gifTex = new LoaderSimple<Sprite>("gif");

        public Retrieval(string url, Image image)
        {
            _url = url;
            _imagesServed.Add(image);
            // The coroutine starts inside the constructor, so building a Retrieval always begins
            // fetching.
            CoroutineLaunch.StartThisCoroutine(DownloadAndApplyImage());
        }

        private IEnumerator DownloadAndApplyImage()
        {
            if (Active)
            {
                // Any URL containing ".gif" skips the download and gets the shared "gif" sprite
                // instead.
                if (_url.Contains(".gif"))
                {
                    ApplySprite(_gifTex.Get());
                }
                else
                {
                    using (var www = new WWW(_url))
                    {
                        yield return www;

                        // Checked again after the yield because ClearOut may have run while the
                        // request was in flight.
                        if (Active)
                        {
                            if (www.isDone && string.IsNullOrEmpty(www.error))
                            {
                                var t = www.texture;
                                // The pixels-per-unit value scales with width, so every picture
                                // comes out 4.5 units wide. For example, a 900-pixel texture gets
                                // 200 pixels per unit, and 900 / 200 = 4.5.
                                ApplySprite(Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100 * (t.width / 450f)));
                            }
                        }
                    }
                }
            }
        }

        private void ApplySprite(Sprite sprite)
        {
            if (Active)
            {
                Sprite = sprite;

                foreach (var image in _imagesServed)
                {
                    // Null checks skip destroyed Image components.
                    if (image != null)
                    {
                        image.sprite = Sprite;
                    }
                }
                _imagesServed.Clear();
            }
        }

        public void AddImage(Image image)
        {
            if (Active)
            {
                // Once the sprite exists, late arrivals get it immediately instead of being
                // queued.
                if (Sprite != null)
                {
                    image.sprite = Sprite;
                }
                else
                {
                    _imagesServed.Add(image);
                }
            }
        }

        public void ClearOut()
        {
            Active = false;
            if (Sprite != null)
            {
                UnityEngine.Object.Destroy(Sprite);
                Sprite = null;
            }

            _imagesServed.Clear();
        }
    }

    public static class SpriteFinder
    {
        /// <summary>
        /// Keyed by source URL, so the same URL in several articles shares one download and one
        /// sprite.
        /// </summary>
        public static Dictionary<string, Retrieval> Retrieved = new Dictionary<string, Retrieval>();

        public static void ClearOut()
        {
            foreach (var keyValuePair in Retrieved)
            {
                keyValuePair.Value.ClearOut();
            }
            Retrieved.Clear();
        }
    }

    public class DataPicture : IDataElement
    {
        private static ComponentLoader<Image> _header = new ComponentLoader<Image>("UiImage");
        public string Source { get; }

        private Image _image;

        public DataPicture(string source)
        {
            Source = source;
        }

        public void Spawn(RectTransform content)
        {
            _image = _header.InstantiateACopyUi(content as Transform);
            _image.transform.localScale = Vector3.one;

            Retrieval retrieval;
            if (SpriteFinder.Retrieved.TryGetValue(Source,out retrieval))
            {
                retrieval.AddImage(_image);
            }
            else
            {
                SpriteFinder.Retrieved.Add(Source, new Retrieval(Source,_image));
            }
        }

        private IEnumerator DownloadAndApplyImage()
        {
            using (var www = new WWW(Source))
            {
                yield return www;

                if (www.isDone)
                {
                    var t = www.texture;
                    _image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100 * (t.width / 450f));
                }
            }
        }

        public override String ToString()
        {
            return "PIC: " + Source;
        }
    }
}
