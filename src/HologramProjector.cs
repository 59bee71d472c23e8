/*
 * Drives a decorative block that projects a downloaded image and an optional line of text onto a
 * floating plane, carried along with the block. BlockStart builds the plane and text from a prefab
 * copy and links every HoloData setting to a handler. Most handlers end in
 * HologramSupportModified, which reapplies mirroring, scale, text placement, position, rotation
 * and visibility from the current HoloData values. Width, height and the ratio lock share the
 * _ignoreSizeChange flag so that setting one size from the other does not loop. SetExtraInfo loads
 * saved values in a fixed order and then reapplies them. When the image download finishes,
 * ApplyTexture shows the plane.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.UrlLoading;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using static SeltaVel.Ui.Layouts.TogglesFtD;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
    /// The custom block type you are adding
    /// </summary>
    public class HologramProjector : Block
    {
        public const int MIN_FONT_SIZE = 10;

        public const int MAX_FONT_SIZE = 10000;

        /// <summary>
        /// Maps each Slopes value, by its integer index, to an angle in degrees. The static
        /// constructor fills it, and SetElevationSlope and SetAzimuthSlope read it.
        /// </summary>
        private static readonly float[] ANGLES_CORRESPONDING_TO_SLOPES;

        private readonly IList<OneToggleFtD> m_SlopesToggles = TogglesFtD.AutoGenerateToggles<Slopes>();
        private readonly IList<OneToggleFtD> m_HorizontalAlignmentToggles = TogglesFtD.AutoGenerateToggles<TextAlignment>();
        private readonly IList<OneToggleFtD> m_VerticalAlignmentToggles = TogglesFtD.AutoGenerateToggles<VerticalTextAlignment>();


        private ICarriedObjectReference m_HologramObject;
        public MeshRenderer m_MR = null;
        public Material m_MR_Material = null;
        private MeshFilter m_MF = null;

        public MeshRenderer m_TextMR = null;
        public Material m_TextMR_Material = null;

        private TextMesh _textMesh = null;

        private float _textDepth = -0.01f;

        /// <summary>
        /// Holds one UV per mesh vertex, 8 in all. MirrorHologram rewrites the u values and pushes
        /// the list back to the mesh.
        /// </summary>
        private List<Vector2> m_UVs = new List<Vector2>(8);

        // Work around, loading the images requires a copy of the entity from elsewhere.
        private UrlImage m_TheHologram = new UrlImage();

        public HoloData HoloData { get; set; } = new HoloData(1);

        public Slopes CurrentElevationSlope = Slopes.Block;

        public Slopes CurrentAzimuthSlope = Slopes.Block;

        /// <summary>
        /// While true, OnWidthModified and OnHeightModified return at once, so one size can be set
        /// from the other without the paired callback changing it back.
        /// </summary>
        protected bool _ignoreSizeChange = false;

        public static ILocFile _locFile = Loc.GetFile("Decor_HologramProjector");




        /// <summary>
        /// Fills the first half of the table with rise-over-run slopes, starting at 1/4 and growing
        /// toward the middle, turned into angles from -90. It mirrors each angle with its sign
        /// flipped into the matching slot from the end and puts 0 in the middle slot. For a
        /// nine-value enum as an example: i=0 gives atan(1/4) ≈ 14.04° − 90 = −75.96 and slot 8
        /// gets +75.96. Then i=1 gives −71.57, i=2 gives −63.43 and i=3 gives −45, and slot 4 is 0.
        /// </summary>
        static HologramProjector()
        {
            int slopeCount = Enum.GetValues(typeof(Slopes)).Length;

            int numerator = 4;
            int denominator = 1;

            ANGLES_CORRESPONDING_TO_SLOPES = new float[slopeCount];
            for (int i = 0; i <= slopeCount / 2; ++i)
            {
                if (i <= slopeCount / 2 - 1)
                    ANGLES_CORRESPONDING_TO_SLOPES[i] = Angles.FixRot180To180((float) Math.Atan((double) denominator / (double) numerator) * Mathf.Rad2Deg - 90f);
                else
                    ANGLES_CORRESPONDING_TO_SLOPES[i] = 0;

                // The numerator falls through the first quarter of the indices and the denominator
                // rises after it, so the ratio moves 1/4, 1/3, 1/2, 2/2 and so on.
                if (i <= slopeCount / 2 - 1)
                {
                    if (i < slopeCount / 2 / 2)
                        numerator--;
                    else if (i >= slopeCount / 2 / 2)
                        denominator++;

                    ANGLES_CORRESPONDING_TO_SLOPES[slopeCount - i - 1] = -ANGLES_CORRESPONDING_TO_SLOPES[i];
                }
            }
        }
        // Blocks which are destroyed by constructs are handled by the StateChanged method along with blocks which have been detached from the construct.
       public override void BlockStart()
        {
            // The shader property id is shared by all instances. It is looked up once, before the
            // light-effect callback below can use it.
            if (_lightingId == -1)
            {
                _lightingId = Shader.PropertyToID("_Lighting");
            }
            base.BlockStart();
            // The prefab copy carries the plane and text objects, found below by the child names
            // "Image" and "Text". It is created at the block's world pose and is not allowed to
            // shrink.
            m_HologramObject = CarryThisWithUs(R_Blocks.HologramProjector.InstantiateACopy(GameWorldPosition, GameWorldRotation));
            m_HologramObject.AllowShrinking = false;

            var m_HologramImage = m_HologramObject.ObjectItself.transform.Find("Image").gameObject;
            m_MR = m_HologramImage.GetComponent<MeshRenderer>();
            m_MF = m_HologramImage.GetComponent<MeshFilter>();
            // The image stays hidden until ApplyTexture receives a texture that is not null.
            m_MR.enabled = false;
            m_MF.mesh = CreateHologramMesh();

            // Renderer.material gives this renderer its own material instance, so colour and
            // lighting changes affect only this hologram. StateChanged destroys that instance.
            m_MR_Material = m_MR.material;
            // The download callback is set before any Url value is assigned, so a finished
            // download always has somewhere to go.
            m_TheHologram.fnOnDownload = ApplyTexture;

            var textObject = m_HologramObject.ObjectItself.transform.Find("Text").gameObject;
            _textMesh = textObject.GetComponent<TextMesh>();
            m_TextMR = _textMesh.GetComponent<MeshRenderer>();
            m_TextMR_Material = m_TextMR.material;
            _textMesh.text = "";


            // Initializing text alignment.
            UpdateHorizontalAlignment(HoloData.TextHorizontalAlignment.Us);
            UpdateVerticalAlignment(HoloData.TextVerticalAlignment.Us);

            // Calls function to initialize calculations used to orient hologram.
            HologramSupportModified();

            // Adds callbacks for events
            HoloData.UpShift.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.RightShift.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.Elevation.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.Azimuth.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.Rotation.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.Range.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.Width.SetChangeAction((newValue, oldValue, type) => OnWidthModified(newValue), false);
            HoloData.Height.SetChangeAction((newValue, oldValue, type) => OnHeightModified(newValue), false);
            HoloData.IsMirrored.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.IsTextMirrored.SetChangeAction((newValue, oldValue, type) => HologramSupportModified(), false);
            HoloData.IsRatioLockedToImage.SetChangeAction((newValue, oldValue, type) => OnLockRatioModified(newValue), false);

            HoloData.HologramColor.SetChangeAction((newValue, oldValue, type) => SetHologramColor(newValue), false);
            HoloData.TextColor.SetChangeAction((newValue, oldValue, type) => SetTextColor(newValue), false);

            // Turning the hologram on or off only toggles the carried object, without the full
            // recalculation.
            HoloData.IsOn.SetChangeAction((newValue, oldValue, type) => m_HologramObject.SetActive(newValue), false);

            // Unlike the other registrations, this one passes true as the second argument.
            HoloData.ImageLightEffect.SetChangeAction((newValue, oldValue, type) => SetLightEffect(newValue), true);

            HoloData.Url.SetChangeAction((s, sold, type) => m_TheHologram.SetUrl(s), false);
            HoloData.TextToDisplay.SetChangeAction((s, sold, type) => SetTextToDisplay(s), false);
            HoloData.TextHorizontalAlignment.SetChangeAction((newValue, oldValue, Type) => UpdateHorizontalAlignment(newValue), false);
            HoloData.TextVerticalAlignment.SetChangeAction((newValue, oldValue, Type) => UpdateVerticalAlignment(newValue), false);
            HoloData.FontSize.SetChangeAction((newValue, oldValue, Type) => SetFontSize(newValue), false);
            HoloData.IsBold.SetChangeAction((newValue, oldValue, Type) => SetIsBold(newValue), false);
            HoloData.IsItalic.SetChangeAction((newValue, oldValue, Type) => SetIsItalic(newValue), false);
            
        }

        public override void FinalOptionalInitialisationStage()
        {
            base.FinalOptionalInitialisationStage();
            // Registered in this later stage rather than in BlockStart, also with true as the
            // second argument.
            HoloData.IsBlockDisplayed.SetChangeAction((newValue, oldValue, type) => SetDisplayBlock(newValue), true);
        }

        /// <summary>
        /// Stores the chosen slope and sets Elevation to the angle in the slope table. Setting it
        /// fires the Elevation change action and so re-orients the hologram.
        /// </summary>
        public void SetElevationSlope(Slopes NewElevationSlope)
        {
            CurrentElevationSlope = NewElevationSlope;
            HoloData.Elevation.Us = ANGLES_CORRESPONDING_TO_SLOPES[(int)NewElevationSlope];
        }

        public void SetAzimuthSlope(Slopes NewAzimuthSlope)
        {
            CurrentAzimuthSlope = NewAzimuthSlope;
            HoloData.Azimuth.Us = ANGLES_CORRESPONDING_TO_SLOPES[(int)NewAzimuthSlope];
        }


        /// <summary>
        /// Set hologram's color.
        /// </summary>
        /// <param name="newColor"></param>
        private void SetHologramColor(Color newColor)
        {
            m_MR_Material.color = newColor;
        }

        private static int _lightingId = -1;
        /// <summary>
        /// The stored effect is divided by 100 before it reaches the shader. For example, 50
        /// becomes 0.5 for _Lighting.
        /// </summary>
        private void SetLightEffect(float newLightEffect)
        {
            m_MR_Material.SetFloat(_lightingId, newLightEffect/100);
        }

        /// <summary>
        /// Show or hide the block.
        /// </summary>
        /// <param name="displayBlock"></param>
        public void SetDisplayBlock(bool displayBlock)
        {
            // true calls NoLongerInMeshMaker and false calls InMeshMaker.
            if (displayBlock)
                NoLongerInMeshMaker();
            else
                InMeshMaker();
        }
        
        private void SetTextColor(Color newColor)
        {
            m_TextMR_Material.color = newColor;
        }

        /// <summary>
        /// Keeps the TextMesh font size between 100 and 500 and puts the rest of the scale into
        /// characterSize. In every band, fontSize × characterSize equals newValue × 0.05. For
        /// example, 50 gives 100 × 0.025 = 2.5, 200 gives 200 × 0.05 = 10 and 1000 gives 500 × 0.1
        /// = 50. The visible size therefore grows in step with the value, with no jump at 100 or
        /// 500.
        /// </summary>
        private void SetFontSize(int newValue)
        {
            if (newValue < 100f)
            {
                _textMesh.fontSize = 100;
                _textMesh.characterSize = newValue * 0.0005f;
            }
            else if (newValue < 500f)
            {
                _textMesh.fontSize = newValue;
                _textMesh.characterSize = 0.05f;
            }
            else
            {
                _textMesh.fontSize = 500;
                _textMesh.characterSize = newValue / 10000f;
            }
        }

        /// <summary>
        /// Bold and italic share one fontStyle field, so each setter reads the other flag to keep
        /// it.
        /// </summary>
        private void SetIsItalic(bool newValue)
        {
            if (newValue)
                _textMesh.fontStyle = HoloData.IsBold ? FontStyle.BoldAndItalic : FontStyle.Italic;
            else
                _textMesh.fontStyle = HoloData.IsBold ? FontStyle.Bold : FontStyle.Normal;
        }

        private void SetIsBold(bool newValue)
        {
            if (newValue)
                _textMesh.fontStyle = HoloData.IsItalic ? FontStyle.BoldAndItalic : FontStyle.Bold;
            else
                _textMesh.fontStyle = HoloData.IsItalic ? FontStyle.Italic : FontStyle.Normal;
        }

        /// <summary>
        /// Places the text pivot at the left edge, right edge or centre of the unit plane, in local
        /// x of −0.5, 0.5 or 0. It keeps y and sets z to the current text depth.
        /// </summary>
        private void UpdateHorizontalAlignment(TextAlignment newValue)
        {
            switch (newValue)
            {
                case TextAlignment.Left:
                    _textMesh.transform.localPosition = new Vector3(-.5f, _textMesh.transform.localPosition.y, _textDepth);
                    break;
                case TextAlignment.Right:
                    _textMesh.transform.localPosition = new Vector3(.5f, _textMesh.transform.localPosition.y, _textDepth);
                    break;
                default:
                    _textMesh.transform.localPosition = new Vector3(0f, _textMesh.transform.localPosition.y, _textDepth);
                    break;
            }
            // When the text is mirrored, 2 − value swaps Left (0) and Right (2) and leaves Center
            // (1), because the flipped x scale reverses reading direction.
            _textMesh.alignment = HoloData.IsTextMirrored ? (TextAlignment)(2 - (int)newValue) : newValue;

            // Applying text anchor.
            _textMesh.anchor = (TextAnchor)((int)(HoloData.IsTextMirrored ? (TextAlignment)(2 - (int)newValue) : newValue) + (int)HoloData.TextVerticalAlignment.Us * 3);
        }

        /// <summary>
        /// Moves the text pivot to the top, bottom or middle of the plane, keeping x and depth. It
        /// then rebuilds the anchor from the new row and the current, possibly mirrored, column.
        /// </summary>
        private void UpdateVerticalAlignment(VerticalTextAlignment newValue)
        {
            switch (newValue)
            {
                case VerticalTextAlignment.Top:
                    _textMesh.transform.localPosition = new Vector3(_textMesh.transform.localPosition.x, .5f, _textDepth);
                    break;
                case VerticalTextAlignment.Bottom:
                    _textMesh.transform.localPosition = new Vector3(_textMesh.transform.localPosition.x, -.5f, _textDepth);
                    break;
                default:
                    _textMesh.transform.localPosition = new Vector3(_textMesh.transform.localPosition.x, 0f, _textDepth);
                    break;
            }

            // Applying text anchor.
            _textMesh.anchor = (TextAnchor)((int)newValue * 3 + (int)(HoloData.IsTextMirrored ? (TextAlignment)(2 - (int)HoloData.TextHorizontalAlignment.Us) : HoloData.TextHorizontalAlignment.Us));
        }

        /// <summary>
        /// This callback is called in reaction to the simulation on this block changing - either when the block is placed or removed,
        /// or when the parent construct is destroyed.
        /// You need to override this method, except when creating a BlockPlacer
        /// </summary>
        public override void StateChanged(IBlockStateChange change)
        {
            // The base class runs first, and the steps below react to the same change.
            base.StateChanged(change);

            if (change.IsPermanentlyRemovedOrConstructDestroyed)
            {
                // Only permanent removal or the loss of the construct frees the image, the
                // material instances, the created mesh and the TextMesh component. Other state
                // changes leave them alive.
                m_TheHologram.DestroyImage();

                // Destroys textures (because of where they were created) after the hologram is removed.
                Object.Destroy(m_MR_Material);
                Object.Destroy(m_MF.mesh);
                Object.Destroy(m_TextMR_Material);
                Object.Destroy(_textMesh);
            }

            if (change.IsAvailableToConstruct)
            {
                {
                    // Registers the block in the construct's projector store while it is available
                    // and removes it when it is lost. The two checks are separate, so both can act
                    // on one change.
                    MainConstruct.iBlockTypeStorage.HologramProjectorStore.Add(this);
                }
            }

            if (change.IsLostToConstructOrConstructLost)
            {
                {
                    MainConstruct.iBlockTypeStorage.HologramProjectorStore.Remove(this);
                }
            }

        }

        /// <summary>
        /// Turning the lock on fits the current size to the image's aspect ratio, and only when an
        /// image has loaded. Turning it off changes nothing. The new height is the average of the
        /// old height and the height the current width would need. For example, a 200×100 image has
        /// ratio 2, so a 4×4 hologram gets height (4 + 4/2)/2 = 3 and width 6.
        /// </summary>
        public void OnLockRatioModified(bool newState)
        {
            if (newState && null != m_TheHologram.Asset) // Enabling lock.

            {
                float textureRatio = (float)m_TheHologram.Asset.width / (float)m_TheHologram.Asset.height;
                float currentScaleRatio = (HoloData.Width.Us / HoloData.Height.Us);
                if (!Mathf.Approximately(currentScaleRatio, textureRatio)) // Attempting to be close to the previous size while setting a ratio.
                {
                    // The flag keeps the Height and Width callbacks from adjusting each other
                    // while both are being set. One full recalculation follows.
                    _ignoreSizeChange = true;
                    HoloData.Height.Us = (HoloData.Height.Us + (HoloData.Width.Us / textureRatio)) / 2;
                    HoloData.Width.Us = HoloData.Height.Us * textureRatio;
                    _ignoreSizeChange = false;
                }
                HologramSupportModified();
            }
        }

        public void OnWidthModified(float newWidth)
        {
            if (_ignoreSizeChange)
                return;
            // With the lock on and an image loaded, the height follows the width. For example, a
            // 300×150 image with width 5 gives height 2.5.
            if (null != m_TheHologram.Asset && HoloData.IsRatioLockedToImage.Us)
            {
                _ignoreSizeChange = true;
                HoloData.Height.Us = HoloData.Width / ((float)m_TheHologram.Asset.width / (float)m_TheHologram.Asset.height);
                _ignoreSizeChange = false;
            }
            HologramSupportModified();

        }

        public void OnHeightModified(float newHeight)
        {
            if (_ignoreSizeChange)
                return;
            // Mirror of OnWidthModified: the width follows the height. For example, a 300×150
            // image with height 2 gives width 4.
            if (null != m_TheHologram.Asset && HoloData.IsRatioLockedToImage.Us)
            {
                _ignoreSizeChange = true;
                HoloData.Width.Us = HoloData.Height * ((float)m_TheHologram.Asset.width / (float)m_TheHologram.Asset.height);
                _ignoreSizeChange = false;
            }
            HologramSupportModified();
        }

        /// <summary>
        /// Reapplies every geometric setting at once, so any single change leaves the plane, the
        /// text and the visibility consistent.
        /// </summary>
        public void HologramSupportModified()
        {
            MirrorHologram();

            // Horizontal text alignment also require recalculation if size ratio changes.
            UpdateHorizontalAlignment(HoloData.TextHorizontalAlignment);

            // Applies the new local position and size.
            m_HologramObject.SetScale(new Vector3(HoloData.Width, HoloData.Height, 1f));
            // Dividing by Width and Height cancels the parent's scale, so the text keeps its
            // proportions whatever the plane's size. A negative x flips the text when it is
            // mirrored.
            _textMesh.transform.localScale = new Vector3((HoloData.IsTextMirrored ? -1 : 1)/HoloData.Width, 1/HoloData.Height, 1f);
            // Unmirrored text sits 0.01 toward −z, the side the front normals face. Mirrored text
            // moves to +0.01 on the back side.
            _textDepth = HoloData.IsTextMirrored ? .01f : -.01f;
            _textMesh.transform.localPosition = new Vector3(_textMesh.transform.localPosition.x, _textMesh.transform.localPosition.y, _textDepth);
            // Range is measured from half a unit out along local z. Right and up shifts move the
            // plane within its own frame.
            m_HologramObject.SetLocalPosition(new Vector3(HoloData.RightShift, HoloData.UpShift, HoloData.Range + .5f));
            // Elevation, azimuth and rotation become Euler angles about x, y and z in that order.
            m_HologramObject.SetLocalRotation(Quaternion.Euler(HoloData.Elevation, HoloData.Azimuth, HoloData.Rotation));
            m_HologramObject.SetActive(HoloData.IsOn.Us);
        }
        public void SetTextToDisplay(string NewText)
        {
            _textMesh.text = NewText;

            // Shows the text overlay if it's being added, and hides it if it's being removed.
            if (m_TextMR.enabled != !string.IsNullOrEmpty(NewText))
                m_TextMR.enabled = !string.IsNullOrEmpty(NewText);
        }

        /// <summary>
        /// Sets the block to it's initial state.
        /// The order of the block extra states MUST be the same as when writing the extra state!!
        /// </summary>
        /// <param name="v"></param>
        public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
        {
            base.SetExtraInfo(v);
            // The first section holds booleans and floats. Its element count tells which fields
            // were saved: 9 or more loads power, range, shifts, size and angles, and 10 or more
            // also loads the mirror flag. A shorter section leaves those fields at their current
            // values.
            if (v.FindDelimiterAndSpoolToIt(DelimiterType.FirstNonExtraSimulationParameter))
            {
                int firstFloat = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.FirstNonExtraSimulationParameter);
                if (firstFloat >= 9)
                {
                    HoloData.IsOn.Us = v.GetNextBool();
                    HoloData.Range.Us = v.GetNextFloat();
                    HoloData.RightShift.Us = v.GetNextFloat();
                    HoloData.UpShift.Us = v.GetNextFloat();
                    HoloData.Width.Us = v.GetNextFloat();
                    HoloData.Height.Us = v.GetNextFloat();
                    HoloData.Azimuth.Us = v.GetNextFloat();
                    HoloData.Elevation.Us = v.GetNextFloat();
                    HoloData.Rotation.Us = v.GetNextFloat();
                }

                if (firstFloat >= 10)
                {
                    HoloData.IsMirrored.Us = v.GetNextBool();
                }
            }

            // The string section holds the image URL as its first entry when it has at least one
            // element.
            if (v.FindDelimiterAndSpoolToIt(DelimiterType.FirstExtraSimulationParameter))
            {
                int firstString = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.FirstExtraSimulationParameter);


                if (firstString >= 1)
                    HoloData.Url.Us = v.GetNextString();
            }
            else
            {
                int firstString = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.FirstExtraSimulationParameter);
                if (firstString >= 1)
                    HoloData.Url.Us = v.GetNextString();
            }


            // The values were set one by one, each possibly firing its own handler, so one final
            // pass applies them all together.
            HologramSupportModified();
            
        }
        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Hologram projector"), _locFile.Get("SpecialDescription", "Can project an image"));
            tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToModify", "<Press <<Q>> to modify the projected image>"));
        }
        /// <summary>
        /// Callback when secondary to show up.
        /// NB This can be called client side and servers side for ALL blocks of this type!!
        /// </summary>
        /// <param name="T"></param>
        public override void Secondary(Transform T)
        {
            // Opens the editing window for this block. It is created fresh on each call.
            new HologramUI(this).ActivateGui();
        }

        /// <summary>
        /// Callback from UrlImage. Used to apply the texture to the hologram object.
        /// </summary>
        /// <param name="tex">Hologram's texture.</param>
        public void ApplyTexture(Texture tex)
        {
            // The download can finish after the block is gone, so the texture is applied only
            // while the block is alive and not deleted.
            if (IsAlive && IsNotDeleted)
            {
                // Set the hologram material's texture.
                m_MR_Material.mainTexture = tex;

                // Shows the image if the texture exists, and hides it only if is null.
                m_MR.enabled = null != tex;
            }
        }

        /// <summary>
        /// Horizontal mirroring is done by swapping the u coordinates, not by scaling the plane.
        /// Even-index vertices, the left corners, get u = 1 when mirrored and 0 when not, and
        /// odd-index vertices get the opposite.
        /// </summary>
        private void MirrorHologram()
        {
            float mirroringValue = HoloData.IsMirrored ? 1f : 0f;

            // If the mirrored x coordinate is the same as the one at 0, no change is needed.
            if (m_UVs[0].x == mirroringValue)
                return;

            int j = 0;

            for (int i = 0; i < 4; ++i)
            {
                // j advances by 2 on each pass, covering all 8 UVs.
                m_UVs[j] = new Vector2(mirroringValue, m_UVs[j].y);
                j++;
                m_UVs[j] = new Vector2(1f - mirroringValue, m_UVs[j].y);
                j++;
            }

            // The list is written back to the mesh, because changing m_UVs alone does not change
            // the rendered UVs.
            m_MF.mesh.SetUVs(0, m_UVs);
        }

        // Create hologram plane mesh.
        private Mesh CreateHologramMesh()
        {
            // The plane is a unit square centred on the origin. Size and placement come from the
            // carried object's scale, position and rotation set in HologramSupportModified.
            var hologramMesh = new Mesh();
            hologramMesh.name = "Hologram";

            hologramMesh.Clear();

            // A plane with 2 triangles, consisting of 4 vertices.
            var vertices = new List<Vector3>
            {
                // We use scales to change size.
                // We use rotation to up it and shift it.
                // Front face
                new Vector3(-.5f, -.5f, 0f),
                new Vector3(.5f, -.5f, 0f),
                new Vector3(-.5f, .5f, 0f),
                new Vector3(.5f, .5f, 0f),
                // Back face
                new Vector3(-.5f, -.5f,0f),
                new Vector3(.5f, -.5f,0f),
                new Vector3(-.5f, .5f,0f),
                new Vector3(.5f, .5f,0f)
            };
            hologramMesh.SetVertices(vertices);

            // The back triangles use the same positions with the opposite winding. With their
            // forward normals, this makes the image visible from both sides.
            var triangles = new List<int>();
            // x---x
            // | / |
            // x---x
            triangles.AddRange(new[]
            {
                0, 2, 1,
                2, 3, 1
            });
            // Back side of the texture.
            triangles.AddRange(new[]
            {
                4, 5, 6,
                6, 5, 7
            });

            hologramMesh.SetTriangles(triangles, 0);

            var normals = new List<Vector3>
            {
                // Front side.
                Vector3.back,
                Vector3.back,
                Vector3.back,
                Vector3.back,
                // Back side (can seen on the back side of the block).
                Vector3.forward,
                Vector3.forward,
                Vector3.forward,
                Vector3.forward,
            };
            hologramMesh.SetNormals(normals);

            // Takes the entire texture for this face, and mirrors it on each side/faces (Front and back)
            m_UVs.Clear();
            m_UVs.Add(new Vector2(0f, 0f));
            m_UVs.Add(new Vector2(1f, 0f));
            m_UVs.Add(new Vector2(0f, 1f));
            m_UVs.Add(new Vector2(1f, 1f));

            m_UVs.Add(new Vector2(0f, 0f));
            m_UVs.Add(new Vector2(1f, 0f));
            m_UVs.Add(new Vector2(0f, 1f));
            m_UVs.Add(new Vector2(1f, 1f));

            // The eight UVs match the eight vertices in order, with u = 0 on the left corners.
            // MirrorHologram relies on this layout.
            hologramMesh.SetUVs(0, m_UVs);
            hologramMesh.RecalculateBounds();

            return hologramMesh;
        }
    }
