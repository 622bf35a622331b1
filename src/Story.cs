/*
 * Serializable story data: each Story names up to three quest kinds with target counts, how it is
 * told, its background, and a list of plane entries that carry the dialogue.
 */
using System.Collections.Generic;

public enum QuestKind {Null,Kill,Chack,Pekhe,Zaye,Arbade,Endless };
public enum ActorKind {Director,Zhila,Leyla,Esi };
public enum StoryTellingKind {QuestAnswer,AutoSelect,NoStory,Releationship,Answering };
public enum BackgroundKind {Studio,Cafe,BackStreet,Darakeh,Naderi,Bazaar,Alley,Street,Toopkhooneh};


[System.Serializable]
public class Story
{
	public string finalWord;
	public QuestKind gameQuest1;
	public QuestKind gameQuest2;
	public QuestKind gameQuest3;
	public int gameQuest1_Count;
	public int gameQuest2_Count;
	public int gameQuest3_Count;
	public StoryTellingKind storyTellingKind;
	public BackgroundKind bakgroundKind;
	public List <plane> plane = new List<plane>();
}
