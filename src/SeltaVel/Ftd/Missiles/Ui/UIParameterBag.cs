using System.Collections.Generic;

using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Ui {
	/// <summary>
	/// Only Count of these seven are in use.
	/// </summary>
	public class UIParameterBag : PrototypeSystem {

		[LocalVariableScraped(111u, "###Missile_Missile.Attribute_ModuleType", "The module type", "(if applicable)")]
		public Var<int> ModuleType { get; set; } = new Var<int>(1);
	
		[Variable(0u, "P0", "")]
		public UIParameter P0 { get; set; } = new UIParameter();

		[Variable(1u, "P1", "")]
		public UIParameter P1 { get; set; } = new UIParameter();

		[Variable(2u, "P2", "")]
		public UIParameter P2 { get; set; } = new UIParameter();

		[Variable(3u, "P3", "")]
		public UIParameter P3 { get; set; } = new UIParameter();

		[Variable(4u, "P4", "")]
		public UIParameter P4 { get; set; } = new UIParameter();

		[Variable(5u, "P5", "")]
		public UIParameter P5 { get; set; } = new UIParameter();

		[Variable(6u, "P6", "")]
		public UIParameter P6 { get; set; } = new UIParameter();

		[LocalVariableScraped(30u, "###Missile_Missile.Attribute_SmokeColor", "Smoke color", "The colour of the smoke")]
		public VarColor SmokeColor { get; set; } = new VarColor(new Color(1f, 1f, 1f, 0f));

		public int Count { get; private set; } = 0;

		readonly List<UIParameter> _parameters = new List<UIParameter>();

		public UIParameterBag(uint uniqueId)
		:base(uniqueId){
			// The list order sets which P each index and each Add call maps to.
			_parameters.Add(P0);
			_parameters.Add(P1);
			_parameters.Add(P2);
			_parameters.Add(P3);
			_parameters.Add(P4);
			_parameters.Add(P5);
			_parameters.Add(P6);
		}

		/// <summary>
		/// Clears the count and the display labels only. Names, ranges and values stay until the
		/// next Assign overwrites them.
		/// </summary>
		public void ResetReadyForPopulation() {
			Count = 0;
			P0.DisplayValues = null;
			P1.DisplayValues = null;
			P2.DisplayValues = null;
			P3.DisplayValues = null;
			P4.DisplayValues = null;
			P5.DisplayValues = null;
			P6.DisplayValues = null;
		 }

		[IgnoreVariable("Ignore this Var type parameter")]
		public UIParameter this [int index]{
			get { return _parameters[index]; }
		}

		public UIParameter Add(string name, string description, float min, float max, float defaultValue, float step, string format = null){
			format = format ?? "{0}";
			// Hands out P0 to P6 in order. An eighth call runs past the list and throws.
			var param = _parameters[Count++];
			param.Assign(name, min, max, defaultValue, step, description, format);
			return param;
		}

		public void LoadValues(ExtraInfoArrayReadPackage v) {
			// Moves to the bracketed block and counts its elements.
			v.FindDelimiterAndSpoolToIt(DelimiterType.Bracket, true);
			int storedCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Bracket, true);
			// A count mismatch is only logged and loading continues.
			if(storedCount != Count){
				AdvLogger.LogWarning(string.Format("Invalid parameter count: expected |{0}, found {1}", Count, storedCount));
			}

			for(int i = 0; i < storedCount; i++){
				var f = v.GetNextFloat();
				// Every stored float is still read, but surplus ones are dropped. With Count 3 and
				// 5 stored, P0 to P2 are set and 5 floats are read; with fewer stored, the later
				// parameters keep their values.
				if(i < Count){
					this[i].Value = f;
				}
			}
		}

		/// <summary>
		/// Returns the struct enumerator of the list, so foreach covers all seven parameters
		/// whatever Count is.
		/// </summary>
		public List<UIParameter>.Enumerator GetEnumerator(){
			return _parameters.GetEnumerator();
		}
	}
}
