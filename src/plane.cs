/*
 * One dialogue step: three quest text lines, a supporting actor and its answers.
 */
using System.Collections.Generic;

[System.Serializable]
public class plane
{
	public string mainQuestLine1;
	public string mainQuestLine2;
	public string mainQuestLine3;
	public ActorKind supportActor;
	/// <summary>
	/// The 4 only sets the starting capacity; the list still begins empty.
	/// </summary>
	public List<Answers> answer = new List<Answers>(4);
}
