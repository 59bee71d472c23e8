/*
 * Wiki content that pairs a key definition with a description of its action. Drawing shows the
 * description on its own horizontal row.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
  using PlayerProfiles;
  using Ui.Consoles.Interpretters.Simple;

  public class KeyMapping : IContent
    {
        public KeyDef KeyDef;

        public string WhatItDoes;

        public KeyMapping(KeyDef def, string whatItDoes)
        {
            KeyDef = def;
            WhatItDoes = whatItDoes;
        }

        public void Draw(WikiTab wikiTab)
        {
            var s = wikiTab.CreateStandardHorizontalSegment();

            s.AddInterpretter(StringDisplay.Quick(WhatItDoes));
        }
    }
}
