// Replacement for the framework's PlanetList (the planets in play and the main floating-origin frame), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public static class PlanetList
	{
		static readonly List<IPlanetConstants> Planets = new List<IPlanetConstants>();

		public static UniversalFrame MainFrame { get; set; } = new UniversalFrame(new UniversalTransform(Vector3d.Zero, Quaternion.identity));

		public static IReadOnlyList<IPlanetConstants> All => Planets;

		public static void AddPlanet(IPlanetConstants planet)
		{
			Planets.Add(planet);
		}

		public static void WipePlanets()
		{
			Planets.Clear();
		}
	}
}
