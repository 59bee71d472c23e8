/*
 * Reads and writes an object's text; SetText also returns a string.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

public interface IBlockWithText
{
    string SetText(string str);
    string GetText();
    IdSet IdSet{get;}
    bool StillSavingStringsLikeThis{get;}
}
