/*
 * Builds Formation objects as arrays of position-and-rotation slots, one per member, laid out
 * around a centre at the origin. GetFormation dispatches on the enum to a builder, passing the
 * count and three numeric arguments, of which only the first is read, as spacing or radius. Each
 * builder except SingleCentred records that first argument on the result with step 25 and bounds
 * 40 to 500.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class Formations
{
	/// <summary>
	/// Unlisted enum values fall back to Circle.
	/// </summary>
	public static Formation GetFormation(enumFormation eFormation, int number, float one, float two, float three)
	{
		switch (eFormation)
		{
		case enumFormation.Circle:
			return Circle(number, one, two, three);
		case enumFormation.Column:
			return Column(number, one, two, three);
		case enumFormation.Row:
			return Row(number, one, two, three);
		case enumFormation.SingleCentred:
			return SingleCentred(number, one, two, three);
		case enumFormation.VerticalColumn:
			return VerticalColumn(number, one, two, three);
		case enumFormation.DefensiveCircle:
			return DefensiveCircle(number, one, two, three);
		default:
			return Circle(number, one, two, three);
		}
	}

	public static Formation Column(int number, float spacing, float two = 0f, float three = 0f)
	{
		Formation.PR[] points = new Formation.PR[number];
		for (int i = 0; i < number; i++)
		{
			// Each slot sits spacing further back on the z axis: spacing 50 gives z = 0, -50,
			// -100.
			points[i] = new Formation.PR(new Vector3d(0.0, 0.0, -spacing * (float)i), Quaternion.identity);
		}
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.Column,
			FirstArg = spacing,
			FirstArgUsed = true,
			FirstArgName = "Spacing",
			FirstArgDelta = 25f,
			FirstArgMin = 40f,
			FirstArgMax = 500f
		};
		return result;
	}

	public static Formation Row(int number, float spacing, float two = 0f, float three = 0f)
	{
		// Integer division centres the row on x: number 5 gives offsets -2 to 2, so spacing 40
		// spans x = -80 to 80.
		int firstOffset = -(number - 1) / 2;
		Formation.PR[] points = new Formation.PR[number];
		for (int i = 0; i < number; i++)
		{
			points[i] = new Formation.PR(new Vector3d((firstOffset + i) * spacing, 0.0, 0.0), Quaternion.identity);
		}
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.Row,
			FirstArg = spacing,
			FirstArgUsed = true,
			FirstArgName = "Spacing",
			FirstArgDelta = 25f,
			FirstArgMin = 40f,
			FirstArgMax = 500f
		};
		return result;
	}

	public static Formation DefensiveCircle(int number, float range, float two = 0f, float three = 0f)
	{
		Formation.PR[] points = new Formation.PR[number];
		// For number 0 the step is infinite, but the loop never runs, so an empty array results.
		float angleStep = 360f / (float)number;
		float angle = 0f;
		Vector3 offset = new Vector3(0f, 0f, range);
		for (int i = 0; i < number; i++)
		{
			Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
			// Each slot keeps the yaw that placed it: number 4 and range 100 give (0,0,100),
			// (100,0,0), (0,0,-100), (-100,0,0).
			points[i] = new Formation.PR(new Vector3d(rotation * offset), rotation);
			angle += angleStep;
		}
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.Circle,
			FirstArg = range,
			FirstArgUsed = true,
			FirstArgName = "Radius",
			FirstArgDelta = 25f,
			FirstArgMin = 40f,
			FirstArgMax = 500f
		};
		return result;
	}

	public static Formation Circle(int number, float range, float two = 0f, float three = 0f)
	{
		Formation.PR[] points = new Formation.PR[number];
		float angleStep = 360f / (float)number;
		float angle = 0f;
		Vector3 offset = new Vector3(0f, 0f, range);
		for (int i = 0; i < number; i++)
		{
			Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
			// Positions match DefensiveCircle, but each slot's rotation is the inverse yaw, so the
			// slot at 90 degrees gets -90.
			points[i] = new Formation.PR(new Vector3d(rotation * offset), Quaternion.Inverse(rotation));
			angle += angleStep;
		}
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.Circle,
			FirstArg = range,
			FirstArgUsed = true,
			FirstArgName = "Radius",
			FirstArgDelta = 25f,
			FirstArgMin = 40f,
			FirstArgMax = 500f
		};
		return result;
	}

	public static Formation VerticalColumn(int number, float spacing, float two = 0f, float three = 0f)
	{
		Formation.PR[] points = new Formation.PR[number];
		for (int i = 0; i < number; i++)
		{
			// Slots stack upward on y, each pitched 90 degrees about x.
			points[i] = new Formation.PR(new Vector3d(0.0, spacing * (float)i, 0.0), Quaternion.Euler(90f, 0f, 0f));
		}
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.VerticalColumn,
			FirstArg = spacing,
			FirstArgUsed = true,
			FirstArgName = "Spacing",
			FirstArgDelta = 25f,
			FirstArgMin = 40f,
			FirstArgMax = 500f
		};
		return result;
	}

	public static Formation SingleCentred(int number = 1, float one = 0f, float two = 0f, float three = 0f)
	{
		// There is one slot at the origin whatever number says, and no first-argument metadata is
		// set.
		Formation.PR[] points = new Formation.PR[1];
		points[0] = new Formation.PR(Vector3d.Zero, Quaternion.identity);
		Formation result = new Formation(points)
		{
			eFormation = enumFormation.SingleCentred
		};
		return result;
	}
}
