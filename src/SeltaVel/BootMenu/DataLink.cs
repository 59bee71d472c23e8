/*
 * Turns a URL and a caption into a clickable button in a reader panel. Spawn clones a button
 * template and writes the caption into its child named "Text". It then wires the click to open the
 * URL.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.UnityCallbacks;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class DataLink : IDataElement
    {
        private static ComponentLoader<Button> _header = new ComponentLoader<Button>("UiLink");

        private readonly string _url;
        private readonly string _text;

        public DataLink(string url,string text)
        {
            _url = url;
            _text = text;
        }

        public void Spawn(RectTransform content)
        {
            var button = _header.InstantiateACopyUi(content as Transform);
            button.transform.Find("Text").GetComponent<Text>().text = _text;
            button.transform.localScale = Vector3.one;
            // Each Spawn call attaches a listener to its own fresh clone. Spawning the element
            // twice gives two buttons that both open the same URL.
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            OpenUrl.Open(_url, false);
        }
    }
}
