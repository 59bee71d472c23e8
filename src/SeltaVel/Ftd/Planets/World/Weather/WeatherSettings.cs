using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Ftd.Planets.World.Areas;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Logger;
using System;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Environments.Specifications;
using System.Runtime.Serialization;
using SeltaVel.Core;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Weather
{
	/// <summary>
	/// A set of values, settings and flags.  Key to the weather is the area wide setting that everything else
	/// depends on.  This includes glow values, water vapour values, windspeed etc.
	/// 
	/// Extended on 24/7/18 to includes flags and values for wind speed, water movement etc
	/// </summary>
	public class WeatherSettings : IEnvironmentWeather
	{
		/// <summary>
		/// This is a cache filled lazily by CubemapReflection and not serialised, so it is reloaded
		/// after each load.
		/// </summary>
		[JsonIgnore] private Cubemap _cubemapReflection = null;

		public WeatherSettings()
		{
			// Property initialisers run before the constructor body, so these checks only matter
			// if the initialisers are changed.
			if (Name == null)
				Name = "";
			if (Description == null)
				Description = "";
		}
		
		/// <summary>
		/// Name of the setting
		/// </summary>
		public string Name { get; set; } = "";

		/// <summary>
		/// And its description
		/// </summary>
		public string Description { get; set; } = "";

		/// <summary>
		/// The time it takes the weather to lerp in. Currently not applied across some settings
		/// </summary>
		public float LerpTime { get; set; } = 40f;

		/// <summary>
		/// The cloud cover of the weather. 1 will be clear skies, 1 overcast
		/// </summary>
		public float ClarityFactor { get; set; } = 1f;

		/// <summary>
		/// The speed of waves
		/// </summary>
		public float WaveSpeed { get; set; } = 0.3f;

		/// <summary>
		/// The color modifier for water
		/// </summary>
		public Color WaterColorModifier { get; set; } = UnityEngine.Color.blue;

		/// <summary>
		/// The color modifier to be applied to the subsurface layer of water
		/// </summary>
		public Color SubsurfaceWaterColorModifier { get; set; } = UnityEngine.Color.blue;

		/// <summary>
		/// The color to be applied to the cpu ocean water material
		/// </summary>
		public Color CpuOceanWaterColorModifier { get; set; } = new Color(0,0,0,0);

		/// <summary>
		/// The amplitude of waves
		/// </summary>
		public float WaveAmplitude { get; set; } = 1f;

		/// <summary>
		/// The frequency of waves
		/// </summary>
		public float WaveFrequency { get; set; } = 0.3f;

		/// <summary>
		/// The chop of the waves. The bigger this is the chopper the wave toward the top and bottom.
		/// Used for bigger waves more often.
		/// </summary>
		public float WaveChop { get; set; } = 2f;

		/// <summary>
		/// The smoothness applied to the wave. The higher it is the smoother the wave. UNUSED
		/// </summary>
		public float WaveSmoothness { get; set; } = 2f;

		/// <summary>
		/// The depth at which foam will begin to appear on the water
		/// </summary>
		public float DeepFoamThreshold { get; set; } = 1000f;

		/// <summary>
		/// The hashtag associated with the song to be played when the player is in this weather
		/// </summary>
		public string SongHashTag { get; set; } = "";

		/// <summary>
		/// What is the ID of the setting
		/// </summary>
		public ObjectId Id { get; set; }
		
		/// <summary>
		/// Which MapArea gave this weather to the system? Also, shows if weathers are currently set or using the fallback
		/// </summary>
		[JsonIgnore] public MapArea AreaProvidedFrom { get; set; }

		/// <summary>
		/// A general indicator for the badness of the weather. 
		/// </summary>
		public float BadnessMetric { get; set; } = 0f;

		/// <summary>
		/// The cloud cover over the weather
		/// </summary>
		public float CloudCover { get; set; }

		/// <summary>
		/// The level of precipitation at cloud level
		/// </summary>
		public float PrecipitationLevel { get; set; }

		/// <summary>
		/// The level of precipitation at storm cloud level
		/// </summary>
		public float PrecipitationLevel_StormLayer { get; set; }

		/// <summary>
		/// The height of the storm layer / level of cloud coverage of storm
		/// </summary>
		public float StormCloudCover { get; set; }

		/// <summary>
		/// The amount of rain
		/// </summary>
		public float RainLevel { get; set; }

		/// <summary>
		/// The volume of the effect for rain
		/// </summary>
		public float RainSoundFxLevel { get; set; }

		/// <summary>
		/// The volume of the effect for wind
		/// </summary>
		public float WindSoundFxLevel { get; set; }

		/// <summary>
		/// The amount the light glow values can differ in the weather
		/// </summary>
		public float GlowVariance { get; set; }

		/// <summary>
		/// The amount the light glow values can differ in the storm cloud layers - when there is a storm
		/// </summary>
		public float GlowVariance_StormLayer { get; set; }

		/// <summary>
		/// How far the player can see. Different from the sphere of infinite clarity, which is how far the player can see at any one weather point.
		/// Implemented through a plane - which can be moved closer or further away to extend or retard the view distance
		/// </summary>
		public float ViewDistance { get; set; }

		/// <summary>
		/// How much mist rises off the cloud cover, to fill the weather
		/// </summary>
		public float MistLevel { get; set; }

		/// <summary>
		/// How much snow occurs in this weather setting
		/// </summary>
		public float SnowLevel { get; set; }

		/// <summary>
		/// How far sun shafts can be seen in this area
		/// </summary>
		public float ScatteringRadius { get; set; }

		/// <summary>
		/// The intensity of sunshafts
		/// </summary>
		public float SunShaftIntensity { get; set; }

		/// <summary>
		/// The color of sunshafts
		/// </summary>
		public Color SunShaftColor { get; set; }

		/// <summary>
		/// The frequency of lightning - higher the more frequent.
		/// 1 is no lightning, 50 is a decent amount, 100 is a LOT of lightning, As such, disables of >inf;99
		/// </summary>
		public float LightningFrequency { get; set; }

		/// <summary>
		/// How bad the storm is
		/// </summary>
		public float StormLevel { get; set; }

		/// <summary>
		/// How intense the storm sounds is
		/// </summary>
		public float StormSoundFxLevel { get; set; }
		
		/// <summary>
		/// The color of the sky and fog and horizon. Includes alpha to be the strength of the color
		/// </summary>
		public Color FogColorAndHorizonAlpha { get; set; }

		/// <summary>
		/// The color of ambient light. Includes all alpha
		/// </summary>
		public Color AmbientLightColor { get; set; }

		/// <summary>
		/// How intense the ambient color is
		/// </summary>
		public float AmbientLightIntensity { get; set; }

		/// <summary>
		/// How deep the fog is
		/// </summary>
		public float FogDensity { get; set; }

		/// <summary>
		/// The reflectivity of the water - or how mirror like is the surface
		/// </summary>
		public float WaterReflectionModifier { get; set; }

		/// <summary>
		/// How easy it is to see through the water
		/// </summary>
		public float WaterOpacityModifier { get; set; }

		/// <summary>
		/// How much the wind can change
		/// </summary>
		public float WindModifier { get; set; }

		/// <summary>
		/// The name of the cube map, loaded from the R_Sky resources folder
		/// </summary>
		public string CubemapName { get; set; }

		/// <summary>
		/// Which cubemap to use when rending reflections on the water. Does not apply to the sky
		/// </summary>
		[JsonIgnore]
		public Cubemap CubemapReflection
		{
			get
			{
				// The comparison is cast to UnityEngine.Object so that Unity's overloaded equality
				// is used, which also treats a destroyed asset as null. A missing name skips the
				// load and leaves the result null.
				if (_cubemapReflection == (UnityEngine.Object)null && !string.IsNullOrEmpty(CubemapName))
					_cubemapReflection = Resources.Load<Cubemap>("R_Sky/"+CubemapName);
				return _cubemapReflection;
			}
			set
			{
				_cubemapReflection = value;
			}
		}

		/// <summary>
		/// The duration of this specific setting - once it reaches less than 0, the weather will shift
		/// </summary>
		[JsonIgnore] public float Duration { get; set; }

		/// <summary>
		/// Seconds of forced time. Any positive value counts as forced.
		/// </summary>
		[JsonIgnore] public float ForceTime { get; set; }

		/// <summary>
		/// Is the setting forced
		/// </summary>
		[JsonIgnore] public bool IsForcedOn
		{
			get
			{
				return this.ForceTime > 0f;
			}
		}

		/// <summary>
		/// Gets the wave settings, which dictates the motion of the waves
		/// </summary>
		public WaveSettings GetWaveSettings(IWind wind)
		{
			return new WaveSettings()
			{
				amplitude = WaveAmplitude,
				frequency = WaveFrequency, 
				chop = WaveChop,
				speed = WaveSpeed,
				direction = Angles.FixRot180To180(Quaternion.LookRotation(wind.Direction).eulerAngles.y + 90f)
			};
		}

		/// <summary>
		/// Sets the setting's id
		/// </summary>
		public void InsertIntoWorldSpecification(ObjectId id)
		{
			Id = id;
		}

		/// <summary>
		/// Data saved before CpuOceanWaterColorModifier existed loads it as transparent black, so
		/// it inherits the water colour. As a result, a deliberately all-zero value can never be
		/// kept.
		/// </summary>
		[OnDeserialized]
		internal void OnSerializedMethod(StreamingContext context)
		{
			if (CpuOceanWaterColorModifier == new Color(0, 0, 0, 0))
				CpuOceanWaterColorModifier = WaterColorModifier;
			if (Name == null)
				Name = "";
			if (Description == null)
				Description = "";
		}
	}
}
