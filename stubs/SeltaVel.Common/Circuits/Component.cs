// Replacement for the framework's Component (a part of a breadboard circuit), written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Circuits.ComponentTypes.Bases;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits
{
	/// <summary>
	/// A part of a breadboard circuit: it reads its inputs, works out a value and sets it on its
	/// outputs, which pass it on to the inputs linked to them.
	/// </summary>
	public abstract class Component : PrototypeSystem
	{
		protected Component() : base(0u)
		{
		}

		public abstract Guid ComponentTypeId { get; }

		public virtual string Description
		{
			get
			{
				return GetType().Name;
			}
		}

		public Var<float> Width { get; } = new Var<float>(100f);

		public Var<float> Height { get; } = new Var<float>(50f);

		public BInputList BInputs { get; } = new BInputList();

		public List<AOutput> AOutputs { get; } = new List<AOutput>();

		public virtual int MaxInputs
		{
			get
			{
				return 0;
			}
		}

		public virtual int MinInputs
		{
			get
			{
				return 0;
			}
		}

		public virtual int MaxOutputs
		{
			get
			{
				return 0;
			}
		}

		public virtual int MinOutputs
		{
			get
			{
				return 0;
			}
		}

		public AOutput CreateOutput(bool latched = false)
		{
			AOutput output = new AOutput(this, latched);
			AOutputs.Add(output);
			return output;
		}

		public BInput CreateInput(bool latched = false)
		{
			BInput input = new BInput(this, latched);
			BInputs.Add(input);
			return input;
		}

		/// <summary>
		/// Sets the value on every output.
		/// </summary>
		protected void AssignToOutputs<T>(T value)
		{
			foreach (AOutput output in AOutputs)
			{
				output.SetValue(value);
			}
		}

		/// <summary>
		/// Sets a value on one output.
		/// </summary>
		protected void AssignToOutput<T>(int index, T value)
		{
			if (index >= 0 && index < AOutputs.Count)
			{
				AOutputs[index].SetValue(value);
			}
		}

		/// <summary>
		/// The value received on an input, when the input exists and has received one.
		/// </summary>
		protected bool TryGetInputFloat(int index, out float value)
		{
			if (index >= 0 && index < BInputs.Count && BInputs[index].Value != null)
			{
				value = BInputs[index].GetFloat();
				return true;
			}
			value = 0f;
			return false;
		}

		/// <summary>
		/// The value received on an input, or 0 when the input is missing or has received nothing.
		/// </summary>
		protected float GetInputFloat(int index)
		{
			float value;
			TryGetInputFloat(index, out value);
			return value;
		}

		/// <summary>
		/// True when every latched input has received a value.
		/// </summary>
		protected bool AllInputsReadyOrNotLatched
		{
			get
			{
				foreach (BInput input in BInputs)
				{
					if (input.Latched && !input.Ready)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Lets the width of the component's display be changed; the width is kept in Width.
		/// </summary>
		protected void CreateWidthAdjuster(CircuitComponentStandardEditorSegment segment)
		{
			segment.WidthSetting = Width;
		}

		/// <summary>
		/// Works out the component's value and sets it on its outputs; true when it ran.
		/// </summary>
		public virtual bool Run()
		{
			return true;
		}

		public virtual string GetString()
		{
			return string.Empty;
		}

		public virtual string DescribeInput(int i)
		{
			return string.Empty;
		}

		public virtual string DescribeOutput(int i)
		{
			return string.Empty;
		}

		public virtual string DescribeOutputLink(int index)
		{
			return DescribeOutput(index);
		}

		public virtual void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
		}

		/// <summary>
		/// Shows the component's description in the standard segment.
		/// </summary>
		public virtual void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.Description = Description;
		}

		/// <summary>
		/// Adds an output as the add-output button does, while fewer than the most allowed.
		/// </summary>
		protected void CreateAddOutputButton(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.AddOutput = () =>
			{
				if (AOutputs.Count < MaxOutputs)
				{
					CreateOutput();
				}
			};
		}

		/// <summary>
		/// Adds an input as the add-input button does, while fewer than the most allowed.
		/// </summary>
		protected void CreateAddInputButton(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.AddInput = () =>
			{
				if (BInputs.Count < MaxInputs)
				{
					CreateInput();
				}
			};
		}
	}
}
