/*
 * Header block that, when spawned into a content transform, instantiates a copy of the shared
 * Header1 text prefab, sets its text, and sets its scale to one.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class DataHeader1 : DataTextBase
    {
        public DataHeader1(string toString) : base(toString)
        {
        }

        private static ComponentLoader<Text> _header = new ComponentLoader<Text>("Header1");

        public override void Spawn(RectTransform content)
        {
            var textBlob =  _header.InstantiateACopyUi(content);
            textBlob.text = Text;
            textBlob.transform.localScale = Vector3.one;
        }
    }
}
