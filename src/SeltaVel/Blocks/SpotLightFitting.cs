/*
 * Builds a spotlight block from a light fitting: a base object that carries a bulb, with a spot
 * light and a short-range back light both attached under that bulb. ConfigureLight creates these
 * objects. After BlockStart, ApplyParameters is registered as the change action of SpotLightData.
 * From then on, a change to the cone, azimuth or elevation values, or a call to SetParameters2,
 * runs ApplyParameters, and in game it pushes those values onto the Unity objects. StateChanged
 * adds the block to the construct's spotlight store while it is available and removes it when it
 * is lost.
 */
using System;
using System.Collections.Generic;

using SeltaVel.Constructs;

using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;



using UnityEngine;


namespace SeltaVel.Blocks
{
    /// <summary>
    /// SPOTLIGHT FITTING
    /// </summary>
    public class SpotLightFitting : LightFitting
    {
        /// <summary>
        /// Shared by every instance and loaded once in the static constructor, so tooltip text
        /// lookups need no per-block setup.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        protected Transform m_SpotBulb = null;
        protected SeltaVel.Common.CarriedObjects.ICarriedObjectReference m_SpotBase = null;

        protected Light m_UnityBackLight = null;


        /// <summary>
        /// Each block gets its own cone, azimuth and elevation values, built with the fixed id 2.
        /// </summary>
        public SpotLightData SpotLightData { get; set; } = new SpotLightData(2);

        static SpotLightFitting()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Decor_SpotLightFitting");
        } 
        protected override float GuiHeight => 370;


        public override void BlockStart()
        {
            base.BlockStart();
            // Hooks ApplyParameters to this data, so a slider edit in the UI updates the light
            // without a separate refresh call.
            this.SpotLightData.SetChangeAction(ApplyParameters, false);
        }

        protected override void ConfigureLight()
        {
            // Spot light base

            m_SpotBase = CarryThisWithUs(1);
            // Takes the first sub-object of the item as the bulb and creates it only if its object
            // reference resolves; the mesh-paint list is passed only when that sub-object is
            // flagged to paint with the block.
            var spotBaseObj = item.SubObjects.SubObjects[0];
            var objDef = Configured.i.Objects.Find(spotBaseObj.ObjectReference.Reference, out var found);

            if (found)
            {
                var bulbObject = objDef.CreateObject(spotBaseObj.PaintWithBlock ? m_AllMeshesToPaint : null);
                // The bulb is parented under the carried base, so turning the base for azimuth
                // also turns the bulb, and the bulb's own local rotation adds elevation on top.
                bulbObject.transform.parent = m_SpotBase.ObjectItself.transform;
                bulbObject.transform.localPosition = spotBaseObj.LocalPosition;
                bulbObject.transform.localRotation = spotBaseObj.LocalRotation;

                m_SpotBulb = bulbObject.transform;
            }

            // Spot light

            var lightObj = R_Blocks.LightDirectionalFittingLight.InstantiateACopy(GameWorldPosition, GameWorldRotation,
                Vector3.zero, Quaternion.identity);

            lightObj.name = "Spot";
            // Parenting to the bulb makes the cone follow both the azimuth and the elevation
            // rotations set in UpdateLight.
            lightObj.transform.SetParent(m_SpotBulb);

            m_UnityLight = lightObj.GetComponent<Light>();

            m_UnityLight.type = LightType.Spot;
            m_UnityLight.renderMode = LightRenderMode.ForceVertex;
            m_UnityLight.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;

            // back light - prevent the directional light from being obstructed by the construct

            var backlightObj = R_Blocks.LightFittingLight.InstantiateACopy(GameWorldPosition, GameWorldRotation,
                Vector3.zero, Quaternion.identity);

            backlightObj.name = "BackSpot";
            backlightObj.transform.SetParent(m_SpotBulb);
            // Placed half a unit along the bulb's local Z with a range of 0.6, so its light
            // reaches only a little past its own position.
            backlightObj.transform.localPosition = new Vector3(0f, 0f, 0.5f);
            m_UnityBackLight = backlightObj.GetComponent<Light>();

            m_UnityBackLight.range = 0.6f;

            m_UnityBackLight.shadows = LightShadows.None;
            m_UnityBackLight.renderMode = LightRenderMode.ForceVertex;
            m_UnityBackLight.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
        }

        protected override void ApplyParameters()
        {
            base.ApplyParameters();

            // UpdateLight writes to the Unity light and transform objects, so it runs only when
            // IsInGame is true.
            if (SeltaVel.Core.Constants.Get.IsInGame)
                UpdateLight();
        }


        void UpdateLight()
        {
            m_UnityLight.spotAngle = SpotLightData.ConeAngle;

            // Azimuth turns the base about Y; elevation is negated about X because in Unity a
            // positive X rotation tilts forward down, so an ElevationAngle of 30 gives Euler(-30,
            // 0, 0) and aims the cone 30° upward.
            m_SpotBase.SetLocalRotation(Quaternion.Euler(0, SpotLightData.AzimuthAngle, 0));
            m_SpotBulb.localRotation = Quaternion.Euler(-SpotLightData.ElevationAngle, 0, 0);

            // Copies the main light's colour and intensity; an intensity of 0.1 or less, such as
            // 0.05, switches the back light off.
            m_UnityBackLight.enabled = LightData.Intensity > 0.1f;
            m_UnityBackLight.color = LightData.Color;
            m_UnityBackLight.intensity = LightData.Intensity;
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);

            if (change.IsAvailableToConstruct)
            {
                MainConstruct.iBlockTypeStorage.SpotLightFittingStore.Add(this);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.iBlockTypeStorage.SpotLightFittingStore.Remove(this);
            }
        }

        public override void Secondary(Transform T)
        {
            new SpotLightFittingUI(this).ActivateGui(GuiActivateType.Wait);
        }


        protected override void AppendToolTip(SeltaVel.Ui.Tips.ProTip tip)
        {
            base.AppendToolTip(tip);

            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Spotlight"), _locFile.Get("SpecialDescription", "Produce a cone of light"));
            tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToConfigure", "Press <<Q>> to configure"));
        }


        public override void SetParameters2(Vector4 parameters2)
        {
            // Vector4 order is x range, y cone angle, z azimuth, w elevation; ApplyParameters then
            // runs so the new values show at once.
            LightData.Range.Us = parameters2.x;
            SpotLightData.ConeAngle.Us = parameters2.y;
            SpotLightData.AzimuthAngle.Us = parameters2.z;
            SpotLightData.ElevationAngle.Us = parameters2.w;
            ApplyParameters();
        }
    }

    public class SpotLightData : SeltaVel.Core.Serialisation.Parameters.Prototypes.PrototypeSystem
    {
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(0, "###Decor_SpotLightFitting.Attribute_SpotlightConeAngle", "Spotlight cone angle {0}°", "The angle of the cone", 10, 140, 0.1f, 30)]
        public SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> ConeAngle { get; set; } = new SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>(30);

        [SeltaVel.Localisation.Widgets.LocalSliderScraped(1, "###Decor_SpotLightFitting.Attribute_AzimuthAngle", "Azimuth angle {0}°", "The azimuth angle", -180, 180, 0.1f)]
        public SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> AzimuthAngle { get; set; } = new SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>(0);

        [SeltaVel.Localisation.Widgets.LocalSliderScraped(2, "###Decor_SpotLightFitting.Attribute_ElevationAngle", "Elevation angle {0}°", "The elevation angle", -89, 89, 0.1f)]
        public SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> ElevationAngle { get; set; } = new SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>(0);

        public SpotLightData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
