/*
 * Turns a right-mouse drag on the map into a PP built from the press and release positions,
 * drawing a line with a cross at each end while the button is held. CheckForOrder reads Unity's
 * per-frame button states, so it has to be called every frame with the mouse's game position.
 */
using SeltaVel.Core.Drawing;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class MapLineDrawer
    {
        private bool configuringOrder = false;
        
        private Vector3 orderPosition = Vector3.zero;
        
        private Vector3 mousePosition = Vector3.zero;
        
        public float CrossSizeInWorld = 50f;

        public PP CheckForOrder(Vector3 mouseGlobalPosition)
        {
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                orderPosition = mouseGlobalPosition;
                configuringOrder = true;
            }
            
            if (Input.GetKey(KeyCode.Mouse1))
            {
                mousePosition = mouseGlobalPosition;
                DrawOrder();
            }
            
            // A PP is returned only on the release that ends a drag begun here, using the last
            // position seen while the button was held.
            if (Input.GetKeyUp(KeyCode.Mouse1))
            {
                if (configuringOrder)
                {
                    configuringOrder = false;
                    return CreateOrder();
                }
            }

            return null;
        }

        private PP CreateOrder()
        {
            return new PP(orderPosition, mousePosition);
        }

        private void DrawOrder()
        {
            var vl = VectorLines.i.Current;
        
            var orderOnMap = (MapToWorld.GameToGameOnMap(orderPosition));
            var mouseOnMap = (MapToWorld.GameToGameOnMap(mousePosition));
            
            vl.Line(orderOnMap, mouseOnMap, Color.cyan, 1f);
            
            // CrossSizeInWorld is converted by WorldScaleToGlobalScale so that the crosses match
            // the map's scale.
            var crossSize = MapToWorld.WorldScaleToGlobalScale(CrossSizeInWorld);
            
            vl.Cross(orderOnMap, Quaternion.identity, crossSize, Color.green, 2f);
            vl.Cross(mouseOnMap, Quaternion.identity, crossSize, Color.green, 2f);
        }
    }
}
