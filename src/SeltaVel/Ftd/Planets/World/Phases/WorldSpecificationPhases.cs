/*
 * Defines day phases, each holding the lighting, water, sun shaft and cloud values keyed at its
 * End hour. A list of phases is turned into per-channel AnimationCurves over the 24 hour clock,
 * which the getters evaluate and clamp. BuildCurves must run after Phases is created or loaded,
 * through FirstCreationInitiate or PostLoadInitiate, because the curves are null until then and
 * are not serialised. GetPhase picks a single phase for values that cannot be blended, such as the
 * reflection cubemap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Environments.Specifications;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Constants;


namespace SeltaVel.Ftd.Planets.World.Phases
{
	[Serializable]
	public class TimeOfDay
	{
		public string Name;

		public string Description;

		/// <summary>
		/// Hour at which this phase's values are keyed in the curves, and up to which GetPhase
		/// selects it.
		/// </summary>
		public float End;

		public string CubemapName
		{
			get;
			set;
		}

		public float SpeedOfTime = 0.01f;

		public float SunShaftIntensityFactor = 1;

		public UnityEngine.Color SunShaftColor = new UnityEngine.Color(1f, 0.5f, 0.25f);

		public UnityEngine.Color AmbientLightColor = new UnityEngine.Color(1, 1, 1, 1);

		public float AmbientLightIntensity = 1;

		public UnityEngine.Color HorizonColor = new UnityEngine.Color(1, 1, 1, 1);

		public UnityEngine.Color WaterColor = new UnityEngine.Color(1, 1, 1, 1);

		public float WaterOpacity = 1;

		public float WaterReflectivity = 1;

		public float CloudBrightnessFactor = 1;

		UnityEngine.Cubemap _cubemapReflection = null;

		public UnityEngine.Cubemap CubemapReflection
		{
			// Loads from Resources under R_Sky on first read and caches the result; a null or
			// empty CubemapName, or a failed load, leaves it null, so the load is tried again on
			// the next read.
			get
			{
				if (_cubemapReflection == null)
				{
					//unityengine load cubemap from resources

					if (!string.IsNullOrEmpty(CubemapName))
					{
						_cubemapReflection = UnityEngine.Resources.Load<UnityEngine.Cubemap>("R_Sky/" + CubemapName);
					}	
				}

				return _cubemapReflection;
			}
			set
			{
				_cubemapReflection = value;
			}
		}

		public TimeOfDay(float end, float brightness, UnityEngine.Vector4 horizon)
		{
			Name = "";

			Description = "Description";

			AmbientLightIntensity = brightness;

			End = end;

			// Horizon arrives as 0 to 255 channel values and is scaled by 1/256, e.g. 113 becomes
			// about 0.44; the Vector4 converts to a Color with x, y, z, w as r, g, b, a.
			UnityEngine.Vector4 d = horizon / 256f;

			HorizonColor = d;
		}

		public TimeOfDay(float end, float brightness)
		{
			Name = "";

			Description = "Description";

			AmbientLightIntensity = brightness;

			End = end;

		}

		public TimeOfDay()
		{
		}
	}

	public class WorldSpecificationPhases : ICycleManager
	{
		public static ILocFile _locFile;

		/// <summary>
		/// The static constructor runs before any instance is created, so _locFile is already set
		/// when the FallBack initialiser calls it.
		/// </summary>
		static WorldSpecificationPhases()
		{
			_locFile = Loc.GetFile("Planets_World_WorldSpecificationPhases");
		}

		public List<TimeOfDay> Phases
		{
			get;
			set;
		}

		
		public WorldSpecificationPhases()
		{
			Phases = new List<TimeOfDay>();
		}

		
		/// <summary>
		/// Returned by GetPhase when Phases is empty, and used for the midnight wrap keys in that
		/// case.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public TimeOfDay FallBack = new TimeOfDay(12f, 0.3f, new UnityEngine.Vector4(113f, 190f, 218f, 255f))
		{
			SunShaftIntensityFactor = 1,
			SunShaftColor = UnityEngine.Color.yellow,
			Name = _locFile.Get("String_FallbackPhase", "Fallback Phase"),
			Description = _locFile.Get("String_FallbackPhase_Tip", "A phase that is used when there are no other phases in the world specification")
		};

		/// <summary>
		/// One channel per curve, keyed by phase End hour and rebuilt from Phases by BuildCurves.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve WaterReflectivity = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve WaterOpacity = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve WaterRed = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve WaterBlue = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve WaterGreen = null;

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve AmbientLightIntensity = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve AmbientLightRed = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve AmbientLightGreen = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve AmbientLightBlue = null;

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve HorizonRed = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve HorizonGreen = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve HorizonBlue = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve HorizonAlpha = null;

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve SunShaftIntensity = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve SunShaftRed = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve SunShaftGreen = null;
		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve SunShaftBlue = null;

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve SpeedOfTime = null;

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.AnimationCurve CloudBrightnessFactor = null;

		/// <summary>
		/// Seeds five phases ending at hours 5, 6, 7, 16 and 17; with GetPhase's forward search,
		/// Night covers 17 to 5 across midnight.
		/// </summary>
		public void FirstCreationInitiate()
		{

			Phases.Add(new TimeOfDay(5, 0.05f, new UnityEngine.Vector4(30, 7, 7, 255))
			{
				SpeedOfTime = 0.5f,
				SunShaftIntensityFactor = 0,
				Name = _locFile.Get("String_Night", "Night")

			});

			Phases.Add(new TimeOfDay(6, 0.2f, new UnityEngine.Vector4(221, 204, 67, 113))
			{
				SunShaftIntensityFactor = 0.5f,
				Name = _locFile.Get("String_Dawn", "Dawn")
			});


			Phases.Add(new TimeOfDay(7, 0.3f, new UnityEngine.Vector4(133, 190, 218, 255))
			{
				SunShaftIntensityFactor = 0.8f,
				SunShaftColor = UnityEngine.Color.yellow,
				Name = _locFile.Get("String_Morning", "Morning")
			});


			Phases.Add(new TimeOfDay(16, 0.3f, new UnityEngine.Vector4(113, 190, 218, 255))
			{
				SunShaftIntensityFactor = 1,
				SunShaftColor = UnityEngine.Color.yellow,
				Name = _locFile.Get("String_Afternoon", "Afternoon")
			});

			Phases.Add(new TimeOfDay(17, 0.2f, new UnityEngine.Vector4(221, 204, 67, 113))
			{
				SunShaftIntensityFactor = 0.1f,
				Name = _locFile.Get("String_Dusk", "Dusk")
			});

			BuildCurves();

		}

		public void PostLoadInitiate()
		{
			BuildCurves();
		}

		/// <summary>
		/// Creates a phase at hour t with values sampled from the current curves, so the look at t
		/// stays the same. Horizon alpha is fixed at 1, and speed of time, cloud brightness and
		/// cubemap keep the TimeOfDay defaults. The curves must already be built, and the new phase
		/// only affects them after the next BuildCurves call.
		/// </summary>
		public TimeOfDay AddNew(float t)
		{
			var newphase = new TimeOfDay(t, AmbientLightIntensity.Evaluate(t));
			newphase.AmbientLightColor = new UnityEngine.Color(AmbientLightRed.Evaluate(t), AmbientLightGreen.Evaluate(t), AmbientLightBlue.Evaluate(t), 1);

			newphase.Name = "New phase at " + Rounding.R2(t) + "`hrs";

			newphase.WaterColor = new UnityEngine.Color(WaterRed.Evaluate(t), WaterGreen.Evaluate(t), WaterBlue.Evaluate(t), 1);
			newphase.WaterReflectivity = WaterReflectivity.Evaluate(t);
			newphase.WaterOpacity = WaterOpacity.Evaluate(t);

			newphase.HorizonColor = new UnityEngine.Color(HorizonRed.Evaluate(t), HorizonGreen.Evaluate(t), HorizonBlue.Evaluate(t), 1);

			newphase.SunShaftIntensityFactor = SunShaftIntensity.Evaluate(t);
			newphase.SunShaftColor = new UnityEngine.Color(SunShaftRed.Evaluate(t), SunShaftGreen.Evaluate(t), SunShaftBlue.Evaluate(t), 1);

			Phases.Add(newphase);

			return newphase;
		}

		public void BuildCurves()
		{
			// Under unit tests the curves are left as they were, which is null if never built.
			if (Get.IsUnitTesting)
			{
				return;
			}

			// Sorting by End makes the first and last entries the earliest and latest phases,
			// which the wrap keys below depend on.
			Phases.Sort((x, y) => x.End.CompareTo(y.End));


			// Fresh curves discard the keys of any earlier build, so calling this again after
			// editing Phases replaces them.
			WaterReflectivity = new UnityEngine.AnimationCurve();
			WaterOpacity = new UnityEngine.AnimationCurve();
			WaterRed = new UnityEngine.AnimationCurve();
			WaterBlue = new UnityEngine.AnimationCurve();
			WaterGreen = new UnityEngine.AnimationCurve();


			AmbientLightIntensity = new UnityEngine.AnimationCurve();
			AmbientLightRed = new UnityEngine.AnimationCurve();
			AmbientLightGreen = new UnityEngine.AnimationCurve();
			AmbientLightBlue = new UnityEngine.AnimationCurve();

			HorizonRed = new UnityEngine.AnimationCurve();
			HorizonGreen = new UnityEngine.AnimationCurve();
			HorizonBlue = new UnityEngine.AnimationCurve();
			HorizonAlpha = new UnityEngine.AnimationCurve();

			SunShaftIntensity = new UnityEngine.AnimationCurve();
			SunShaftRed = new UnityEngine.AnimationCurve();
			SunShaftGreen = new UnityEngine.AnimationCurve();
			SunShaftBlue = new UnityEngine.AnimationCurve();

			SpeedOfTime = new UnityEngine.AnimationCurve();

			CloudBrightnessFactor = new UnityEngine.AnimationCurve();

			Action<TimeOfDay, float> addKeys = delegate (TimeOfDay phase, float time)
			{
				WaterReflectivity.AddKey(new UnityEngine.Keyframe(time, phase.WaterReflectivity));
				WaterOpacity.AddKey(new UnityEngine.Keyframe(time, phase.WaterOpacity));
				WaterRed.AddKey(new UnityEngine.Keyframe(time, phase.WaterColor.r));
				WaterBlue.AddKey(new UnityEngine.Keyframe(time, phase.WaterColor.b));
				WaterGreen.AddKey(new UnityEngine.Keyframe(time, phase.WaterColor.g));


				AmbientLightIntensity.AddKey(new UnityEngine.Keyframe(time, phase.AmbientLightIntensity));

				AmbientLightRed.AddKey(new UnityEngine.Keyframe(time, phase.AmbientLightColor.r));
				AmbientLightGreen.AddKey(new UnityEngine.Keyframe(time, phase.AmbientLightColor.g));
				AmbientLightBlue.AddKey(new UnityEngine.Keyframe(time, phase.AmbientLightColor.b));

				HorizonRed.AddKey(new UnityEngine.Keyframe(time, phase.HorizonColor.r));
				HorizonGreen.AddKey(new UnityEngine.Keyframe(time, phase.HorizonColor.g));
				HorizonBlue.AddKey(new UnityEngine.Keyframe(time, phase.HorizonColor.b));
				HorizonAlpha.AddKey(new UnityEngine.Keyframe(time, phase.HorizonColor.a));

				SunShaftIntensity.AddKey(new UnityEngine.Keyframe(time, phase.SunShaftIntensityFactor));
				SunShaftRed.AddKey(new UnityEngine.Keyframe(time, phase.SunShaftColor.r));
				SunShaftGreen.AddKey(new UnityEngine.Keyframe(time, phase.SunShaftColor.g));
				SunShaftBlue.AddKey(new UnityEngine.Keyframe(time, phase.SunShaftColor.b));

				SpeedOfTime.AddKey(new UnityEngine.Keyframe(time, phase.SpeedOfTime));

				CloudBrightnessFactor.AddKey(new UnityEngine.Keyframe(time, phase.CloudBrightnessFactor));
			};

			foreach (TimeOfDay p in Phases)
			{
				addKeys(p, p.End);
			}

			// Copies of the last and first phases are placed at End-24 and End+24, so the curves
			// wrap across midnight. With an empty Phases list, FallBack is used in their place.
			addKeys(Phases.LastOrDefault() ?? FallBack, (Phases.LastOrDefault() ?? FallBack).End - 24);
			// With the default phases, Dusk at 17 is keyed again at -7 and Night at 5 again at 29,
			// so hours 0 to 5 blend from Dusk toward Night.
			addKeys(Phases.FirstOrDefault() ?? FallBack, (Phases.FirstOrDefault() ?? FallBack).End + 24);

			// Smooths the tangents at every key of a curve. SpeedOfTime and CloudBrightnessFactor
			// are not passed to it and keep the tangents AddKey gave them.
			Action<UnityEngine.AnimationCurve> smooth = delegate (UnityEngine.AnimationCurve curve)
			{
				for (int a = 0; a < curve.keys.Length; a++)
				{
					curve.SmoothTangents(a, 0);
				}
			};

			smooth(WaterReflectivity);
			smooth(WaterOpacity);
			smooth(WaterRed);
			smooth(WaterBlue);
			smooth(WaterGreen);

			smooth(AmbientLightIntensity);
			smooth(AmbientLightRed);
			smooth(AmbientLightGreen);
			smooth(AmbientLightBlue);

			smooth(HorizonRed);
			smooth(HorizonGreen);
			smooth(HorizonBlue);
			smooth(HorizonAlpha);

			smooth(SunShaftIntensity);
			smooth(SunShaftRed);
			smooth(SunShaftGreen);
			smooth(SunShaftBlue);

		}

		/// <summary>
		/// The colour getters return raw curve values, unclamped; alpha is 1 except for the
		/// horizon, which has its own alpha curve.
		/// </summary>
		public UnityEngine.Color GetWaterColor(float t)
		{
			UnityEngine.Color res = new UnityEngine.Color(WaterRed.Evaluate(t), WaterGreen.Evaluate(t), WaterBlue.Evaluate(t), 1);

			return res;
		}

		public UnityEngine.Color GetSunShaftColor(float t)
		{
			UnityEngine.Color res = new UnityEngine.Color(SunShaftRed.Evaluate(t), SunShaftGreen.Evaluate(t), SunShaftBlue.Evaluate(t), 1);

			return res;
		}

		public UnityEngine.Color GetHorizonColor(float t)
		{
			UnityEngine.Color res = new UnityEngine.Color(HorizonRed.Evaluate(t), HorizonGreen.Evaluate(t), HorizonBlue.Evaluate(t), HorizonAlpha.Evaluate(t));

			return res;
		}

		public UnityEngine.Color GetAmbientLightColor(float t)
		{
			UnityEngine.Color res = new UnityEngine.Color(AmbientLightRed.Evaluate(t), AmbientLightGreen.Evaluate(t), AmbientLightBlue.Evaluate(t), 1);

			return res;
		}

		public float GetWaterReflectivity(float t)
		{
			float res = WaterReflectivity.Evaluate(t);

			// Smoothed curves can swing past the keyed values between keys, so the scalar getters
			// clamp into 0 to 10.
			res = UnityEngine.Mathf.Clamp(res, 0, 10);


			return res;
		}

		public UnityEngine.Cubemap GetCubemapReflection(float t)
		{
			return GetPhase(t).CubemapReflection;
		}

		public int PhaseCount
		{
			get; private set;
		}

		public float GetWaterOpacity(float t)
		{
			float res = WaterOpacity.Evaluate(t);

			res = UnityEngine.Mathf.Clamp(res, 0, 10);

			return res;
		}

		public float GetSunShaftIntensityFactor(float t)
		{
			float res = SunShaftIntensity.Evaluate(t);

			res = UnityEngine.Mathf.Clamp(res, 0, 10);

			return res;
		}

		public float GetAmbientLightIntensity(float t)
		{
			float res = AmbientLightIntensity.Evaluate(t);

			res = UnityEngine.Mathf.Clamp(res, 0, 10);

			return res;
		}

		public float GetSpeedOfTime(float t)
		{
			float res = SpeedOfTime.Evaluate(t);

			// The lower bound 0.001 keeps speed of time above zero even where the curve dips.
			res = UnityEngine.Mathf.Clamp(res, 0.001f, 10);

			return res;
		}

		public float GetCloudBrightnessFactor(float t)
		{
			float res = CloudBrightnessFactor.Evaluate(t);

			res = UnityEngine.Mathf.Clamp(res, 0, 10);

			return res;
		}

		/// <summary>
		/// Picks the phase whose End is nearest at or after t, counting forward round the 24 hour
		/// clock. Example with the defaults at t = 20: Night gives 5 - 20 + 24 = 9, Dawn 10,
		/// Morning 11, Afternoon 20 and Dusk 21, so Night wins. On equal differences the earlier
		/// phase in the list is kept.
		/// </summary>
		public TimeOfDay GetPhase(float t)
		{
			if (Phases.Count == 0)
			{
				return FallBack;
			}

			TimeOfDay bestMatch = FallBack;

			float diff = 0;
			float bestdiff = float.PositiveInfinity;

			foreach (TimeOfDay p in Phases)
			{
				diff = p.End - t;

				if (diff < 0)
				{
					diff += 24;
				}

				if (diff < bestdiff)
				{
					bestdiff = diff;
					bestMatch = p;
				}
			}

			return bestMatch;
		}
	}
}
