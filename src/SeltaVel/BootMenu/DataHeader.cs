/*
 * Spawns second- and third-level headings into a reader panel. Each Spawn clones a Text template
 * under the given content transform, copies the stored text into it and resets the clone's scale
 * to one.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.BootMenu
{
    public class DataHeader2 : DataTextBase
    {
        /// <summary>
        /// The field is static, so every DataHeader2 shares one loader for the "Header2" template
        /// instead of creating a loader per heading.
        /// </summary>
        private static ComponentLoader<Text> _header = new ComponentLoader<Text>("Header2");

        public DataHeader2(string toString): base(toString)
        {
        }

        public override void Spawn(RectTransform content)
        {
            var o   = _header.InstantiateACopyUi(content as Transform);
            o.text  = Text;
            // Resetting the scale keeps the clone at its natural size whatever scale the parenting
            // applied.
            o.transform.localScale = Vector3.one;
        }
    }

    public class DataHeader3 : DataTextBase
    {
        private static ComponentLoader<Text> _header = new ComponentLoader<Text>("Header3");

        public DataHeader3(string toString) : base(toString)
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
