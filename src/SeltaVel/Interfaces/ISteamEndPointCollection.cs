/*
 * Extends the stats connector with provider, consumer and exhaust lists, plus pressure with and
 * without valves.
 */
using System.Collections.Generic;

namespace SeltaVel.Interfaces
{
	public interface ISteamEndPointCollection : ISteamStatsConnector
	{
		List<ISteamProvider> Providers { get; }
		List<ISteamConsumer> Consumers { get; }
		List<SteamExhaust> Exhausts { get; }
		float PressureWithoutValves { get; }
		float Pressure { get; }
	}
}
