/// <summary>
/// Four attitude scores, with an enum naming the same traits.
/// </summary>
public enum AnswerKind {courage,senseOfHumor,intelligence, artistic}

[System.Serializable]
public class Attitudes
{
	public int courage;
	public int senseOfHumor;
	public int intelligence;
	public int artistic;
}
