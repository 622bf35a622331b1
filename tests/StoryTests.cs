/*
 * The story: the page flow of each telling kind, the answers' effects, the way
 * on to the game, and the story tools.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the Story scene at a chosen level and steps it with NextPage and Answer, checking the page
/// and plane counters, the attitude and actor prefs each answer writes, and the scene it ends on.
/// Answering on the question page moves to the answer page. Paging past a plane's last page starts
/// the next plane, and after the last plane the fader runs, the quest and target are stored, and
/// the next scene loads. The last test calls the editor tools and the static title, hint and news
/// builders.
/// </summary>
public class StoryTests {
    /// <summary>
    /// The level pref is appended after the others, so it overwrites any level passed in prefs.
    /// </summary>
    static StoryManager Story(int level, params (string, object)[] prefs) {
        Scene.Load("Story", prefs.Append(("level", (object)level)).ToArray());
        return Scene.Get<StoryManager>();
    }

    [Fact]
    public void AQuestAnswerStoryRunsTwoPlanesRaisesTheAttitudesAndGoesToTheTutorial() {
        StoryManager story = Story(0);
        Assert.True(story.tutorial.activeSelf);
        Assert.Equal(0, story.page);
        // "screen" lists the visible texts; normally the question shows but no tester, quest or
        // formula fields.
        List<string> page = Scene.Run("screen");
        Assert.Contains(page, t => t.StartsWith("questText: "));
        Assert.DoesNotContain(page, t => t.StartsWith("testers[") || t.StartsWith("Quest") || t.StartsWith("formul"));
        // Paper mode adds 30 tester entries to the screen.
        Assert.Equal(30, Scene.Run("call StoryManager.ShowEditorPaperMode true", "screen").Count(t => t.StartsWith("testers[")));
        Scene.Run("call StoryManager.ShowEditorPaperMode false");
        Scene.Run("call StoryManager.NextPage");
        Assert.Equal(1, story.page);
        // Next is hidden on the question page, so only an answer moves the story on.
        Assert.False(story.NextButton.activeSelf);
        // Answer 0 raises courage by 1 and shows its name with a plus sign. It jumps to page 2,
        // where answer 0's three lines fill the complete answer.
        Scene.Run("call StoryManager.Answer 0");
        Assert.Equal(1, PlayerPrefs.GetInt("courae"));
        Assert.Equal("+" + "شجاعت".faConvert(), story.plusText_text.text);
        Assert.Equal(2, story.page);
        Assert.Equal(("Answer 0 said 1\nAnswer 0 said 2\nAnswer 0 said 3").faConvert(), story.completeAnswer_Text.text);
        // Two NextPage calls from page 2 end the first plane and open plane 1 at page 0.
        Scene.Run("call StoryManager.NextPage", "call StoryManager.NextPage");
        Assert.Equal(1, story.plane);
        Assert.Equal(0, story.page);
        Scene.Run("call StoryManager.NextPage", "call StoryManager.Answer 3", "call StoryManager.NextPage", "call StoryManager.NextPage");
        Assert.Equal(1, PlayerPrefs.GetInt("artistic"));
        Assert.True(story.fader.GetBool("fade"));
        // After the fade the quest kind Kill and targetLevel TutorialGame are stored, since the
        // tutorial has not been played; 0.1 s later that scene loads.
        Scene.Run("wait 1.1");
        Assert.Equal((float)QuestKind.Kill, PlayerPrefs.GetFloat("questKind"));
        Assert.Equal("TutorialGame", PlayerPrefs.GetString("targetLevel"));
        Scene.Run("wait 0.1");
        Assert.Equal("TutorialGame", Host.LoadedScene);
    }

    [Fact]
    public void AnAutoSelectStoryStepsTwoPagesAtATimeAndGoesToTheGame() {
        // With the tutorial played and Intelligence as the super power, one NextPage jumps from
        // page 0 to page 2, answering for the player.
        StoryManager story = Story(1, ("TutorialPlayed", 1), ("SuperPower", "Intelligence"));
        Scene.Run("call StoryManager.NextPage");
        Assert.Equal(2, story.page);
        // the super power picks the answer
        Assert.Equal(("Answer 2 said 1\nAnswer 2 said 2\nAnswer 2 said 3").faConvert(), story.completeAnswer_Text.text);
        Scene.Run("call StoryManager.NextPage", "call StoryManager.NextPage", "wait 1.2");
        Assert.Equal("Game", Host.LoadedScene);
        // Reaching the game from this story stores playedLevel 1.
        Assert.Equal(1, PlayerPrefs.GetInt("playedLevel"));
    }

    [Fact]
    public void ANoStoryLevelGoesStraightToTheGame() {
        Scene.Load("Story", ("level", 4), ("TutorialPlayed", 1));
        Scene.Run("wait 0.1");
        Assert.Equal("Game", Host.LoadedScene);
    }

    [Fact]
    public void RelationshipAndAnsweringAnswersChangeTheActorsStanding() {
        // story 2's first plane is told with Leyla
        Story(2);
        // Answer 0 in a plane told with Leyla gives Leyla +1, Zhila and Esi −1, and leaves
        // Director unchanged.
        Scene.Run("call StoryManager.NextPage", "call StoryManager.Answer 0");
        Assert.Equal(new[] { 1, -1, -1, 0 }, new[] { PlayerPrefs.GetInt("Leyla"), PlayerPrefs.GetInt("Zhila"), PlayerPrefs.GetInt("Esi"), PlayerPrefs.GetInt("Director") });
        // The further answers, called without paging, set respect and nevermind to 1 and bring
        // Leyla back to 0.
        Scene.Run("call StoryManager.Answer 1", "call StoryManager.Answer 2", "call StoryManager.Answer 3");
        Assert.Equal(1, PlayerPrefs.GetInt("respect"));
        Assert.Equal(1, PlayerPrefs.GetInt("nevermind"));
        Assert.Equal(0, PlayerPrefs.GetInt("Leyla"));

        // story 3's first plane is told with Esi
        StoryManager story = Story(3);
        Scene.Run("call StoryManager.NextPage", "call StoryManager.Answer 0");
        // With Esi the answer gives Esi +2 and Leyla −1, and the plus text names a different
        // quality.
        Assert.Equal(new[] { 2, -1 }, new[] { PlayerPrefs.GetInt("Esi"), PlayerPrefs.GetInt("Leyla") });
        Assert.Equal("+" + "توجه کردن".faConvert(), story.plusText_text.text);
        Scene.Run("call StoryManager.Answer 3");
        Assert.Equal(0, PlayerPrefs.GetInt("Esi"));
    }

    [Fact]
    public void TheStoryTools() {
        StoryManager story = Story(0);
        // TutorialDone hides the overlay and records storyTutorial = 1.
        Scene.Run("call StoryManager.TutorialDone");
        Assert.False(story.tutorial.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("storyTutorial"));
        Scene.Run("call StoryManager.ShowEditorPaperMode true");
        Assert.True(story.testerCanvas.activeSelf);
        // Quest mode hides the paper canvas, so only one of the two tool canvases shows at a time.
        Scene.Run("call StoryManager.ShowEditorQuestMode true");
        Assert.True(story.questCanvas.activeSelf);
        Assert.False(story.testerCanvas.activeSelf);

        // The words after the method name form the search phrase. It is found in complete answer 3
        // of sequence 0, plane 1, and in no main quest.
        Scene.Run("call StoryManager.SearchForWord Answer 2 said");
        Assert.True(Scene.Logged("find complete answer 3 " + "Answer 2 said".faConvert() + " in seq 0 / plane 1"));
        Assert.False(Scene.Logged("find main quest"));
        Scene.Run("call StoryManager.SupportingActorInfo");
        // the Releationship stories 2, 7, 12, 17, 22, 27 are first told by Leyla, Esi, Director,
        // Zhila, Leyla, Esi
        Assert.Equal("1  " + "کارگردان".faConvert(), story.supportingActor_info[0].text);
        // Leyla opens two of the six stories and the director one, matching the counts shown.
        Assert.Equal("2  " + "لیلا".faConvert(), story.supportingActor_info[2].text);

        // Finalize toggles finalizeAssets[0]: the first call hides it and the second shows it
        // again.
        Scene.Run("call StoryManager.Finalize");
        Assert.False(story.finalizeAssets[0].activeSelf);
        Scene.Run("call StoryManager.Finalize");
        Assert.True(story.finalizeAssets[0].activeSelf);
        story.answersPositions = new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0) };
        // With the four positions set, RandomAnswerPose true leaves answer 2 at the third
        // position.
        Scene.Run("call StoryManager.RandomAnswerPose true");
        Assert.Equal(new Vector3(3, 0, 0), story.answersObjects[2].localPosition);
        Scene.Run("call StoryManager.PoseCurrentFrame");
        Assert.Equal(new Vector3(-500, -242, 0), story.cFrame.localPosition);

        // The count follows the shaped phrase, a single Pekhe uses its own phrase with no number,
        // and the news count sits between its two shaped parts.
        Assert.Equal(" تا چک بزن".faConvert() + 3, StoryManager.ChangeTitle(QuestKind.Chack, 3));
        Assert.Equal("یه دونه پخ کن".faConvert(), StoryManager.ChangeTitle(QuestKind.Pekhe, 1));
        Assert.Equal("ضایع با چک پر میشه".faConvert(), StoryManager.ChangeHint(QuestKind.Zaye));
        Assert.Equal(" نفر عربده کشید!".faConvert() + 2 + "در جذابترین قسمت فیلم بر سر ".faConvert(), StoryManager.ChangeMagNews(QuestKind.Arbade, 2));
    }
}
