/// <summary>
/// One answer choice: a short label, three full versions and three reactions.
/// </summary>
[System.Serializable]
public class Answers
{
	public string short_Answer;
	public string complete_Answers_1;
	public string complete_Answers_2;
	public string complete_Answers_3;
	public string react_1;
	public string react_2;
	public string react_3;
}
