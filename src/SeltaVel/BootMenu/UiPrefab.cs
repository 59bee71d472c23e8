/*
 * Drives one news tile made from a fixed child hierarchy of background image, title and
 * description. Setters fill those children. Awake must run first, because it looks the children up
 * by path. The tile's button can open a URL, or toggle an in-place reader: the text block is
 * swapped for a scrollable panel, the width is widened to 500, and it is filled by spawning a
 * freshly fetched DataStore's elements. Toggling back restores the text and the cached width.
 */
using System;
using SeltaVel.Core.CSharp;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class UiPrefab : MonoBehaviour
    {
        private Image _backgroundImage;
        private Text  _title;
        private Text  _description;

        public void Awake()
        {
            // These fixed paths must exist in the prefab, or the lookups fail here.
            _backgroundImage = this.gameObject.transform.Find("Content/Background").GetComponent<Image>();
            _title           = this.gameObject.transform.Find("Content/Texts/Title").GetComponent<Text>();
            _description     = this.gameObject.transform.Find("Content/Texts/Description").GetComponent<Text>();
        }

        public Sprite Image
        {
            get
            {
                return _backgroundImage.sprite;
            }
            set
            {
                _backgroundImage.sprite = value;
            }
        }
        public void RelativeSize(float relativeSize)
        {
            var le = this.GetComponent<LayoutElement>();
            // Width is 100 layout units per unit of size, so 1.5 gives a minimum width of 150.
            le.minWidth = relativeSize * 100;
            transform.localScale = Vector3.one;
        }

        public void SetUrl(string merchUrl, bool forceWeb)
        {
            var btn = GetComponent<Button>();
            // Every call adds another listener, so calling it twice opens the URL twice per click.
            btn.onClick.AddListener(() => OpenThisUrl(merchUrl,forceWeb));
        }

        private void OpenThisUrl(string url, bool forceWeb)
        {
            Core.UnityCallbacks.OpenUrl.Open(url, forceWeb);
        }

        public void Title(String toString)
        {
            _title.text = toString;
        }

        public void Description(String toString)
        {
            _description.text = toString;
        }

        private bool _readerMode = false;
        private float _cacheOfMinWidth = 0f;

        public void ConfigureConversionToReaderView(Func<DataStore> getString)
        {
            var btn = GetComponent<Button>();
            btn.onClick.AddListener(() =>OnClickBeginReader(getString));
        }

        public void MockClick()
        {
            var btn    = GetComponent<Button>();
            btn.onClick.Invoke();
        }

        private void OnClickBeginReader(Func<DataStore> getString)
        {
            if (_readerMode)
            {
                // Leaving reader mode restores the width cached on entry and swaps the text block
                // back in.
                _readerMode                            = false;
                var le                                 = this.GetComponent<LayoutElement>();
                le.minWidth                            = _cacheOfMinWidth;
                transform.Find("Content/Texts").gameObject.SetActive(true);
                transform.Find("Content/Reader").gameObject.SetActive(false);
            }
            else
            {
                _readerMode                            = true;
                var le                                 = this.GetComponent<LayoutElement>();
                // The current width is cached so that leaving reader mode can restore it.
                _cacheOfMinWidth                       = le.minWidth;
                le.minWidth                            = 500;
                transform.Find("Content/Texts").gameObject.SetActive(false);

                transform.Find("Content/Reader").gameObject.SetActive(true);

                var readerRT = transform.Find("Content/Reader/Viewport/Content").GetComponent<RectTransform>();

                // Old elements are cleared first so that reopening the reader does not stack
                // duplicates.
                readerRT.DestroyChildren();

                // The delegate is invoked on every opening, so the article is rebuilt each time.
                var d = getString.Invoke();

                foreach (var element in d.Elements)
                {
                    element.Spawn(readerRT);
                }
            }
        }

        public void SetTexture(Texture2D tex)
        {
            var t = tex;
            // No pixels-per-unit value is passed, so Unity's default of 100 applies.
            Image = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// Defaults to the moment the tile was created unless set.
        /// </summary>
        public DateTime SortingDate { get; set; } = DateTime.Now;
    }
}
