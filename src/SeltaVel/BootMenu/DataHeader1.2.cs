/*
 * Spawns a first-level heading by cloning the "Header1" Text template under the content transform,
 * filling it with the stored text and resetting its scale to one.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class DataHeader1 : DataTextBase
    {
        private static ComponentLoader<Text> _header = new ComponentLoader<Text>("Header1");

        public DataHeader1(string toString) : base(toString)
        {
        }

        public override void Spawn(RectTransform content)
        {
            var o = _header.InstantiateACopyUi(content as Transform);
            o.text = Text;
            o.transform.localScale = Vector3.one;
        }
    }
}
