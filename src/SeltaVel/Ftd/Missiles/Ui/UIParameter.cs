/*
 * A clamped float parameter for the missile UI that carries a display name, a description, a step
 * and a format string. Every write through Value or Us is rounded by
 * Rounding.RIncrementFromDefault, using Step and Initial, before the base stores it. Assign
 * configures the parameter and picks the decimal places from the step. Formatted shows a fixed
 * label from DisplayValues when one exists, and otherwise the formatted number.
 */
using System.Collections.Generic;

using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Missiles.Ui {
	public class UIParameter : VarFloatClamp {
		public string Name { get; set; }
		public string Description { get; set; }
		public float Step { get; set; }
		public Dictionary<float, string> DisplayValues { get; set; }
		private string _format;

		public string Formatted {
			get {
				string s;
				// The lookup needs an exact float key, so a label shows only when Value equals it
				// exactly after rounding.
				return (DisplayValues != null && DisplayValues.TryGetValue(Value, out s)) 
				    ? s : string.Format(_format, Value);
			}
		}

		public float Value {
			get { return Us; }
			set { Us = value; }
		}

		public override float Us { 
			get { return base.Us; } 
			set { base.Us = Rounding.RIncrementFromDefault(value, Step, Initial); } 
		}

		public UIParameter() : base(-1000, -100000, 100000, 0){
			Step = 0.1f;
			Name = "Undefined";
			Description = "None";
			_format = "{0:0.#}";
		}

		protected static float GetAutomaticDefault(float min, float max){
			// A range that spans zero gives 0. Otherwise it gives the midpoint, so 2..8 gives 5.
			return (min <= 0 && max >= 0) ? 0 : (min + max) / 2;
		}

		protected static float GetAutomaticStep(float min, float max) {
			// The step follows the width of the range: a width of 0.5 gives 0.01, 50 gives 1, and
			// 500 gives 5.
			var diff = max - min;
			if(diff <= 1)
				return 0.01f;
			if(diff <= 10)
				return 0.1f;
			if(diff <= 100)
				return 1;
			return 5;
		}

		public void Assign(string name, float min, float max, float defaultValue, float step,  string description, string format){
			Name = name;
			Description = description;
			Step = step;

			// The thresholds sit just below 1, 0.1 and so on, so float steps such as 0.1f still
			// land in their band. A step of 0.05 gives "{0:0.##}". Only a bare "{0}" is rewritten.
			if(step > 0.99f){
				_format = format.Replace("{0}", "{0:F0}");
			}
			else if(step > 0.099f){
				_format = format.Replace("{0}", "{0:0.#}");
			}
			else if(step > 0.0099f){
				_format = format.Replace("{0}", "{0:0.##}");
			}
			else if(step > 0.00099f){
				_format = format.Replace("{0}", "{0:0.###}");
			}
			else if(step > 0.000099f){
				_format = format.Replace("{0}", "{0:0.####}");
			}
			else{
				_format = format;
			}

			Min = min;
			Max = max;
			AlterDefault(defaultValue);
		}
	}
}
