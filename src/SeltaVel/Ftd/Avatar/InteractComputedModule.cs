/*
 * Each physics step, finds weapons, fire control computers and controller blocks within 8 units of
 * a followed transform and reports them to the control instance, which then drops distant entries.
 * Constructs are first filtered by a bounds test, then each block's world position is
 * distance-checked. The object destroys itself when the followed transform is gone.
 */
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json.Converters;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Avatar
{
    public class InteractComputedModule : MonoBehaviour
    {
        public void Setup(IscControl instance, Transform toFollow)
        {
            i_Control = instance;
            _toFollow = toFollow;
        }
        public void FixedUpdate()
        {
            if (_toFollow != null)
            {
                Search();
            }
            else
            {
                Destroy(gameObject);
            }
        }


        private void Search()
        {
            // Null and destroyed constructs are skipped before the bounds test, whose margin is
            // the negated range, -8.
            var l = from t in StaticConstructablesManager.constructables where t != null && t.Destroyed == false && t.AllBasicsRestricted.InBoundsGlobalMargin(_toFollow.position, -(int) _range) select t;

            foreach(var C in l)
            {
                SearchC(C);
            }

            //This acts as a clean up
            i_Control.RemoveDistant();
        }

        private void SearchC(MainConstruct C)
        {
            // Weapons are gathered from the construct and all nested subconstructs. Fire control
            // computers and controllers come only from the main construct's storage.
            SearchAllC(C);

            foreach(var l in C.iBlockTypeStorage.FireControlComputerStore.Blocks)
            {
                if (Vector3.Distance(l.GameWorldPosition, _toFollow.position) < _range)
                    i_Control.OnTrigEnter(l);
            }
            foreach (var l in C.iBlockTypeStorage.ControllerStore.Blocks)
            {
                if (Vector3.Distance(l.GameWorldPosition, _toFollow.position) < _range)
                    i_Control.OnTrigEnter(l);
            }
        }

        /// <summary>
        /// Recurses depth-first, so subconstruct weapons are reported before the parent's own.
        /// </summary>
        private void SearchAllC(AllConstruct C)
        {
            foreach(var SC in C.AllBasics.SubConstructList)
            {
                SearchAllC(SC);
            }

            foreach (var l in C.Weaponry.Weapons)
            {
                if (Vector3.Distance(l.GameWorldPosition, _toFollow.position) < _range)
                    i_Control.OnTrigEnter(l);
            }
        }

        private IscControl i_Control = null;
        private Transform _toFollow = null;
        private float _range = 8f;
    }
}
