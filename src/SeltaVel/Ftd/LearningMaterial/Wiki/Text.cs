/*
 * Wiki content that draws a fixed string in a standard segment at the automatic insert position.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using Ui.Consoles.Interpretters.Simple;

    public class Text : IContent
    {
        private string _text;

        public Text(string text)
        {
            _text = text;
        }

        public void Draw(WikiTab wikiTab)
        {
            var s2 = wikiTab.CreateStandardSegment(Ui.Consoles.InsertPosition.Auto);
            s2.AddInterpretter(StringDisplay.Quick(_text));
        }
    }
}
