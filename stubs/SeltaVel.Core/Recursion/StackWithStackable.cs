// Replacement for the framework's StackWithStackable (runs steps from a stack until none are left), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Recursion
{
	public class StackWithStackable<T> : IStack<T>
	{
		readonly Stack<T> _stack;

		public StackWithStackable(int capacity)
		{
			_stack = new Stack<T>(capacity);
		}

		public int Count => _stack.Count;

		public StackInsertRules InsertRule { get; set; }

		public void AddToStack(T item)
		{
			if (InsertRule == StackInsertRules.DontAddDuplicatesOfPendingItems && _stack.Contains(item))
			{
				return;
			}
			_stack.Push(item);
		}

		/// <summary>Runs the first step, then every step added, last added first, until the stack is empty. Each step must be an IStackable of T.</summary>
		public void Run(T first)
		{
			_stack.Clear();
			_stack.Push(first);
			while (_stack.Count > 0)
			{
				T item = _stack.Pop();
				if (!(item is IStackable<T> step))
				{
					throw new InvalidOperationException(typeof(T).Name + " step " + item + " cannot run itself");
				}
				step.Call(this);
			}
		}
	}
}
