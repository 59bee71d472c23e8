/*
 * Draws a particle beam as a 100-point jittered line and, when not running as a client, damages
 * what it hits. Awake stamps the firing time, sets up both line renderers and builds a grid caster
 * that writes into the shared _ourReturn, so Awake must run before RenderAndRun. RenderAndRun lays
 * the points along local z with seeded noise offsets and records lateral drift at four ranges. It
 * then hands the world points to ApplyDamage, which casts segment by segment and calls
 * TerminateAtPoint to cut the line at the stopping hit. Update fades the secondary line in and
 * then out, and destroys the object two seconds after firing.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts;
using UnityEngine;

public class ParticleCannonEffect : MonoBehaviour
{
	public const int Segments = 100;
	private float _timeOfFiring;

	public LineRenderer _lineRenderer;

	public LineRenderer _secondaryEffectRenderer;

	public ParticleSystem _fireEffects;

	public Light _light;

	public ParticlePositionOffsets _positionOffsets;

	private GridCasting _ourCaster;

	/// <summary>
	/// Single cast result reused for every segment; ApplyDamage calls FinishedWithForNow on it
	/// after each cast, before the next Setup.
	/// </summary>
	private GridCastReturn _ourReturn = new GridCastReturn();

	public float HorizontalFocus;

	public float VerticalFocus;

	public float Range0Damage;

	public float Attenuation;

	/// <summary>
	/// Step length along local z; the beam spans 99 steps, e.g. 10 gives 990 units, so the 4000
	/// deviation is only recorded when this exceeds about 40.4.
	/// </summary>
	public float DistancePerSegment;

	public Color m_BaseColor = new Color(1f, 1f, 1f, 0f);

	public Vector2 _secondaryOffset = new Vector2(0.5f, 0f);

	public Vector2 _secondaryOffsetStep = new Vector2(1f, 0f);

	private bool terminatesAtTarget;

	/// <summary>
	/// Alpha used after the first half second, multiplied by 0.94 each frame; as it falls, the
	/// secondary line also widens.
	/// </summary>
	private float _fadeFactor = 1f;

	public ParticleType ParticleType = ParticleType.Impact;

	public bool HasHit
	{
		get;
		protected set;
	} = false;


	public float DeviationAt500
	{
		get;
		protected set;
	} = -1f;


	public float DeviationAt1000
	{
		get;
		protected set;
	} = -1f;


	public float DeviationAt2000
	{
		get;
		protected set;
	} = -1f;


	public float DeviationAt4000
	{
		get;
		protected set;
	} = -1f;


	private float _timeSinceFired => Time.time - _timeOfFiring;

	private float _fractionalLife => Mathf.Clamp01(_timeSinceFired / 0.5f);

	public void Awake()
	{
		_timeOfFiring = Time.time;
		_lineRenderer = GetComponent<LineRenderer>();
		_lineRenderer.useWorldSpace = false;
		_lineRenderer.startWidth = 1f;
		_lineRenderer.endWidth = 0.01f;
		_lineRenderer.numCapVertices = 5;
		_lineRenderer.startColor = m_BaseColor;
		_lineRenderer.endColor = m_BaseColor;
		_secondaryEffectRenderer = base.transform.Find("SecondaryEffect").GetComponent<LineRenderer>();
		_secondaryEffectRenderer.useWorldSpace = false;
		_secondaryEffectRenderer.startWidth = 2f;
		_secondaryEffectRenderer.endWidth = 0.02f;
		_secondaryEffectRenderer.numCapVertices = 5;
		_secondaryEffectRenderer.startColor = m_BaseColor;
		_secondaryEffectRenderer.endColor = m_BaseColor;
		_fireEffects = base.transform.Find("Core").GetComponent<ParticleSystem>();
		_light = base.transform.Find("Light").GetComponent<Light>();
		_ourCaster = new GridCasting(_ourReturn);
	}

	public void RenderAndRun(IDamageLogger GR, int seed)
	{
		// Offset scale is the reciprocal of focus, so higher focus gives a tighter spread; e.g.
		// HorizontalFocus 4 scales x offsets by 0.25.
		_positionOffsets = new ParticlePositionOffsets(100, seed, new Vector3(1f / HorizontalFocus, 1f / VerticalFocus, 0f));
		_lineRenderer.positionCount = 100;
		_secondaryEffectRenderer.positionCount = 100;
		float jitterGrowthPerSegment = 0.04f;
		Vector3[] worldPoints = new Vector3[100];
		Vector3 localPoint = Vector3.zero;
		for (int i = 0; i < 100; i++)
		{
			// The else-if chain checks one range per point, in order, and the -1 sentinel means
			// each deviation is set at most once per object; the value is the x-y distance from
			// the axis of the first point past that range, and it stays -1 if the beam never gets
			// that far.
			if (DeviationAt500 < 0f)
			{
				if ((float)i * DistancePerSegment > 500f)
				{
					DeviationAt500 = new Vector3(localPoint.x, localPoint.y, 0f).magnitude;
				}
			}
			else if (DeviationAt1000 < 0f)
			{
				if ((float)i * DistancePerSegment > 1000f)
				{
					DeviationAt1000 = new Vector3(localPoint.x, localPoint.y, 0f).magnitude;
				}
			}
			else if (DeviationAt2000 < 0f)
			{
				if ((float)i * DistancePerSegment > 2000f)
				{
					DeviationAt2000 = new Vector3(localPoint.x, localPoint.y, 0f).magnitude;
				}
			}
			else if (DeviationAt4000 < 0f && (float)i * DistancePerSegment > 4000f)
			{
				DeviationAt4000 = new Vector3(localPoint.x, localPoint.y, 0f).magnitude;
			}
			_lineRenderer.SetPosition(i, localPoint);
			_secondaryEffectRenderer.SetPosition(i, localPoint);
			worldPoints[i] = base.transform.TransformPoint(localPoint);
			localPoint += new Vector3(0f, 0f, DistancePerSegment);
			// Jitter weight starts at 0.1, grows 0.04 per point and caps at 1 from point 23 (0.1 +
			// 23 × 0.04 = 1.02), so the beam wanders more with distance.
			localPoint += _positionOffsets.GetNextOffset() * DistancePerSegment * Mathf.Clamp01(0.1f + (float)i * jitterGrowthPerSegment);
		}
		if (!Net.IsClient)
		{
			ApplyDamage(GR, worldPoints);
		}
	}

	private void ApplyDamage(IDamageLogger GR, Vector3[] worldPositions)
	{
		// Impact beams cast one plus the step length wide, e.g. a step of 10 gives 11; every other
		// type casts 2.
		int castThickness = 1 + ((ParticleType != ParticleType.Impact) ? 1 : ((int)DistancePerSegment));
		for (int i = 1; i < 100; i++)
		{
			_ourReturn.Setup(worldPositions[i - 1], worldPositions[i] - worldPositions[i - 1], (worldPositions[i] - worldPositions[i - 1]).magnitude, castThickness, countStartingPoint: true);
			_ourCaster.AllConstructs(StaticConstructablesManager.constructables);
			if (!_ourReturn.HitSomething || _ourReturn.FirstHit.BlockHit == null)
			{
				_ourReturn.FinishedWithForNow();
			}
			else
			{
				HasHit = true;
				float rangeFactor = ParticleCannonConstants.DamageAtRange(Attenuation, (float)i * DistancePerSegment);
				float damage = Range0Damage * rangeFactor;
				switch (ParticleType)
				{
				case ParticleType.Impact:
					ParticleCannonDamageHelper.ApplyThumpDamage(GR, _ourReturn.FirstHit, damage);
					break;
				case ParticleType.Emp:
					ParticleCannonDamageHelper.ApplyEmpDamage(GR, _ourReturn.FirstHit, damage);
					break;
				case ParticleType.Explosive:
					ParticleCannonDamageHelper.ApplyExplosiveDamage(GR, _ourReturn.FirstHit, damage);
					break;
				case ParticleType.Piercing:
					// A piercing result above 1 lets the beam carry on: there is no termination,
					// and later segments may hit and deal damage again.
					if (ParticleCannonDamageHelper.ApplyPiercingDamage(GR, _ourReturn.SortedHits, damage) > 1f)
					{
						_ourReturn.FinishedWithForNow();
						continue;
					}
					break;
				}
				TerminateAtPoint(_ourReturn.FirstHit.InPointGlobal, i);
				_ourReturn.FinishedWithForNow();
				break;
			}
		}
	}

	protected void TerminateAtPoint(Vector3 gameWorldPosition, int indexOfTermination)
	{
		// Keeps points 0 to i-1 and moves the last one to the hit; e.g. a hit on segment 5 leaves
		// five points, the fifth at the impact.
		_lineRenderer.positionCount = indexOfTermination;
		_secondaryEffectRenderer.positionCount = indexOfTermination;
		_lineRenderer.SetPosition(indexOfTermination - 1, base.transform.InverseTransformPoint(gameWorldPosition));
		_secondaryEffectRenderer.SetPosition(indexOfTermination - 1, base.transform.InverseTransformPoint(gameWorldPosition));
		terminatesAtTarget = true;
		_lineRenderer.startWidth = 1f;
		_lineRenderer.endWidth = 1f;
	}

	public void Update()
	{
		_secondaryEffectRenderer.startColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, Mathf.Clamp01(1f - _fractionalLife * 2f));
		_secondaryEffectRenderer.endColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, 1f - _fractionalLife);
		// Fade-in: the start alpha rises twice as fast as the end alpha, e.g. a life of 0.3 gives
		// 0.6 and 0.3.
		if (_fractionalLife < 1f)
		{
			_secondaryEffectRenderer.startColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, Mathf.Clamp01(_fractionalLife * 2f));
			_secondaryEffectRenderer.endColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, _fractionalLife);
		}
		else
		{
			// Fade-out: after 10 frames _fadeFactor is about 0.54, giving alpha 0.54 and a start
			// width of about 2.92; a terminated beam keeps a wide end.
			_secondaryEffectRenderer.startColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, _fadeFactor);
			_secondaryEffectRenderer.endColor = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, _fadeFactor);
			_secondaryEffectRenderer.startWidth = 2f + (1f - _fadeFactor) * 2f;
			_secondaryEffectRenderer.endWidth = (terminatesAtTarget ? 2f : 0.02f) + (1f - _fadeFactor) * 2f;
			_fadeFactor *= 0.94f;
		}
		Material[] materials = _secondaryEffectRenderer.materials;
		// Scrolls the textures of the first two materials, the second twice as fast, so the
		// renderer needs at least two materials.
		materials[0].mainTextureOffset -= _secondaryOffsetStep * Time.fixedDeltaTime * 2f;
		materials[1].mainTextureOffset -= _secondaryOffsetStep * Time.fixedDeltaTime * 4f;
		if (!(_timeSinceFired < 2f))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
