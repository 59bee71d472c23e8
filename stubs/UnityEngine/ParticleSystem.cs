// Stand-in for the engine's ParticleSystem, written from its callers: holds its settings and the particles it is
// given or told to emit; simulates and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		/// <summary>
		/// Particles enter only through Emit and SetParticles and leave only through Clear, Stop
		/// with StopEmittingAndClear, or SetParticles. Nothing moves them or counts down
		/// remainingLifetime, unlike the engine, which updates and removes them every frame.
		/// </summary>
		private readonly List<Particle> m_Particles = new List<Particle>();
		/// <summary>
		/// Starts as playing even when playOnAwake is false, and nothing reads m_PlayOnAwake, where
		/// the engine plays on awake only when it is set.
		/// </summary>
		private bool m_Playing = true;

		internal float m_Duration = 5f;
		internal bool m_Loop = true;
		internal MinMaxCurve m_StartLifetime = 5f;
		internal MinMaxCurve m_StartSpeed = 5f;
		internal MinMaxCurve m_StartSize = 1f;
		internal MinMaxCurve m_StartRotation = 0f;
		internal MinMaxGradient m_StartColor = Color.white;
		internal MinMaxCurve m_GravityModifier = 0f;
		internal int m_MaxParticles = 1000;
		internal ParticleSystemSimulationSpace m_SimulationSpace;
		internal float m_SimulationSpeed = 1f;
		internal bool m_PlayOnAwake = true;
		internal bool m_EmissionEnabled = true;
		internal MinMaxCurve m_RateOverTime = 10f;
		internal MinMaxCurve m_RateOverDistance = 0f;
		internal bool m_InheritVelocityEnabled;
		internal MinMaxCurve m_InheritVelocityCurve = 0f;
		internal bool m_LimitVelocityEnabled;
		internal MinMaxCurve m_LimitVelocity = 1f;
		internal float m_Dampen;
		internal MinMaxCurve m_Drag = 0f;
		internal bool m_MultiplyDragByParticleSize = true;

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public InheritVelocityModule inheritVelocity
		{
			get { return new InheritVelocityModule(this); }
		}

		public LimitVelocityOverLifetimeModule limitVelocityOverLifetime
		{
			get { return new LimitVelocityOverLifetimeModule(this); }
		}

		public float time { get; set; }

		/// <summary>
		/// Pause leaves this true, where the engine reports a paused system as not playing.
		/// </summary>
		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public bool isStopped
		{
			get { return !m_Playing && m_Particles.Count == 0; }
		}

		public bool isPaused { get; private set; }

		public bool isEmitting
		{
			get { return m_Playing && m_EmissionEnabled; }
		}

		public int particleCount
		{
			get { return m_Particles.Count; }
		}

		public Color startColor
		{
			get { return m_StartColor.color; }
			set { m_StartColor = value; }
		}

		public float startSize
		{
			get { return m_StartSize.constant; }
			set { m_StartSize = value; }
		}

		public float startSpeed
		{
			get { return m_StartSpeed.constant; }
			set { m_StartSpeed = value; }
		}

		public float startLifetime
		{
			get { return m_StartLifetime.constant; }
			set { m_StartLifetime = value; }
		}

		public float duration
		{
			get { return m_Duration; }
		}

		public int maxParticles
		{
			get { return m_MaxParticles; }
			set { m_MaxParticles = value; }
		}

		public ParticleSystemSimulationSpace simulationSpace
		{
			get { return m_SimulationSpace; }
			set { m_SimulationSpace = value; }
		}

		public float gravityModifier
		{
			get { return m_GravityModifier.constant; }
			set { m_GravityModifier = value; }
		}

		public bool enableEmission
		{
			get { return m_EmissionEnabled; }
			set { m_EmissionEnabled = value; }
		}

		public float emissionRate
		{
			get { return m_RateOverTime.constant; }
			set { m_RateOverTime = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public void Play()
		{
			m_Playing = true;
			isPaused = false;
		}

		/// <summary>
		/// withChildren is ignored by Play, Pause, Stop, Clear and IsAlive here; the engine applies
		/// these calls to the child systems too.
		/// </summary>
		public void Play(bool withChildren)
		{
			Play();
		}

		public void Pause()
		{
			isPaused = true;
		}

		public void Pause(bool withChildren)
		{
			Pause();
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Stop(bool withChildren)
		{
			Stop();
		}

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			m_Playing = false;
			if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
			{
				m_Particles.Clear();
			}
		}

		public void Clear()
		{
			m_Particles.Clear();
		}

		public void Clear(bool withChildren)
		{
			m_Particles.Clear();
		}

		public bool IsAlive()
		{
			return m_Playing || m_Particles.Count > 0;
		}

		public bool IsAlive(bool withChildren)
		{
			return IsAlive();
		}

		/// <summary>
		/// Only adds t to time, with no restart first and no particle moved or aged, where the
		/// engine's Simulate restarts by default and runs the particles forward by t.
		/// </summary>
		public void Simulate(float t)
		{
			time += t;
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
			{
				Particle p = new Particle();
				p.position = m_SimulationSpace == ParticleSystemSimulationSpace.World && transform != null ? transform.position : Vector3.zero;
				// Each particle goes straight along the transform's forward at startSpeed's
				// constant, which for a two-constants curve is its maximum, and takes the constant
				// size, lifetime and colour. The engine takes direction from the shape module and
				// picks values between the bounds.
				p.velocity = (transform != null ? transform.forward : Vector3.forward) * m_StartSpeed.constant;
				p.startColor = m_StartColor.color;
				p.startSize = m_StartSize.constant;
				p.startLifetime = m_StartLifetime.constant;
				p.remainingLifetime = m_StartLifetime.constant;
				m_Particles.Add(p);
			}
		}

		public void Emit(EmitParams emitParams, int count)
		{
			for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
			{
				Particle p = new Particle();
				// A position or velocity left unset is zero here; the engine falls back to the
				// system's own emission shape and speed.
				p.position = emitParams.position;
				p.velocity = emitParams.velocity;
				p.startColor = emitParams.m_StartColorSet ? emitParams.startColor : m_StartColor.color;
				p.startSize = emitParams.m_StartSizeSet ? emitParams.startSize : m_StartSize.constant;
				p.startLifetime = emitParams.m_StartLifetimeSet ? emitParams.startLifetime : m_StartLifetime.constant;
				p.remainingLifetime = p.startLifetime;
				p.rotation = emitParams.rotation;
				m_Particles.Add(p);
			}
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			EmitParams e = new EmitParams();
			e.position = position;
			e.velocity = velocity;
			e.startSize = size;
			e.startLifetime = lifetime;
			e.startColor = color;
			Emit(e, 1);
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, m_Particles.Count);
			m_Particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			m_Particles.Clear();
			for (int i = 0; i < size && i < particles.Length; i++)
			{
				m_Particles.Add(particles[i]);
			}
		}

		public void SetParticles(Particle[] particles)
		{
			SetParticles(particles, particles.Length);
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public Vector3 angularVelocity3D { get; set; }
			public float angularVelocity { get; set; }
			public float rotation { get; set; }
			public Vector3 rotation3D { get; set; }
			public Vector3 axisOfRotation { get; set; }
			public float startSize { get; set; }
			public Vector3 startSize3D { get; set; }
			public Color32 startColor { get; set; }
			public uint randomSeed { get; set; }
			public float startLifetime { get; set; }
			public float remainingLifetime { get; set; }

			public float lifetime
			{
				get { return remainingLifetime; }
				set { remainingLifetime = value; }
			}

			public Color32 color
			{
				get { return startColor; }
				set { startColor = value; }
			}

			public float size
			{
				get { return startSize; }
				set { startSize = value; }
			}
		}

		public struct EmitParams
		{
			internal bool m_StartColorSet;
			internal bool m_StartSizeSet;
			internal bool m_StartLifetimeSet;
			private Color32 m_StartColor;
			private float m_StartSize;
			private float m_StartLifetime;

			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float rotation { get; set; }
			public Vector3 rotation3D { get; set; }
			public float angularVelocity { get; set; }
			public bool applyShapeToPosition { get; set; }
			public uint randomSeed { get; set; }

			public Color32 startColor
			{
				get { return m_StartColor; }
				set
				{
					m_StartColor = value;
					m_StartColorSet = true;
				}
			}

			public float startSize
			{
				get { return m_StartSize; }
				set
				{
					m_StartSize = value;
					m_StartSizeSet = true;
				}
			}

			public float startLifetime
			{
				get { return m_StartLifetime; }
				set
				{
					m_StartLifetime = value;
					m_StartLifetimeSet = true;
				}
			}

			public void ResetStartColor()
			{
				m_StartColorSet = false;
			}

			public void ResetStartSize()
			{
				m_StartSizeSet = false;
			}

			public void ResetStartLifetime()
			{
				m_StartLifetimeSet = false;
			}
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				mode = ParticleSystemCurveMode.Constant;
				this.constant = constant;
				constantMin = constant;
				constantMax = constant;
				curveMultiplier = 1f;
				curve = null;
			}

			public MinMaxCurve(float min, float max)
			{
				mode = ParticleSystemCurveMode.TwoConstants;
				constant = max;
				constantMin = min;
				constantMax = max;
				curveMultiplier = 1f;
				curve = null;
			}

			public MinMaxCurve(float multiplier, AnimationCurve curve)
			{
				mode = ParticleSystemCurveMode.Curve;
				constant = multiplier;
				constantMin = 0f;
				constantMax = multiplier;
				curveMultiplier = multiplier;
				this.curve = curve;
			}

			public ParticleSystemCurveMode mode { get; set; }
			public float constant { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float curveMultiplier { get; set; }
			public AnimationCurve curve { get; set; }

			public float Evaluate(float time)
			{
				if (mode == ParticleSystemCurveMode.Curve && curve != null)
				{
					return curve.Evaluate(time) * curveMultiplier;
				}
				if (mode == ParticleSystemCurveMode.TwoConstants)
				{
					return Mathf.Lerp(constantMin, constantMax, 0.5f);
				}
				return constant;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color)
			{
				this.color = color;
				colorMin = color;
				colorMax = color;
			}

			public MinMaxGradient(Color min, Color max)
			{
				color = max;
				colorMin = min;
				colorMax = max;
			}

			public Color color { get; set; }
			public Color colorMin { get; set; }
			public Color colorMax { get; set; }

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}

		public struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			/// <summary>
			/// Each Multiplier setter here swaps the whole curve for a constant, dropping a
			/// two-constants or curve mode, where the engine scales the curve and keeps its mode.
			/// </summary>
			public float startLifetimeMultiplier { get { return m_System.m_StartLifetime.constant; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
			public float startSpeedMultiplier { get { return m_System.m_StartSpeed.constant; } set { m_System.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
			public float startSizeMultiplier { get { return m_System.m_StartSize.constant; } set { m_System.m_StartSize = value; } }
			public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
			public MinMaxCurve gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
			public float gravityModifierMultiplier { get { return m_System.m_GravityModifier.constant; } set { m_System.m_GravityModifier = value; } }
			public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_System.m_SimulationSpace; } set { m_System.m_SimulationSpace = value; } }
			public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
			public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
			public float rateOverTimeMultiplier { get { return m_System.m_RateOverTime.constant; } set { m_System.m_RateOverTime = value; } }
			public MinMaxCurve rateOverDistance { get { return m_System.m_RateOverDistance; } set { m_System.m_RateOverDistance = value; } }
		}

		public struct InheritVelocityModule
		{
			private readonly ParticleSystem m_System;

			internal InheritVelocityModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_InheritVelocityEnabled; } set { m_System.m_InheritVelocityEnabled = value; } }
			public MinMaxCurve curve { get { return m_System.m_InheritVelocityCurve; } set { m_System.m_InheritVelocityCurve = value; } }
			public float curveMultiplier { get { return m_System.m_InheritVelocityCurve.constant; } set { m_System.m_InheritVelocityCurve = value; } }
		}

		public struct LimitVelocityOverLifetimeModule
		{
			private readonly ParticleSystem m_System;

			internal LimitVelocityOverLifetimeModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_LimitVelocityEnabled; } set { m_System.m_LimitVelocityEnabled = value; } }
			public MinMaxCurve limit { get { return m_System.m_LimitVelocity; } set { m_System.m_LimitVelocity = value; } }
			public float limitMultiplier { get { return m_System.m_LimitVelocity.constant; } set { m_System.m_LimitVelocity = value; } }
			public float dampen { get { return m_System.m_Dampen; } set { m_System.m_Dampen = value; } }
			public MinMaxCurve drag { get { return m_System.m_Drag; } set { m_System.m_Drag = value; } }
			public float dragMultiplier { get { return m_System.m_Drag.constant; } set { m_System.m_Drag = value; } }
			public bool multiplyDragByParticleSize { get { return m_System.m_MultiplyDragByParticleSize; } set { m_System.m_MultiplyDragByParticleSize = value; } }
		}
	}
}
