/*
 * Records one release's change notes through two of Adder's colour hooks, Pink and Cyan, each
 * calling base.Add with a ChangeType and an array of heading/text pairs. Version and ReleaseDate
 * return new values on each read, and any hooks not overridden here keep Adder's behaviour.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.6 auto-generated on 24/10/2020 19:37:43
	/// </summary>
	public class v2p9p6 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				// A new V is built on every read rather than stored.
				return new V(2, 9, 6);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// Only the day is set, so the time part is midnight.
				return new DateTime(2020, 10, 19);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// Pink adds its groups in the order bugfix, change, add; this bugfix array holds one
			// pair.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Campaign",
				"Faction vs faction battles had some bugs that resulted in (amongst other things) HQs being destroyed by distant enemies."
			});
			// Three change pairs, two headed Campaign and one headed Logger.
			base.Add(ChangeType.change, new string[]
			{
				"Campaign",
				"Faction vs faction battles sped up by x10",
				"Campaign",
				"Medium spawn now only makes WF attack you initially, not WF and LH",
				"Logger",
				"In game emailing of a log will now only email the first 3mb of it, to reduce the length of the hang, (and to not fill my outbox/inbox)"
			});
			base.Add(ChangeType.add, new string[]
			{
				"Campaign",
				"In tactical map view you can now visualise faction vs faction battles, and enemy unit health bars are shown on the map"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on cyan)
		/// </summary>
		public override void Cyan()
		{
			// Two add pairs with different headings, so four strings.
			base.Add(ChangeType.add, new string[]
			{
				"Smoke",
				"When show dispensers display their tooltip they also show a visualisation of the sphere their smoke will affect",
				"Missiles",
				"Single rail launchers can drop their missiles as bombs (30 m/s initial speed, 90° elevation). Option for that is in the launcher\u0027s Q menu"
			});
			// Ten change pairs (20 strings): APS 1, Lasers 5, Projectiles 3, PAC 1. Keep each
			// heading next to its text when editing so the alternation holds.
			base.Add(ChangeType.change, new string[]
			{
				"APS",
				"Flak radius multiplier up from 3 to 4x (combined with previous damage boost it\u0027s much higher than before)",
				"Lasers",
				"Base AP without frequency doublers up from 20/30 to 40/60 AP (pulsed/continuous)",
				"Lasers",
				"Frequency doublers give 1 AP if there are 100/150 pumps in the system, down from 180/270",
				"Lasers",
				"Pumps convert 30 power into 24 cavity energy/second, down from 30",
				"Lasers",
				"Short range combiner armor up from 50 to 60",
				"Lasers",
				"Work in progress! Combiner and optic models replaced",
				"Projectiles",
				"Health for missiles/CRAMS down to 60%, for APS down to 2/3 the old value",
				"Projectiles",
				"CIWS damage multiplier down from 4 to 2.5",
				"Projectiles",
				"S/M missile interceptor base damage down from 1200/7500 to 650/4500",
				"PAC",
				"Particle cannon focus increased to 4/3 (so 15 focus now has the same spread 20 had before the change)"
			});
		}
	}
}
