/*
 * The essentials tab lays out the guide's main segments as a snake through a six-column table. The
 * arrow on each card points to the next card.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public class TabSerpent : SuperScreen<KnowledgeGuide>
	{
		public TabSerpent(ConsoleWindow window, KnowledgeGuide focus, string name, string tip) : base(window, focus)
		{
			Name = new Content(name, new ToolTip(tip, 200f));
		}

		public override void Build()
		{
			CreateSpace();
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(6, 20);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.eTableOrder = default(ScreenSegmentTable.TableOrder);
			// Trace: cards 0–5 fill row 0 left to right, and card 6 sits alone at row 1, column 5.
			// Cards 7–12 fill row 2 right to left, and card 13 sits alone at row 3, column 0. Card
			// 14 starts row 4 going right.
			bool goingRight = true;
			bool justTurned = false;
			int columnIndex = 0;
			int rowIndex = 0;
			float x = 0f;
			float y = 0f;
			KnowledgeCard knowledgeCard = null;
			foreach (KnowledgeSegment current in this._focus.MainSegments)
			{
				// Placed at row rowIndex, column columnIndex before the position is advanced for the next
				// card.
				knowledgeCard = screenSegmentTable.AddInterpretter(new KnowledgeCard(current, delegate(KnowledgeSegment i)
				{
					KnowledgeProgression.SetSegment(i);
				}, false), rowIndex, columnIndex);
				if (justTurned)
				{
					rowIndex++;
					justTurned = false;
					knowledgeCard.Arrow = Arrow.Down;
				}
				else if (goingRight)
				{
					columnIndex++;
					knowledgeCard.Arrow = Arrow.Right;
					if (columnIndex >= 6)
					{
						columnIndex = 5;
						rowIndex++;
						justTurned = true;
						goingRight = false;
						knowledgeCard.Arrow = Arrow.Down;
					}
				}
				else
				{
					columnIndex--;
					knowledgeCard.Arrow = Arrow.Left;
					if (columnIndex < 0)
					{
						columnIndex = 0;
						rowIndex++;
						justTurned = true;
						goingRight = true;
						knowledgeCard.Arrow = Arrow.Down;
					}
				}
			}
			// The last card points nowhere. A spacer the size of a card is passed to FillEmpty
			// along with the final rowIndex.
			knowledgeCard.Arrow = Arrow.None;
			x = knowledgeCard.PrescribedWidth.Pixels;
			y = knowledgeCard.PrescribedHeight.Pixels;
			var empty = new Empty();
			empty.PrescribedWidth = new PixelSizing(x, Dimension.X);
			empty.PrescribedHeight = new PixelSizing(y, Dimension.Y);
			screenSegmentTable.FillEmpty(empty, rowIndex);
			CreateSpace();
		}

		private void DrawTable()
		{
		}
	}
}
