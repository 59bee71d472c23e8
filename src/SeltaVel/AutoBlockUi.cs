/*
 * Builds a console window of editing controls for a block by reflection. Each property of T whose
 * type derives from PrototypeSystem, except IdSet, is read from the focused block. Inside it, each
 * public property that is an int, float, bool or string Var, or a VarVector2PairClamp, gets a
 * control from the matching Quick factory. All controls stack in one bottom segment, and
 * properties matching none of these types are skipped.
 */
using System;
using System.Linq;
using System.Reflection;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel
{
	public class AutoBlockUi<T> : ConsoleUi<T> where T : Block
	{
		private readonly string _title;

		/// <summary>
		/// A null title falls back to focus.Name, read once here and stored, so later renames do
		/// not change the window title.
		/// </summary>
		public AutoBlockUi(T focus, string title = null) : base(focus)
		{
			if (title == null)
			{
				title = focus.Name;
			}

			_title = title;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow _cw = base.NewWindow(0, _title, new CentralRectangle(0.4f, 0.15f));
			_cw.DisplayTextPrompt = false;

			ScreenSegmentStandard _sss = _cw.Screen.CreateStandardSegment(InsertPosition.OnBottom);
			_sss.SpaceAbove = 20;
			
			PropertyInfo[] blockProperties = typeof(T).GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo blockProperty in blockProperties)
			{
				// All "Var" properties are a subtype of PrototypeSystem
				if (!typeof(PrototypeSystem).IsAssignableFrom(blockProperty.PropertyType))
					continue;

				// The Vars of PrototypeIDs don't need to be displayed
				if(blockProperty.Name == "IdSet")
					continue;
				
				object blockVar = blockProperty.GetValue(_focus);
				// Check if the var contains any other Vars inside it (e.g. local Vars), and iterate these too
				PropertyInfo[] localVarProperties = blockProperty.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
				foreach (PropertyInfo localVarProperty in localVarProperties)
				{
					MethodInfo method = null;
					try
					{
						// The first matching type in this chain picks the factory; if none
						// matches, method stays null and no control is added.
						if (typeof(Var<int>).IsAssignableFrom(localVarProperty.PropertyType))
						{
							method = typeof(Quick).GetMethod("SliderInt", BindingFlags.Public | BindingFlags.Static);
						}
						else if (typeof(Var<float>).IsAssignableFrom(localVarProperty.PropertyType))
						{
							method = typeof(Quick).GetMethod("Slider", BindingFlags.Public | BindingFlags.Static);
						}
						else if (typeof(Var<bool>).IsAssignableFrom(localVarProperty.PropertyType))
						{
							method = typeof(Quick).GetMethod("Toggle", BindingFlags.Public | BindingFlags.Static);
						}
						else if (typeof(VarVector2PairClamp).IsAssignableFrom(localVarProperty.PropertyType))
						{
							method = typeof(Quick).GetMethod("DoubleNubBar", BindingFlags.Public | BindingFlags.Static);
						}
						else if (typeof(Var<string>).IsAssignableFrom(localVarProperty.PropertyType))
						{
							method = typeof(Quick).GetMethod("TextInput", BindingFlags.Public | BindingFlags.Static);
						}

						if (method != null)
						{
							// The factory is made generic over the outer Var's type, not the inner
							// property's type, and it is handed the outer Var object itself.
							method = method.MakeGenericMethod(blockProperty.PropertyType);

							// The first two arguments are the outer Var and a label function
							// returning the inner property's name; Type.Missing fills every other
							// parameter so it takes its declared default, e.g. a four-parameter
							// factory gets [var, label, Missing, Missing].
							var args = new[] {blockVar, (Func<object, string>)((x) => localVarProperty.Name)}
								.Concat(Enumerable.Repeat(Type.Missing, method.GetParameters().Length - 2))
								.ToArray();

							IInterpretter interpreter = method.Invoke(null, args) as IInterpretter;
							_sss.AddInterpretter(interpreter);
						}
					}
					catch (Exception e)
					{
						// A failure on one inner property drops only that control, and the loops
						// carry on; the exception is logged only in debug builds.
						if (Core.Constants.Get.IsDebugBuild)
							AdvLogger.LogException("AutoBlockUi error, method " + (method != null ? method.Name : null) + ", var " + localVarProperty.Name, e);
					}
				}
			}

			return _cw;
		}
	}
}
