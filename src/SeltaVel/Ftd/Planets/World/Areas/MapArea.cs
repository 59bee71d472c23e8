using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.World.Weather;
using SeltaVel.Localisation.Widgets;
using Newtonsoft.Json;
using UnityEngine;
using SeltaVel.Environments.Specifications;
using SeltaVel.Core.Serialisation.Parameters;
using System.Collections.Generic;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Planets.World.Areas
{
	/// <summary>
	/// This is where the game stores all its information about a map area.  It includes things such as weather, as well
	/// as the name and description of the area.
	/// </summary>
	public class MapArea: IEnvironmentArea
	{
		/// <summary>
		/// The map area's id
		/// </summary>
		public ObjectId Id { get; set; }
		
		/// <summary>
		/// The string that is returned by default
		/// </summary>
		public LocalStringScraped Name { get; set; } = new LocalStringScraped();

		/// <summary>
		/// And the string that is returned when tool tips are used
		/// </summary>
		public LocalStringScraped Description { get; set; } = new LocalStringScraped();

		/// <summary>
		/// The color of the area as it should be rendered on the map
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// The list of weathers this area can have. Only one weather will be present at any time though, with the
		/// weather being selected accroding to the settings provided here.
		/// </summary>
		public List<WeatherSubscription> Weathers { get; set; } = new List<WeatherSubscription>();

		/// <summary>
		/// Constructor for normal use
		/// </summary>
		public MapArea(string name, string description)
		{
			// The English text is assigned to the scraped localisation strings created by the
			// property initialisers.
			this.Name.ScrapableEnglish = name;
			this.Description.ScrapableEnglish = description;
		}

		/// <summary>
		/// Constructor for serialisation use
		/// </summary>
		[JsonConstructor]
		public MapArea(){}

		/// <summary>
		/// This is called when added to a specification, so it can initalise values and load and weather it needs to
		/// that can't be handled in the constructor during serialisation
		/// </summary>
		public void InsertIntoWorldSpecification(int id)
		{
			this.Id = new ObjectId(id);
			this.Color = Color.white;
			// Every newly inserted area starts subscribed to the fallback weather for a fixed 10
			// seconds. This uses FallBack.Id, which AddNew never assigns.
			Weathers.Add(new WeatherSubscription()
            {
				SettingId = WorldSpecification.i.Weather.FallBack.Id,
				Probability = 1f,
				MaxDuration = 10f,
				MinDuration = 10f
            });
		}

		/// <summary>
		/// Adds a new weather to subscribe to to the list
		/// </summary>
		public WeatherSubscription AddWeatherSubscription()
		{
			WeatherSubscription weatherSubscription = new WeatherSubscription();
			this.Weathers.Add(weatherSubscription);
			return weatherSubscription;
		}

		/// <summary>
		/// This is used to maintain the current weather. Internally, the system will sort out if a new 
		/// weather is needed, or not.
		/// </summary>
		public IEnvironmentWeather GetWeather()
		{
			// The weather is cached per area and its remaining Duration is counted down by the
			// frame time. A new pick happens on the first call after the duration reaches zero.
			if (_lastReturnedWeather == null || _lastReturnedWeather.Duration <= 0f)
            {
				_lastReturnedWeather = Planet.i.World.Weather.SelectNextWeather(this);
            }
			else if (_lastReturnedWeather.Duration > 0f)
            {
				_lastReturnedWeather.Duration -= Time.deltaTime;
            }
			return _lastReturnedWeather;
		}
		IEnvironmentWeather _lastReturnedWeather = null;

		/// <summary>
		/// Is called when wave settings are required
		/// </summary>
		public WaveSettings GetWaveSettings()
		{
			// This uses the cached current weather maintained by GetWeather.
			return ((WeatherSettings)(_lastReturnedWeather ?? GetWeather())).GetWaveSettings(GetWind(true));
		}

		/// <summary>
		/// is called when wind settings are required
		/// </summary>
		public IWind GetWind(bool visible)
		{
			// The visible argument is ignored, and the wind always points along +Z.
			return new Wind(Vector3.forward);
		}
		
		/// <summary>
		/// How many board sections are in this area - calculated together with the centre of mass
		/// </summary>
		[JsonIgnore]
		public int BoardSectionCount { get; set; }

		/// <summary>
		/// The estimated location of the area: the mean of the coordinates of its board sections,
		/// or (-1, -1) when it has none.
		/// </summary>
		[JsonIgnore]
		public Vector2 CentreOfMass { get; set; }
	}
}
