/*
 * Paints the player's own blocks with a chosen colour index, and opens a colour-picking GUI on
 * right click. Each click casts a 60-unit ray from the camera against the registered constructs.
 * If the first hit block is on the player's team, it is recoloured. When brushSize is above 1, a
 * flood fill also starts from the empty cell in front of the hit face and recolours blocks nearby.
 * GuiClosed and RightClick share a timestamp so that the GUI is not reopened just after it closes.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    using System;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Types;
    using SeltaVel.Effects.Creators.SimpleFlashes;
    using SeltaVel.GridCasts;
    using SeltaVel.Ui.Displayer;
    using UnityEngine;

    public class PaintSprayer : CharacterItem
    {
        public int colorIndex = 1;
        /// <summary>
        /// Radius of the flood fill in blocks. The value 1 paints only the hit block, because
        /// PaintMultipleBlocks runs only when this is above 1.
        /// </summary>
        public int brushSize = 1;
        private GridCasting _ourCaster = new GridCasting();
        /// <summary>
        /// Time of the last GuiClosed call. Starting at -1 lets the first right click open the GUI,
        /// since Time.time minus -1 is at least 1.
        /// </summary>
        private float _guiCloseTime = -1f;
        public override string PrimaryFunctionDescription
        {
            get
            {
                return _locFile.Get("String_PrimaryFunction", "Paint", true);
            }
        }
        public override string SecondaryFunctionDescription
        {
            get
            {
                return _locFile.Get("String_SecondaryFunction", "Select color", true);
            }
        }
        public MainConstruct GetConstructable()
        {
            return this.playerInterface.Get_LookC_CloseC();
        }
        public override void LeftClickContinuous()
        {
            this.TryToPaint();
        }
        public override void LeftClick()
        {
            this.TryToPaint();
        }
        public void TryToPaint()
        {
            Transform transform = CameraManager.GetSingleton().transform;
            this._ourCaster.Setup(transform.position, transform.forward, 60f, 1, false);
            this._ourCaster.ReturnLightBlocks = true;
            GridCastReturn gridCastReturn = this._ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);
            if (gridCastReturn.HitSomething)
            {
                Block blockHit = gridCastReturn.FirstHit.BlockHit;
                if (blockHit.OnPlayerTeam)
                {
                    this.PaintThisBlock(blockHit);
                    if (this.brushSize > 1)
                    {
                        // The hit point is pulled back 0.1 along the ray so that it rounds to the
                        // empty cell in front of the hit face rather than into the block. The fill
                        // must start from that cell.
                        this.PaintMultipleBlocks(blockHit, gridCastReturn.FirstHit.InPointGlobal - gridCastReturn.Direction * 0.1f);
                    }
                }
            }
            gridCastReturn.FinishedWithForNow();
        }
        public void PaintThisBlock(Block B)
        {
            B.SetColor(this.colorIndex);
        }
        public void GuiClosed()
        {
            this._guiCloseTime = Time.time;
        }
        public override void RightClick()
        {
            // Right clicks within 0.1 s of GuiClosed are ignored, so a click arriving just as the
            // GUI closes does not reopen it.
            if (Time.time - this._guiCloseTime > 0.1f)
            {
                new SprayCanGUI().ActivateGui(this, GuiActivateType.Replace);
            }
        }
        public override bool AreYouTwoHanded()
        {
            return true;
        }
        /// <summary>
        /// Breadth-first flood fill through empty cells, starting at globalPoint. A neighbour
        /// within the brush radius that holds a live block is coloured. A neighbour that does not
        /// is queued, so the fill spreads only through open space and paints only the blocks
        /// touching it. Each neighbour is handled once, tracked in a grid covering offsets -7 to +7
        /// from the origin on each axis.
        /// </summary>
        public void PaintMultipleBlocks(Block B, Vector3 globalPoint)
        {
            IAllConstructBlock construct = B.GetConstructableOrSubConstructable();
            Vector3i current = construct.AllBasicsRestricted.GlobalToLocalRounded(globalPoint);
            Vector3i neighbour = new Vector3i();
            Vector3i origin = current;
            Vector3i[] queue = new Vector3i[1000];
            int head = 0;
            int tail = 1;
            queue[0] = current;
            // A neighbour's squared distance from the origin must be below brushSize squared. With
            // brushSize 3 the limit is 9, so offset (2,2,0) at 8 is inside while (3,0,0) at 9 is
            // not.
            float maxSqrDistance = (float)(this.brushSize * this.brushSize);
            Vector3i[] directions = new Vector3i[]
            {
            Vector3i.forward,
            Vector3i.back,
            Vector3i.left,
            Vector3i.right,
            Vector3i.up,
            Vector3i.down
            };
            bool[,,] visited = new bool[15, 15, 15];
            Vector3i centre = new Vector3i(7, 7, 7);
            while (tail > head)
            {
                current = queue[head++];
                for (int i = 0; i < 6; i++)
                {
                    neighbour = current + directions[i];
                    if ((float)(neighbour - origin).sqrMagnitude < maxSqrDistance)
                    {
                        Vector3i offset = neighbour - origin;
                        if (!visited[centre.x + offset.x, centre.y + offset.y, centre.z + offset.z])
                        {
                            B = construct.AllBasicsRestricted.GetBlockViaLocalPosition(neighbour);
                            if (B != null && B.IsAlive)
                            {
                                B.SetColor(this.colorIndex);
                            }
                            else
                            {
                                queue[tail++] = neighbour;
                            }
                            visited[centre.x + offset.x, centre.y + offset.y, centre.z + offset.z] = true;
                        }
                    }
                }
            }
        }
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Items_PaintSprayer");
    }
}
