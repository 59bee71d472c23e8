using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Environments.Specifications;
using UnityEngine;

namespace SeltaVel.Environments
{
	/// <summary>
	/// Runs the environment every frame update: the game gathers its data (the day's phases, the
	/// area the camera is in and the camera inputs) and hands them to Update, which moves the time
	/// of day on at the phases' speed, sets the sky from the phases and takes the area's weather
	/// and waves. A change of weather
	/// blends in over a transition time, the sky's fog density with it.
	/// </summary>
	public abstract class EnvironmentManager : IEnvironmentManager
	{
		private float _timeOfDay = 12f;
		private WaveSettings _waves = new WaveSettings();

		protected EnvironmentManager()
		{
			GameEvents.UpdateEvent.RegWithEvent(OnUpdate);
		}

		/// <summary>Whether this manager shifts the world to follow the planet's curve (the ocean's origin); false leaves it to the game.</summary>
		public abstract bool EnableAndManageShift { get; }

		public abstract IEnvInputs Inputs { get; }

		public float TimeOfDay
		{
			get { return _timeOfDay; }
			set { _timeOfDay = Mathf.Repeat(value, 24f); }
		}

		public IEnvironmentWeather CurrentWeather { get; private set; }

		public EnvironmentSky Sky { get; } = new EnvironmentSky();

		public IEnvironmentWeather PreviousWeather { get; private set; }

		/// <summary>How far the blend from the previous weather to the current one has gone, 0 to 1.</summary>
		public float WeatherBlend { get; private set; } = 1f;

		public float WeatherTransitionTime { get; private set; }

		/// <summary>The frame's height above (negative: below) the planet's surface, as last reported.</summary>
		public float FrameHeight { get; private set; }

		/// <summary>The point of the planet's surface below its centre, in frame coordinates.</summary>
		public Vector3 PlanetSurfacePoint { get; private set; }

		public Vector3 CameraPosition { get; private set; }

		public PlanetRadiusData PlanetRadius { get; private set; }

		public WaveSettings GetCurrentWaveSettings()
		{
			return _waves;
		}

		/// <summary>
		/// Makes the weather current, blending in from the old one over transitionTime seconds
		/// (at once for 0). The game hears of the change through OnWeatherChange.
		/// </summary>
		public void ApplyNewWeather(IEnvironmentWeather weather, float transitionTime = 0f)
		{
			if (weather == null || weather == CurrentWeather)
			{
				return;
			}
			PreviousWeather = CurrentWeather;
			CurrentWeather = weather;
			WeatherTransitionTime = transitionTime;
			WeatherBlend = transitionTime > 0f && PreviousWeather != null ? 0f : 1f;
			OnWeatherChange();
		}

		public abstract void Client_ChangeWeather(string id);

		/// <summary>Each frame update: the game gathers its data and calls Update with it.</summary>
		protected abstract void GatherDataAndUpdateUs(ITimeStep dt);

		/// <summary>The game reports where its frame now stands against the planet, through FrameMoved.</summary>
		protected abstract void GatherDataAndChangeFrame();

		/// <summary>The game's choice of weather for a badness from 0 (calm) upwards.</summary>
		protected abstract IEnvironmentWeather SelectWeatherBasedOnBadnessMetric(float badness);

		protected virtual void OnWeatherChange()
		{
		}

		/// <summary>Stops the updates; the game makes a new manager when it needs one.</summary>
		protected virtual void TearDown()
		{
			GameEvents.UpdateEvent.UnregWithEvent(OnUpdate);
		}

		private void OnUpdate(ITimeStep dt)
		{
			GatherDataAndUpdateUs(dt);
		}

		/// <summary>
		/// Moves the environment on by one update. With no area, the weather picked for a calm
		/// badness of 0 is used and the waves stay as they are.
		/// </summary>
		protected void Update(ITimeStep dt, ICycleManager phases, IEnvironmentArea area, IEnvInputs inputs)
		{
			GatherDataAndChangeFrame();
			float deltaTime = dt != null ? dt.DeltaTime : Time.deltaTime;
			if (phases != null)
			{
				// The game's preferences fix the hour where they say so (tutorials: 9).
				TimeOfDay = inputs != null && inputs.Preferences.TimeFixed ? inputs.Preferences.TheFixedTime : _timeOfDay + phases.GetSpeedOfTime(_timeOfDay) * deltaTime;
				Sky.SunIntensity.Set(phases.GetAmbientLightIntensity(_timeOfDay));
				Sky.SunColor = phases.GetSunShaftColor(_timeOfDay);
				Sky.FogColorAndHorizonAlpha.Set(phases.GetHorizonColor(_timeOfDay));
				Sky.SkyFog._fogColorUnderwater = phases.GetWaterColor(_timeOfDay);
			}
			IEnvironmentWeather weather = area != null ? area.GetWeather() : (CurrentWeather ?? SelectWeatherBasedOnBadnessMetric(0f));
			if (weather != CurrentWeather)
			{
				ApplyNewWeather(weather, CurrentWeather != null ? 40f : 0f);
				if (area != null)
				{
					_waves = area.GetWaveSettings() ?? _waves;
				}
			}
			if (WeatherBlend < 1f)
			{
				WeatherBlend = WeatherTransitionTime > 0f ? Mathf.Min(1f, WeatherBlend + deltaTime / WeatherTransitionTime) : 1f;
			}
			if (CurrentWeather != null)
			{
				Sky.FogDensity.Set(PreviousWeather != null ? Mathf.Lerp(PreviousWeather.FogDensity, CurrentWeather.FogDensity, WeatherBlend) : CurrentWeather.FogDensity);
			}
		}

		/// <summary>Keeps where the game's frame stands against the planet.</summary>
		protected void FrameMoved(float height, Vector3 planetSurfacePoint, Vector3 cameraPosition, PlanetRadiusData radius)
		{
			FrameHeight = height;
			PlanetSurfacePoint = planetSurfacePoint;
			CameraPosition = cameraPosition;
			PlanetRadius = radius;
		}
	}
}
