/*
 * Test version of the map generation choice: the editor flag is fixed in the constructor, and
 * after the base bookkeeping Result stores in DidAFullGen whether a full generation was chosen.
 */
namespace SeltaVel.Ftd.Planets.LoadingAndSaving.MapGenerationLogic
{
  public class TestMapGenLogic : MapGenLogic
  {
    public override bool IsEditor { get; }

    public TestMapGenLogic(bool isEditor) => this.IsEditor = isEditor;

    public bool DidAFullGen { get; private set; }

    public override bool Result(bool fullGen, string id, string version)
    {
      base.Result(fullGen, id, version);
      this.DidAFullGen = fullGen;
      return fullGen;
    }
  }
}
