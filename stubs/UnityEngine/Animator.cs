// Stand-in for the engine's Animator, written from its callers: keeps its parameters and the state asked for; animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		private int m_State;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

		public int layerCount
		{
			get
			{
				// Always 1 here; Unity gives the layer count of the controller.
				return 1;
			}
		}

		public float GetLayerWeight(int layerIndex)
		{
			float w;
			return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			m_LayerWeights[layerIndex] = weight;
		}

		public AnimatorCullingMode cullingMode { get; set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = 23;
				foreach (char c in name)
				{
					// Not Unity's hash, so hash numbers taken from Unity will not match these.
					h = h * 31 + c;
				}
				return h;
			}
		}

		private T Get<T>(int id)
		{
			object v;
			return m_Parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T);
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetBool(int id, bool value)
		{
			m_Parameters[id] = value;
		}

		public bool GetBool(string name)
		{
			return Get<bool>(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			return Get<bool>(id);
		}

		public void SetFloat(string name, float value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetFloat(int id, float value)
		{
			m_Parameters[id] = value;
		}

		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			// Sets value at once, ignoring dampTime and deltaTime; Unity moves toward it over
			// time.
			m_Parameters[StringToHash(name)] = value;
		}

		public float GetFloat(string name)
		{
			return Get<float>(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			return Get<float>(id);
		}

		public void SetInteger(string name, int value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetInteger(int id, int value)
		{
			m_Parameters[id] = value;
		}

		public int GetInteger(string name)
		{
			return Get<int>(StringToHash(name));
		}

		public int GetInteger(int id)
		{
			return Get<int>(id);
		}

		public void SetTrigger(string name)
		{
			m_Parameters[StringToHash(name)] = true;
		}

		public void SetTrigger(int id)
		{
			m_Parameters[id] = true;
		}

		public void ResetTrigger(string name)
		{
			m_Parameters.Remove(StringToHash(name));
		}

		public void ResetTrigger(int id)
		{
			m_Parameters.Remove(id);
		}

		public void Play(string stateName)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(string stateName, int layer)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(int stateNameHash, int layer)
		{
			m_State = stateNameHash;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_State = stateNameHash;
		}

		/// <summary>
		/// Switches at once; Unity blends into the state over transitionDuration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration)
		{
			m_State = StringToHash(stateName);
		}

		public void CrossFade(int stateHashName, float transitionDuration)
		{
			m_State = stateHashName;
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			m_State = StringToHash(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State);
		}

		public void Update(float deltaTime)
		{
		}

		public void Rebind()
		{
		}
	}
}
