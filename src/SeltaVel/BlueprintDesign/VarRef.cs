/*
 * Wraps a getter and setter pair so a value can be shared and read or written through the _
 * property; every access calls the delegates.
 */
using System;

namespace SeltaVel.BlueprintDesign
{
	public class VarRef<T>
	{
		public T _
		{
			get
			{
				return this.m_Getter();
			}
			set
			{
				this.m_Setter(value);
			}
		}

		public VarRef(Func<T> Getter, Action<T> Setter)
		{
			this.m_Getter = Getter;
			this.m_Setter = Setter;
		}

		public override string ToString()
		{
			return this._.ToString();
		}

		private Func<T> m_Getter = null;

		private Action<T> m_Setter = null;
	}
}
