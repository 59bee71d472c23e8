namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	/// <summary>
	/// Marks one entry of the knowledge base.
	/// </summary>
	public interface IKnowledge
	{
	}
}
