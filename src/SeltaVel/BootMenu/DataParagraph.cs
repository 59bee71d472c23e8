/*
 * Spawns a body paragraph by cloning the "Paragraph" Text template under the content transform,
 * setting its text and resetting its scale to one.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class DataParagraph : DataTextBase
    {
        private static ComponentLoader<Text> _header = new ComponentLoader<Text>("Paragraph");

        public DataParagraph(string toString) : base(toString)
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
