/*
 * One tab of the knowledge window. It shows a card for every guide segment whose Type includes
 * this tab's KnowledgeType flag. Choosing a card makes that segment current in
 * KnowledgeProgression.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public class Tab : SuperScreen<KnowledgeGuide>
	{
		private readonly KnowledgeType _type;

		public Tab(ConsoleWindow window, KnowledgeGuide focus, KnowledgeType type, string name, string tip) : base(window, focus)
		{
			Name = new Content(name, new ToolTip(tip, 200f));
			_type = type;
		}

		public override void Build()
		{
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(6, 20);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentTable.NameWhereApplicable = Name.Display;
			screenSegmentTable.SpaceAbove = 40f;
			foreach (KnowledgeSegment current in this._focus.AllSegments)
			{
				// A segment with several flags set matches every tab that uses one of those flags.
				// If _type were zero, HasFlag would match every segment.
				if (current.Type.HasFlag(this._type))
				{
					screenSegmentTable.AddInterpretter(new KnowledgeCard(current, delegate(KnowledgeSegment i)
					{
						KnowledgeProgression.SetSegment(i);
					}, false));
				}
			}
			CreateSpace();
		}

		private void DrawTable(KnowledgeType type)
		{
		}
	}
}
