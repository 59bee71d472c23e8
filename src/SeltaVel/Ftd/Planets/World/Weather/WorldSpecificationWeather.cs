using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.World.Areas;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.World.Weather
{
	/// <summary>
	/// A unit of everything to do with weather - rain, lighting and storms etc.
	/// </summary>
	public class WorldSpecificationWeather
	{
		/// <summary>
		/// A set of weathers that can be applied across the world.  Build weathers
		/// out of combinations of flags, and create wide ranging effects out of single
		/// settings - e.g. make polar weathers more likely, make plains regions mostly
		/// sunny etc.
		/// </summary>
		public List<WeatherSettings> Weathers { get; set; }

		public static ILocFile _locFile;

		static WorldSpecificationWeather()
		{
			// This runs before any instance exists. The FallBack initialiser depends on _locFile
			// being set first.
			_locFile = Loc.GetFile("Planets_World_WorldSpecificationWeather");
		}

		/// <summary>
		/// The weather setting that will be used on start up, and if there is no other valid option from an area specification
		/// </summary>
		[JsonIgnore]
		public WeatherSettings FallBack = new WeatherSettings()
		{
			Name = _locFile.Get("String_FallbackWeather", "Fallback weather", true),
			Description = _locFile.Get("String_FallbackWeather_Desc", "A Weather that is used when there are no other weathers in the world specification", true),
			Duration = 10f,
			CloudCover = -4f,
			PrecipitationLevel = 2f,
			StormCloudCover = -3.5f,
			GlowVariance = 2f,
			ViewDistance = 3f,
			FogDensity = 0.5f,
            WaterColorModifier = new Color(0.6f, 0.7f, 0.8f),
			AmbientLightIntensity = 0.7f,
		};

		/// <summary>
		/// Constructor - initalises the list
		/// </summary>
		public WorldSpecificationWeather()
		{
			Weathers = new List<WeatherSettings>();
		}

		/// <summary>
		/// Adds a new weather settings to the specification, and gives it an id
		/// </summary>
		public WeatherSettings AddNew(WeatherSettings newSetting)
		{
			// Every call creates a fresh id, so adding the same object twice gives it a new id and
			// lists it twice.
			newSetting.InsertIntoWorldSpecification(new ObjectId(true));
			Weathers.Add(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Removes the weather setting
		/// </summary>
		public void Remove(WeatherSettings toRemove)
		{
			Weathers.Remove(toRemove);
			// The id object itself is changed, not replaced, so any subscription that shares this
			// ObjectId instance also sees -1.
			toRemove.Id.Id = -1;
		}

		/// <summary>
		/// Gets the weather setting id for a given id. Used for areas that refer to weather
		/// settings by id, but really we want the id the area is to refer to.
		/// </summary>
		public ObjectId GetId(ObjectId id)
		{
			// The stored id is mapped to the matching setting's own ObjectId instance, which lets
			// a loaded reference share the live id object. An unknown or invalid id becomes
			// NoLinkage.
			if (id != null && id.AppearsValid)
			{
				WeatherSettings weatherSettings = Enumerable.FirstOrDefault<WeatherSettings>((IEnumerable<WeatherSettings>)Weathers, (Func<WeatherSettings, bool>)(f => f.Id == id));
				return weatherSettings != null ? weatherSettings.Id : ObjectId.NoLinkage;
			}
			return ObjectId.NoLinkage;
		}

		/// <summary>
		/// Initiates the model, should only ever be called for a planet that has never been played on before.
		/// Calling this again would add the same preset weathers multiple times. Each addition
		/// has a preset. The string _Tip incates a tool-tip that will need to be sent later.
		/// </summary>
		public void FirstCreationInitiate()
		{
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Perfect", "Perfect", true),
				Description = _locFile.Get("String_Perfect_Desc", "A nice cloudless day", true),
				CloudCover = -4f,
				PrecipitationLevel = 2f,
				StormCloudCover = -3.5f,
				GlowVariance = 2f,
				ViewDistance = 3f,
				FogDensity = 0.5f,
			});
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Clear", "Clear", true),
				Description = _locFile.Get("String_Clear_Desc", "Another nice cloudless day", true),
				CloudCover = -2f,
				PrecipitationLevel = 2f,
				StormCloudCover = -3.5f,
				GlowVariance = 3f,
				ViewDistance = 3f,
				SunShaftIntensity = 1f,
				FogDensity = 1f
			});
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Hazy", "Hazy", true),
				Description = _locFile.Get("String_Hazy_Desc", "Reduced visibility but still a pretty good day", true),
				CloudCover = 0f,
				PrecipitationLevel = 2f,
				StormCloudCover = -3.5f,
				GlowVariance = 1.3f,
				ViewDistance = 3f,
				SunShaftIntensity = 0.5f,
				FogDensity = 1.5f,
			});
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Overcast", "Overcast", true),
				Description = _locFile.Get("String_Overcast_Desc", "Getting a bit misty", true),
				CloudCover = 0.3f,
				PrecipitationLevel = 1.5f,
				StormCloudCover = -2f,
				GlowVariance = 1.5f,
				ViewDistance = 3f,
				MistLevel = 5f,
				SunShaftIntensity = 0.4f,
				FogDensity = 2f
			});
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Raining", "Raining", true),
				Description = _locFile.Get("String_Raining_Desc", "Raining =[", true),
				CloudCover = -0.26f,
				PrecipitationLevel = 0.75f,
				StormCloudCover = -2f,
				RainLevel = 500f,
				RainSoundFxLevel = 0.5f,
				GlowVariance = 5f,
				ViewDistance = 3f,
				SunShaftIntensity = 0.2f,
				SunShaftColor = Color.blue,
				FogDensity = 3f
			});
			this.AddNew(new WeatherSettings()
			{
				Name = _locFile.Get("String_Storm", "Storm", true),
				Description = _locFile.Get("String_Storm_Tip", "Stormin'", true),
				CloudCover = -0.33f,
				PrecipitationLevel = 0.3f,
				StormCloudCover = -1f,
				RainLevel = 1000f,
				GlowVariance = 10f,
				ViewDistance = 0f,
				ScatteringRadius = 45243f,
				SunShaftIntensity = 0.1f,
				SunShaftColor = Color.blue,
				LightningFrequency = 100f,
				StormSoundFxLevel = 3f,
				FogDensity = 5f
			});
		}

		/// <summary>
		/// Selects the next appropraite weather based on the level/complexity of the area and its probabilities.
		/// </summary>
		public WeatherSettings SelectNextWeather(MapArea area)
		{
			if (area == null)
			{
				// FallBack is a single shared instance, so its duration and source area are reset
				// each time it is handed out.
				this.FallBack.Duration = 10f;
				this.FallBack.AreaProvidedFrom = (MapArea)null;
				return this.FallBack;
			}
			RandomSelection<WeatherSubscription> randomSelection = new RandomSelection<WeatherSubscription>()
			{
				NullChance = 0f
			};
			foreach (WeatherSubscription weather in area.Weathers)
				randomSelection.Add(weather);
			// NullChance 0 means that a null result should only come from an area with no
			// subscriptions or no usable likelihoods.
			WeatherSubscription weatherSubscription = randomSelection.Select((RandomSelection<WeatherSubscription>.FnGetLikelihood)(t => t.Probability));
			WeatherSettings selectedWeather;
			if (weatherSubscription != null)
			{
				// The selected settings object is shared and not copied. Its Duration and
				// AreaProvidedFrom are overwritten for every area that picks it.
				selectedWeather = this.GetWeather(weatherSubscription.SettingId) ?? this.FallBack;
				// Random.Next excludes its upper bound, and the float bounds are truncated first.
				// Min 60 and Max 360 give 60 to 359. If Max is below Min, Next throws. A new
				// Random per call seeded from the clock can repeat values when called quickly in
				// succession.
				selectedWeather.Duration = (float)new System.Random().Next((int)weatherSubscription.MinDuration, (int)weatherSubscription.MaxDuration);
				selectedWeather.AreaProvidedFrom = area;
			}
			else
			{
				this.FallBack.Duration = 10f;
				this.FallBack.AreaProvidedFrom = (MapArea)null;
				selectedWeather = this.FallBack;
			}
			return selectedWeather;
		}

		/// <summary>
		/// Selects a weather based on a badness metric.  Not overly random
		/// </summary>
		public WeatherSettings SelectWeatherOnBadnessMetric(float badness)
		{
			WeatherSettings settings = this.FallBack;
			float val = 0.0f;
			float bestDistance = float.PositiveInfinity;
			IEnumerator<WeatherSettings> enumerator = this.Weathers.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					WeatherSettings weather = enumerator.Current;
					// A setting whose badness is above the request has its distance multiplied by
					// ten, so milder weather is preferred. For a request of 5, a setting at 4
					// scores 1 and a setting at 5.2 scores 2.
					val = badness - weather.BadnessMetric;
					if ((double)val < 0.0)
						val *= 10f;
					float distance = Mathf.Abs(val);
					if ((double)distance < (double)bestDistance)
					{
						bestDistance = distance;
						// Ties keep the earlier setting because the comparison is strict. With no
						// weathers the result is FallBack.
						settings = weather;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			return settings;
		}

		/// <summary>
		/// A search function to find a setting based on its id
		/// </summary>
		public WeatherSettings GetWeather(ObjectId Id)
		{
			return Enumerable.FirstOrDefault<WeatherSettings>((IEnumerable<WeatherSettings>)Weathers, (Func<WeatherSettings, bool>)(t => t.Id == Id));
		}
	}
}
