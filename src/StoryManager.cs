/*
 * Runs a branching dialogue scene. It reads the player's level and super power from PlayerPrefs,
 * shows the matching Story entry page by page, and then hands off to the gameplay scene. Start
 * picks the sequence, places the actors and background, and calls Show. NextPage and Answer
 * advance the shared page and plane counters; Answer first writes stat and relationship changes to
 * PlayerPrefs. Show rebuilds all visible text and toggles the page-specific objects from sequence,
 * plane, page and currentAnswer, so those must be set before it runs. When a sequence ends,
 * LoadLevel stores the quest kind and count and loads the Loading scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by casting ActorKind to int in ChangeActors, so the element order must follow the
    /// enum's declaration order.
    /// </summary>
    public GameObject[] supportingActors;
    /// <summary>
    /// Each animator gets its "talk" bool set in Show, true on pages 0 and 3, when the supporting
    /// side speaks.
    /// </summary>
    public Animator[] supportingActorsAnimator;
    /// <summary>
    /// Indexed by casting story[sequence].bakgroundKind to int, so the element order must follow
    /// that enum's order.
    /// </summary>
    public GameObject[] Backgrounds;
    /// <summary>
    /// Tinted white while a supporting actor speaks (pages 0 and 3) and gray otherwise; actor_image
    /// always gets the opposite tint.
    /// </summary>
    public UnityEngine.UI.Image[] supportinActor_image;
    /// <summary>
    /// One entry per sequence. The saved level and the chart loops index it directly, so it needs
    /// more entries than the highest level and at least as many as QuestNames and QuestAmar. Show
    /// reads planes 0 and 1 of the current entry, so every entry reached needs two planes with four
    /// answers each.
    /// </summary>
    public List<Story> story = new List<Story>();
    /// <summary>
    /// Editor paper view filled by Show. It needs at least 30 entries: 0 to 12 for plane 0, 13 to
    /// 25 for plane 1, and 26 to 29 for the headers.
    /// </summary>
    public UnityEngine.UI.Text[] testers;
    public GameObject testerCanvas;
    public GameObject questCanvas;

    [HideInInspector]
    public int sequence;
    [HideInInspector]
    public int plane;
    [HideInInspector]
    public int page;
    [HideInInspector]
    public int currentAnswer;

    public UnityEngine.UI.Text mailQuestText;
    public UnityEngine.UI.Text questText;
    public UnityEngine.UI.Text answer_1_Text;
    public UnityEngine.UI.Text answer_2_Text;
    public UnityEngine.UI.Text answer_3_Text;
    public UnityEngine.UI.Text answer_4_Text;
    public UnityEngine.UI.Text completeAnswer_Text;
    public UnityEngine.UI.Text Reaction_Text;
    /// <summary>
    /// QuestNames, QuestAmar, QuestLines and QuestLinesBack are parallel chart columns, one per
    /// sequence index. ArrangeQuestPositions places them and ShowQuestFurmula fills them.
    /// </summary>
    public UnityEngine.UI.Text[] QuestNames;
    public UnityEngine.UI.Text[] QuestAmar;
    public UnityEngine.UI.Image[] QuestLines;
    public UnityEngine.UI.Image[] QuestLinesBack;
    public Transform QuestAmarPanel;

    public UnityEngine.UI.Text formul;

    public GameObject[] page1_objects;
    public GameObject[] page3_0_objects;
    public GameObject[] page0_objects;
    public GameObject[] page1_2_objects;
    public GameObject[] completeAnswers_Objects;
    public GameObject[] reaction_Objects;

    public UnityEngine.UI.Image[] actor_image;

    public GameObject NextButton;

    public AudioSource click;
    public Animator fader;

    public Animator actor_animator;

    /// <summary>
    /// The four answer buttons. Each index matches the value passed to Answer; RandomAnswerPose
    /// only moves the buttons between the slots in answersPositions.
    /// </summary>
    public RectTransform[] answersObjects;

    /// <summary>
    /// Static, so the value outlives this component. It mirrors sequence after Start or
    /// SetSelectedLevel.
    /// </summary>
    public static int myLevel;

    /// <summary>
    /// Layout case last chosen by RandomAnswerPose, from 0 to 6.
    /// </summary>
    int ranPoses = 0;
    public Vector3[] answersPositions = new Vector3[4];

    /// <summary>
    /// Vertical scale step for the chart background bars. ArrangeQuestPositions multiplies it by 3
    /// plus the column index.
    /// </summary>
    public float normalSmaple = 0.3F;

    public UnityEngine.UI.Text plusText_text;
    public Animator plusText_animator;

    public GameObject tutorial;

    bool showTutorial;

    /// <summary>
    /// Toggled together by Finalize; the active state of the first element decides which way they
    /// all go.
    /// </summary>
    public GameObject[] finalizeAssets;
    bool finalized;

    public string mySuperPower;

    /// <summary>
    /// Counts Releationship sequences by the supporting actor of their first plane and writes each
    /// total plus a label into supportingActor_info. The output order is Director, Zhila, Leyla,
    /// Esi in elements 0 to 3, whatever the ActorKind order is. For example, three Releationship
    /// entries with Leyla on plane 0 write "3" into element 2. Every story entry needs at least one
    /// plane, and supportingActor_info needs four elements.
    /// </summary>
    public void SupportingActorInfo()
    {
        int zhilaCount = 0;
        int leylaCount = 0;
        int DirectorCount = 0;
        int EsiCount = 0;

        for (int i = 0; i < story.Count; i++)
        {
            if (story[i].storyTellingKind == StoryTellingKind.Releationship)
            {
                if (story[i].plane[0].supportActor == ActorKind.Leyla)
                    leylaCount++;
                if (story[i].plane[0].supportActor == ActorKind.Zhila)
                    zhilaCount++;
                if (story[i].plane[0].supportActor == ActorKind.Director)
                    DirectorCount++;
                if (story[i].plane[0].supportActor == ActorKind.Esi)
                    EsiCount++;
            }
        }

        supportingActor_info[0].text = DirectorCount + "  " + "کارگردان".faConvert();
        supportingActor_info[1].text = zhilaCount + "  " + "ژیلا".faConvert();
        supportingActor_info[2].text = leylaCount + "  " + "لیلا".faConvert();
        supportingActor_info[3].text = EsiCount + "  " + "اسی".faConvert();
    }

    /// <summary>
    /// Hides both the editor paper canvas and the quest canvas before Start runs, so neither
    /// appears until one of the ShowEditor methods is called.
    /// </summary>
    void Awake()
    {
        ShowEditorPaperMode(false);
    }

    /// <summary>
    /// If the first asset is active, all of them are hidden and finalized becomes true; otherwise
    /// all are shown and it becomes false. The array must not be empty, because element 0 is read
    /// first.
    /// </summary>
    public void Finalize()
    {
        if (finalizeAssets[0].active)
            finalized = true;
        else
            finalized = false;

        foreach (GameObject go in finalizeAssets)
            go.SetActive(!finalized);
    }

    /// <summary>
    /// Editor search over every sequence and plane. It logs which text groups contain word: the
    /// quest lines, the short answers, and each answer's complete-answer and reaction lines. It
    /// writes one log line per matching group, not one per match. String.IndexOf(string) compares
    /// with the current culture. An empty word matches every group and a null word throws. Each
    /// plane needs four answers with non-null strings.
    /// </summary>
    public void SearchForWord(string word)
    {
        for (int i = 0; i < story.Count; i++)
        {
            for (int j = 0; j < story[i].plane.Count; j++)
            {
                if (story[i].plane[j].mainQuestLine1.IndexOf(word) != -1 || story[i].plane[j].mainQuestLine2.IndexOf(word) != -1 || story[i].plane[j].mainQuestLine3.IndexOf(word) != -1)
                {
                    Debug.Log("find main quest " + word.faConvert() + " in seq " + i + " / plane " + j);
                }

                if (story[i].plane[j].answer[0].short_Answer.IndexOf(word) != -1 || story[i].plane[j].answer[1].short_Answer.IndexOf(word) != -1 || story[i].plane[j].answer[2].short_Answer.IndexOf(word) != -1 || story[i].plane[j].answer[3].short_Answer.IndexOf(word) != -1)
                {
                    Debug.Log("find short answer " + word.faConvert() + " in seq " + i + " / plane " + j);
                }

                if (story[i].plane[j].answer[0].complete_Answers_1.IndexOf(word) != -1 || story[i].plane[j].answer[0].complete_Answers_2.IndexOf(word) != -1 || story[i].plane[j].answer[0].complete_Answers_3.IndexOf(word) != -1)
                {
                    Debug.Log("find complete answer 1 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[1].complete_Answers_1.IndexOf(word) != -1 || story[i].plane[j].answer[1].complete_Answers_2.IndexOf(word) != -1 || story[i].plane[j].answer[1].complete_Answers_3.IndexOf(word) != -1)
                {
                    Debug.Log("find complete answer 2 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[2].complete_Answers_1.IndexOf(word) != -1 || story[i].plane[j].answer[2].complete_Answers_2.IndexOf(word) != -1 || story[i].plane[j].answer[2].complete_Answers_3.IndexOf(word) != -1)
                {
                    Debug.Log("find complete answer 3 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[3].complete_Answers_1.IndexOf(word) != -1 || story[i].plane[j].answer[3].complete_Answers_2.IndexOf(word) != -1 || story[i].plane[j].answer[3].complete_Answers_3.IndexOf(word) != -1)
                {
                    Debug.Log("find complete answer 4 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }

                if (story[i].plane[j].answer[0].react_1.IndexOf(word) != -1 || story[i].plane[j].answer[0].react_2.IndexOf(word) != -1 || story[i].plane[j].answer[0].react_3.IndexOf(word) != -1)
                {
                    Debug.Log("find react 1 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[1].react_1.IndexOf(word) != -1 || story[i].plane[j].answer[1].react_2.IndexOf(word) != -1 || story[i].plane[j].answer[1].react_3.IndexOf(word) != -1)
                {
                    Debug.Log("find react 2 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[2].react_1.IndexOf(word) != -1 || story[i].plane[j].answer[2].react_2.IndexOf(word) != -1 || story[i].plane[j].answer[2].react_3.IndexOf(word) != -1)
                {
                    Debug.Log("find react 3 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
                if (story[i].plane[j].answer[3].react_1.IndexOf(word) != -1 || story[i].plane[j].answer[3].react_2.IndexOf(word) != -1 || story[i].plane[j].answer[3].react_3.IndexOf(word) != -1)
                {
                    Debug.Log("find react 4 " + word.faConvert() + " in seq " + i + " / plane " + j);
                }
            }
        }
    }

    /// <summary>
    /// Hides every background, then shows the one for the current sequence. It must run after
    /// sequence is set.
    /// </summary>
    public void ChangeBackground()
    {
        foreach (GameObject dude in Backgrounds)
            dude.SetActive(false);
        Backgrounds[(int)story[sequence].bakgroundKind].SetActive(true);
    }

    /// <summary>
    /// Same hide-all-then-show-one pattern, keyed by the supportActor of the current plane.
    /// NextPage does not call it when plane advances.
    /// </summary>
    public void ChangeActors()
    {
        foreach (GameObject dude in supportingActors)
            dude.SetActive(false);
        supportingActors[(int)story[sequence].plane[plane].supportActor].SetActive(true);
    }

    /// <summary>
    /// Shows or hides the paper canvas and always hides the quest canvas, so the two views are
    /// never visible together. Passing false hides both.
    /// </summary>
    public void ShowEditorPaperMode(bool show)
    {
        testerCanvas.SetActive(show);
        questCanvas.SetActive(false);
    }

    /// <summary>
    /// Mirror of ShowEditorPaperMode: it toggles the quest canvas and always hides the paper
    /// canvas.
    /// </summary>
    public void ShowEditorQuestMode(bool show)
    {
        questCanvas.SetActive(show);
        testerCanvas.SetActive(false);
    }

    /// <summary>
    /// The order matters here: sequence must be set before the NoStory check and before
    /// ChangeActors, ChangeBackground and Show, which all index story[sequence].
    /// </summary>
    void Start()
    {
        // A missing key reads as 0, so the tutorial appears until TutorialDone stores 1.
        if (PlayerPrefs.GetInt("storyTutorial") == 1)
        {
            showTutorial = false;
            tutorial.SetActive(false);
        }
        else
        {
            showTutorial = true;
            tutorial.SetActive(true);
        }

        mySuperPower = PlayerPrefs.GetString("SuperPower");
        // SuperPowerToInt returns -1 for "Null"; the Mathf.Max below clamps that to 0 before Show
        // indexes answer[currentAnswer].
        currentAnswer = SuperPowerToInt(mySuperPower);

        // Invoke calls RemoveWaiting by name after one second, so renaming that method breaks the
        // call without any compile error.
        Invoke("RemoveWaiting", 1);
        // Starts with a random button layout, not the default one.
        RandomAnswerPose(false);

        myLevel = PlayerPrefs.GetInt("level");
        // The saved level is used directly as an index into story, so it must be below
        // story.Count.
        sequence = myLevel;

        // NoStory sequences call LoadLevel at once. Start still runs every step below, including
        // Show, against this same entry.
        if (story[sequence].storyTellingKind == StoryTellingKind.NoStory)
        {
            LoadLevel();
        }

        fader.SetTrigger("show");
        plane = 0;
        page = 0;
        // Clamps the -1 that a "Null" super power produces, so Show never indexes answer[-1].
        currentAnswer = Mathf.Max(0, currentAnswer);

        // Both calls depend on sequence and plane, so they must follow the assignments above.
        ChangeActors();
        ChangeBackground();

        Show();
    }

    public GameObject waitingText;
    void RemoveWaiting()
    {
        waitingText.SetActive(false);
    }

    static Dictionary<string, int> ac;
    /// <summary>
    /// Maps a saved super power name to an answer index: Courage 0, SenceOfHumor 1, Intelligence 2,
    /// Artistic 3. These match the QuestAnswer branches in Answer, which raise the same stat for
    /// that index. "Null" gives -1. Any unlisted name, and a null string, matches no case and gives
    /// 0.
    /// </summary>
    public static int SuperPowerToInt(string name)
    {
        int result = 0;

        switch (name)
        {
            case "Courage" :
                result = 0; break;
            case "SenceOfHumor" :
                result = 1; break;
            case "Intelligence" :
                result = 2; break;
            case "Artistic" :
                result = 3; break;
            case "Null" :
                result = -1; break;
        }
        return result;
    }

    /// <summary>
    /// Hides the tutorial, plays the fade-in and click, and stores storyTutorial as 1 so Start
    /// skips the tutorial next time.
    /// </summary>
    public void TutorialDone()
    { 
        tutorial.SetActive(false);
        fader.SetTrigger("show");
        click.Play();
        PlayerPrefs.SetInt("storyTutorial", 1);
    }

    /// <summary>
    /// Places the four answer buttons into the four slots of answersPositions. True selects case 0,
    /// the identity layout. Otherwise the int overload Random.Range(0, 7) picks a case from 0 to 6,
    /// because the maximum is excluded. Each case is a permutation, so every slot gets exactly one
    /// button, but only 7 of the 24 orders occur. Example: case 1 puts answer 0 in slot 3 and
    /// answers 1, 2, 3 in slots 0, 1, 2.
    /// </summary>
    public void RandomAnswerPose(bool defualtPose)
    {
        if (defualtPose)
            ranPoses = 0;
        else
            ranPoses = Random.Range(0, 7);

        switch (ranPoses)
        {
            case 0:
                answersObjects[0].localPosition = answersPositions[0];
                answersObjects[1].localPosition = answersPositions[1];
                answersObjects[2].localPosition = answersPositions[2];
                answersObjects[3].localPosition = answersPositions[3];
                break;

            case 1:
                answersObjects[0].localPosition = answersPositions[3];
                answersObjects[1].localPosition = answersPositions[0];
                answersObjects[2].localPosition = answersPositions[1];
                answersObjects[3].localPosition = answersPositions[2];
                break;

            case 2:
                answersObjects[0].localPosition = answersPositions[2];
                answersObjects[1].localPosition = answersPositions[3];
                answersObjects[2].localPosition = answersPositions[0];
                answersObjects[3].localPosition = answersPositions[1];
                break;

            case 3:
                answersObjects[0].localPosition = answersPositions[1];
                answersObjects[1].localPosition = answersPositions[2];
                answersObjects[2].localPosition = answersPositions[3];
                answersObjects[3].localPosition = answersPositions[0];
                break;

            case 4:
                answersObjects[0].localPosition = answersPositions[3];
                answersObjects[1].localPosition = answersPositions[0];
                answersObjects[2].localPosition = answersPositions[2];
                answersObjects[3].localPosition = answersPositions[1];
                break;

            case 5:
                answersObjects[0].localPosition = answersPositions[0];
                answersObjects[1].localPosition = answersPositions[3];
                answersObjects[2].localPosition = answersPositions[1];
                answersObjects[3].localPosition = answersPositions[2];
                break;

            case 6:
                answersObjects[0].localPosition = answersPositions[2];
                answersObjects[1].localPosition = answersPositions[1];
                answersObjects[2].localPosition = answersPositions[3];
                answersObjects[3].localPosition = answersPositions[0];
                break;
        }
    }

    /// <summary>
    /// Used by Show for the sequence header of the paper view.
    /// </summary>
    public int SequenceNumber()
    {
        return sequence;
    }

    /// <summary>
    /// Label for the current sequence's first quest, built by ChangeTitle from its kind and count.
    /// </summary>
    public string QuestTitle()
    {
        string title = string.Empty;
        title = ChangeTitle(story[sequence].gameQuest1, story[sequence].gameQuest1_Count);
        return title;
    }

    /// <summary>
    /// Builds a quest label from a phrase passed through faConvert, followed by the count as
    /// digits. Chack and Arbade switch to a different phrase when count is 2 or more, but they
    /// always append the count. Pekhe with a count below 2 uses a fixed phrase with no number.
    /// Endless has a fixed label. Null, and any kind not listed, returns an empty string. Example:
    /// Kill with count 3 gives the converted phrase and then "3".
    /// </summary>
    public static string ChangeTitle(QuestKind current, int count)
    {
        string title = string.Empty;

        switch (current)
        {
            case QuestKind.Kill:
                title = " نفر رو نفله کن".faConvert() + count;
                break;
            case QuestKind.Chack:
                if (count < 2)
                    title = " چک بزن".faConvert() + count;
                else
                    title = " تا چک بزن".faConvert() + count;
                break;
            case QuestKind.Pekhe:
                if (count < 2)
                    title = "یه دونه پخ کن".faConvert();
                else
                    title = " تا پخ کن".faConvert() + count;
                break;
            case QuestKind.Zaye:
                title = " نفر رو ضایع کن".faConvert() + count;
                break;
            case QuestKind.Arbade:
                if (count < 2)
                    title = " عربده بزن".faConvert() + count;
                else
                    title = " تا عربده بزن".faConvert() + count;
                break;
            case QuestKind.Endless:
                title = "رکورد بزن!".faConvert(); break;
            case QuestKind.Null:
                break;
        }
        return title;
    }

    /// <summary>
    /// Returns a single hint phrase for each quest kind. Null, and any kind not listed, returns an
    /// empty string.
    /// </summary>
    public static string ChangeHint(QuestKind current)
    {
        string title = string.Empty;

        switch (current)
        {
            case QuestKind.Kill:
                title = string.Empty.faConvert();
                break;
            case QuestKind.Chack:
                title = "چک با دفاع کردن پر میشه".faConvert();
                break;
            case QuestKind.Pekhe:
                title = "پخ با ضربه متوالی پر میشه".faConvert();
                break;
            case QuestKind.Zaye:
                title = "ضایع با چک پر میشه".faConvert();
                break;
            case QuestKind.Arbade:
                title = "عربده با پخه پر میشه".faConvert();
                break;
            case QuestKind.Endless:
                title = "تا می تونی امتیاز جمع کن و نفله کن!".faConvert();
                break;
            case QuestKind.Null:
                break;
        }
        return title;
    }

    /// <summary>
    /// Builds a line from the first phrase, then the count, then a second phrase, each phrase
    /// converted on its own. Endless has no case here, so like Null it returns an empty string.
    /// </summary>
    public static string ChangeMagNews(QuestKind current, int count)
    {
        string title = string.Empty;

        switch (current)
        {
case QuestKind.Kill:
    title = " نفر را نفله کرد".faConvert() + count + "در آخرین صحنه فیلم ".faConvert();
break;
case QuestKind.Chack:
    title = " نفر سیلی زد!".faConvert() + count + "در آخرین صحنه فیلم به ".faConvert();
break;
case QuestKind.Pekhe:
    title = " نفر را ترساند".faConvert() + count + "در یکی از صحنه های فیلم ".faConvert();
break;
case QuestKind.Zaye:
    title = " نفر را ضایع کرد!".faConvert() + count + "در یک صحنه ی بیاد ماندنی ".faConvert();
break;
case QuestKind.Arbade:
    title = " نفر عربده کشید!".faConvert() + count + "در جذابترین قسمت فیلم بر سر ".faConvert();
break;
case QuestKind.Null:
break;
        }

        return title;
    }

    /// <summary>
    /// Advances page, and plane where it applies, by story kind. It then either schedules LoadLevel
    /// behind a fade or calls Show to redraw.
    /// </summary>
    public void NextPage()
    {
        // Once page reaches 4 on plane 1 or later, further calls do nothing. A second click during
        // the fade therefore does not schedule LoadLevel again.
        if (page >= 4 && plane >= 1)
            return;

        // AutoSelect gets the same stop at page 4 even while still on plane 0.
        if (story[sequence].storyTellingKind == StoryTellingKind.AutoSelect)
        {
            if (page >= 4)
                return;
        }

        click.Play();

        switch (story[sequence].storyTellingKind)
        {
            // QuestAnswer runs pages 0 to 3 on plane 0. At page 4 it resets to page 0, moves to
            // plane 1 and reshuffles the buttons. On plane 1, reaching page 4 fades out and loads.
            // Trace: plane 0 page 3 goes to page 4, then page 0 of plane 1.
            case StoryTellingKind.QuestAnswer :
                page++;
                if (page == 4)
                {
                    if (plane > 0)
                    {
                        // Invoke delays LoadLevel by one second so the fade animation can play
                        // first. The return skips Show, so the screen stays unchanged during the
                        // fade.
                        Invoke("LoadLevel", 1);
                        fader.SetTrigger("fade");
                        return;
                    }
                    else
                    {
                        page = 0;
                        plane++;
                        RandomAnswerPose(false);
                    }
                }
                break;
            // AutoSelect moves from page 0 to page 2, skipping the choice page. Page 2 shows the
            // complete answer for currentAnswer, the super-power index from Start. The next call
            // reaches 4 and loads, so page 3 is never shown.
            case StoryTellingKind.AutoSelect :
                page += 2;
                if (page == 4)
                {
                    Invoke("LoadLevel", 1);
                    fader.SetTrigger("fade");
                    return;
                }
                break;
            // Releationship and Answering walk pages 0 to 3 on plane 0 only and load when page
            // reaches 4.
            case StoryTellingKind.Releationship :
                page++;
                if (page == 4)
                {
                    Invoke("LoadLevel", 1);
                    fader.SetTrigger("fade");
                    return;
                }
                break;
            case StoryTellingKind.Answering :
                page++;
                if (page == 4)
                {
                    Invoke("LoadLevel", 1);
                    fader.SetTrigger("fade");
                    return;
                }
                break;
            // NoStory calls LoadLevel immediately, then falls through to Show at the end.
            case StoryTellingKind.NoStory :
                LoadLevel(); break;
        }

        Show();
    }
    /// <summary>
    /// Adds change to an int stored in PlayerPrefs under the enum's name. A missing key reads as 0,
    /// and nothing clamps the result, so values can go negative. Example: Leyla at 1 with change -2
    /// becomes -1.
    /// </summary>
    void ChangeRelationship(ActorKind actor, int change)
    {
        string actorName = actor.ToString();
        int current = PlayerPrefs.GetInt(actorName);
        PlayerPrefs.SetInt(actorName, current + change);
    }

    /// <summary>
    /// Takes the chosen answer index 0 to 3 and records it so Show can display that answer's
    /// follow-up text. It applies the effects for the story kind, shows the plus label and calls
    /// NextPage. Show hides NextButton on page 1, so this is how the player leaves the choice page.
    /// Only QuestAnswer, Releationship and Answering change stats. For the other kinds the plus
    /// label keeps its old text, but its animation still fires.
    /// </summary>
    public void Answer(int myChoose)
    {
        currentAnswer = myChoose;

        switch (myChoose)
        {
            case 0: 
                // The stored stat keys must match whatever reads them elsewhere; they are used
                // here exactly as spelled.
                switch (story[sequence].storyTellingKind)
                {
                    case StoryTellingKind.QuestAnswer :
                        plusText_text.text = "+" + "شجاعت".faConvert();
                        PlayerPrefs.SetInt("courae", PlayerPrefs.GetInt("courae") +1);
                        break;

                    // Raises the current plane's supporting actor by 1 and lowers the listed
                    // rivals by 1. Example: with Zhila on the plane, Zhila gets +1 and Leyla and
                    // Director each get -1. Director and Esi overwrite the label set just above.
                    case StoryTellingKind.Releationship :

                        plusText_text.text = "+" + "علاقه".faConvert();

                        switch (story[sequence].plane[plane].supportActor)
                        {
                            case ActorKind.Zhila:
                                ChangeRelationship(ActorKind.Zhila, 1);
                                ChangeRelationship(ActorKind.Leyla, -1);
                                ChangeRelationship(ActorKind.Director, -1);
                                break;

                            case ActorKind.Leyla:
                                ChangeRelationship(ActorKind.Leyla, 1);
                                ChangeRelationship(ActorKind.Zhila, -1);
                                ChangeRelationship(ActorKind.Esi, -1);
                                break;

                            case ActorKind.Director:
                                plusText_text.text = "+" + "رفاقت".faConvert();
                                ChangeRelationship(ActorKind.Director, 1);
                                ChangeRelationship(ActorKind.Zhila, -1);
                                break;

                            case ActorKind.Esi:
                                plusText_text.text = "+" + "رفاقت".faConvert();
                                ChangeRelationship(ActorKind.Esi, 1);
                                ChangeRelationship(ActorKind.Leyla, -1);;
                                break;
                        }
                        break;

                    // Same rivals as in Releationship, but the chosen actor gains 2 instead of 1.
                    case StoryTellingKind.Answering :
                        plusText_text.text = "+" + "توجه کردن".faConvert();
                        switch (story[sequence].plane[plane].supportActor)
                        {
                            case ActorKind.Zhila:
                                ChangeRelationship(ActorKind.Zhila, 2);
                                ChangeRelationship(ActorKind.Leyla, -1);
                                ChangeRelationship(ActorKind.Director, -1);
                                break;

                            case ActorKind.Leyla:
                                ChangeRelationship(ActorKind.Leyla, 2);
                                ChangeRelationship(ActorKind.Zhila, -1);
                                ChangeRelationship(ActorKind.Esi, -1);
                                break;

                            case ActorKind.Director:
                                ChangeRelationship(ActorKind.Director, 2);
                                ChangeRelationship(ActorKind.Zhila, -1);
                                break;

                            case ActorKind.Esi:
                                ChangeRelationship(ActorKind.Esi, 2);
                                ChangeRelationship(ActorKind.Leyla, -1);
                                break;
                        }
                        break;
                }

                break;
            case 1: 
                // Choice 1 raises sensofhumor in QuestAnswer. In Releationship it only raises the
                // respect counter, with no actor change. In Answering it gives the actor +1 with
                // no rival penalty.
                switch (story[sequence].storyTellingKind)
                {
                    case StoryTellingKind.QuestAnswer:
                        plusText_text.text = "+" + "شوخ طبعی".faConvert();
                        PlayerPrefs.SetInt("sensofhumor", PlayerPrefs.GetInt("sensofhumor") + 1);
                        break;

                    case StoryTellingKind.Releationship:

                        plusText_text.text = "+" + "احترام".faConvert();

                        PlayerPrefs.SetInt("respect", PlayerPrefs.GetInt("respect") + 1);

                        break;

                    case StoryTellingKind.Answering:
                        plusText_text.text = "+" + "تقریبا".faConvert();
                        switch (story[sequence].plane[plane].supportActor)
                        {
                            case ActorKind.Zhila:
                                ChangeRelationship(ActorKind.Zhila, 1);
                                break;

                            case ActorKind.Leyla:
                                ChangeRelationship(ActorKind.Leyla, 1);
                                break;

                            case ActorKind.Director:
                                ChangeRelationship(ActorKind.Director, 1);
                                break;

                            case ActorKind.Esi:
                                ChangeRelationship(ActorKind.Esi, 1);
                                break;
                        }
                        break;
                }
                break;
            case 2: 
                // Choice 2 raises the nevermind counter for both Releationship and Answering and
                // leaves every actor value unchanged.
                switch (story[sequence].storyTellingKind)
                {
                    case StoryTellingKind.QuestAnswer:
                        plusText_text.text = "+" + "هوش".faConvert();
                        PlayerPrefs.SetInt("intelligence", PlayerPrefs.GetInt("intelligence") +1);
                        break;

                    case StoryTellingKind.Releationship:

                        plusText_text.text = "+" + "بی خیالی".faConvert();
                        PlayerPrefs.SetInt("nevermind", PlayerPrefs.GetInt("nevermind") + 1);

                        break;

                    case StoryTellingKind.Answering:
                        plusText_text.text = "+" + "پیچوندن".faConvert();
                        PlayerPrefs.SetInt("nevermind", PlayerPrefs.GetInt("nevermind") + 1);
                        break;
                }
                break;
            case 3: 
                // Choice 3 lowers only the current actor: by 1 in Releationship and by 2 in
                // Answering.
                switch (story[sequence].storyTellingKind)
                {
                    case StoryTellingKind.QuestAnswer:
                        plusText_text.text = "+" + "هنرمندی".faConvert();
                        PlayerPrefs.SetInt("artistic", PlayerPrefs.GetInt("artistic") +1);
                        break;

                    case StoryTellingKind.Releationship:
                        plusText_text.text = "+" + "تمسخر".faConvert();
                        switch (story[sequence].plane[plane].supportActor)
                        {
                            case ActorKind.Zhila:
                                ChangeRelationship(ActorKind.Zhila, -1);
                                break;

                            case ActorKind.Leyla:
                                ChangeRelationship(ActorKind.Leyla, -1);
                                break;

                            case ActorKind.Director:
                                ChangeRelationship(ActorKind.Director, -1);
                                break;

                            case ActorKind.Esi:
                                ChangeRelationship(ActorKind.Esi, -1);
                                break;
                        }

                        break;

                    case StoryTellingKind.Answering:
                        plusText_text.text = "+" + "باقالی".faConvert();
                        switch (story[sequence].plane[plane].supportActor)
                        {
                            case ActorKind.Zhila:
                                ChangeRelationship(ActorKind.Zhila, -2);
                                break;

                            case ActorKind.Leyla:
                                ChangeRelationship(ActorKind.Leyla, -2);
                                break;

                            case ActorKind.Director:
                                ChangeRelationship(ActorKind.Director, -2);
                                break;

                            case ActorKind.Esi:
                                ChangeRelationship(ActorKind.Esi, -2);    
                                break;
                        }
                        break;
                }

                break;

        }
        // The label animation fires before NextPage, which may start the fade and schedule the
        // scene load.
        plusText_animator.SetTrigger("show");
        NextPage();
    }

    /// <summary>
    /// Weights a quest for the chart: Kill 1, Chack 2, Pekhe 3, Zaye 9 and Arbade 15, each per unit
    /// of count. Endless is a fixed 1 whatever the count, and Null is 0. Example: Zaye with count 2
    /// gives 18, which ShowQuestFurmula turns into a bar scale of 18/25 = 0.72.
    /// </summary>
    int QuestValue(QuestKind kind, int count)
    {
        int value = 0;

        switch (kind)
        {
            case QuestKind.Kill :
                value = count;
                break;
            case QuestKind.Chack :
                value = count * 2;
                break;
            case QuestKind.Pekhe :
                value = count * 3;
                break;
            case QuestKind.Zaye :
                value = count * 9;
                break;
            case QuestKind.Arbade :
                value = count * 15;
                break;
            case QuestKind.Null :
                value = 0; break;
            case QuestKind.Endless :
                value = 1;
                break;

        }

        return value;
    }

    /// <summary>
    /// Puts column i at x = i*100 - 500, so column 0 sits at -500 and column 5 at 0, with fixed y
    /// rows for each element. The background bar scale is (3+i)*normalSmaple; for example i=2 with
    /// 0.3 gives 1.5. QuestLinesBack, QuestLines and QuestNames each need at least QuestAmar.Length
    /// elements.
    /// </summary>
    public void ArrangeQuestPositions()
    {
        for (int i = 0; i < QuestAmar.Length; i++)
        {
            int x = 0 + (i * 100);
            x -= 500;

            float yScale = (3 + i) * normalSmaple;

            QuestLinesBack[i].transform.localPosition = new Vector3(x, -207, 0);
            QuestLinesBack[i].rectTransform.localScale = new Vector3(1, yScale, 1);

            QuestLinesBack[i].transform.localPosition = new Vector3(x, -207, 0);
            QuestAmar[i].transform.localPosition = new Vector3(x, -277, 0);
            QuestLines[i].transform.localPosition = new Vector3(x, -207, 0);
            QuestNames[i].transform.localPosition = new Vector3(x, -244, 0);
        }
    }

    public Transform cFrame;
    /// <summary>
    /// Uses the same x formula as the chart columns, so the frame sits over the column of the
    /// current sequence. Example: sequence 4 gives x = -100.
    /// </summary>
    public void PoseCurrentFrame()
    {
        int x = 0 + (sequence * 100);
        x -= 500;
        cFrame.localPosition = new Vector3(x, -242, 0);
    }

    /// <summary>
    /// Fills the chart. Each name shows its index and its title, and each value shows the quest
    /// kind and its weight. Each bar's height is the weight divided by 25, a float division, so
    /// Kill with count 3 gives 0.12 rather than 0. Column i reads story[i], so story needs at least
    /// as many entries as there are columns.
    /// </summary>
    void ShowQuestFurmula()
    {
        ArrangeQuestPositions();

        for (int i = 0; i < QuestNames.Length; i++)
        {
            QuestNames[i].text = i + "\n" + ChangeTitle(story[i].gameQuest1, story[i].gameQuest1_Count);
        }

        for (int i = 0; i < QuestAmar.Length; i++)
        {
            int questValue = QuestValue(story[i].gameQuest1, story[i].gameQuest1_Count);
            // The first part is the QuestKind enum name produced by ToString, and the second line
            // is the weight from QuestValue.
            QuestAmar[i].text = string.Empty + story[i].gameQuest1 + "\n" + questValue;
            

            float yScale = questValue / 25f;
            QuestLines[i].rectTransform.localScale = new Vector3(1, yScale, 1);
        }

        formul.text = "...";
    }

    public UnityEngine.UI.Text[] supportingActor_info;

    /// <summary>
    /// Redraws the whole scene from sequence, plane, page and currentAnswer, and is called after
    /// each change to them. Page groups: page1 objects only on 1; page3_0 on 0 and 3; page0 only on
    /// 0; page1_2 on 1 and 2; complete answers on 2; reactions on 3. currentAnswer must lie between
    /// 0 and 3.
    /// </summary>
    public void Show()
    {
        ShowQuestFurmula();

        foreach (GameObject dude in page1_objects)
            dude.SetActive(page == 1);

        foreach (GameObject dude in page3_0_objects)
            dude.SetActive(page == 0 || page == 3);

        foreach (GameObject dude in page0_objects)
            dude.SetActive(page == 0);

        foreach (GameObject dude in page1_2_objects)
            dude.SetActive(page == 1 || page == 2);

        foreach (GameObject dude in completeAnswers_Objects)
            dude.SetActive(page == 2);

        foreach (GameObject dude in reaction_Objects)
            dude.SetActive(page == 3);

        // Highlights whoever speaks on this page: the supporting actors on 0 and 3, the main actor
        // otherwise.
        if (page == 0 || page == 3)
        {
            foreach (UnityEngine.UI.Image dudeI in supportinActor_image)
                dudeI.color = Color.white;
            foreach (UnityEngine.UI.Image dudeI in actor_image)
                dudeI.color = Color.gray;
        }
        else
        {
            foreach (UnityEngine.UI.Image dudeI in supportinActor_image)
                dudeI.color = Color.gray;
            foreach (UnityEngine.UI.Image dudeI in actor_image)
                dudeI.color = Color.white;
        }

        actor_animator.SetBool("talk", page == 1 || page == 2 || page == 4);

        foreach (Animator dude in supportingActorsAnimator)
            dude.SetBool("talk", (page == 0 || page == 3));

        // Hidden on page 1 so the only way forward is an answer button, which goes through Answer.
        NextButton.SetActive(page != 1);

        questText.text = story[sequence].plane[plane].mainQuestLine1.faConvert() + "\n" + story[sequence].plane[plane].mainQuestLine2.faConvert() + "\n" + story[sequence].plane[plane].mainQuestLine3.faConvert();
        // The quest canvas repeats the same three quest lines.
        mailQuestText.text = questText.text;

        answer_1_Text.text = story[sequence].plane[plane].answer[0].short_Answer.faConvert();
        answer_2_Text.text = story[sequence].plane[plane].answer[1].short_Answer.faConvert();
        answer_3_Text.text = story[sequence].plane[plane].answer[2].short_Answer.faConvert();
        answer_4_Text.text = story[sequence].plane[plane].answer[3].short_Answer.faConvert();

        // Uses currentAnswer; before the player answers it still holds the super-power index set
        // in Start.
        completeAnswer_Text.text = (story[sequence].plane[plane].answer[currentAnswer].complete_Answers_1 + "\n" + story[sequence].plane[plane].answer[currentAnswer].complete_Answers_2 + "\n" + story[sequence].plane[plane].answer[currentAnswer].complete_Answers_3).faConvert();
        Reaction_Text.text = (story[sequence].plane[plane].answer[currentAnswer].react_1 + "\n" + story[sequence].plane[plane].answer[currentAnswer].react_2 + "\n" + story[sequence].plane[plane].answer[currentAnswer].react_3).faConvert();

        // Each updated text field gets the same move and return through UpdateTexts.
        UpdateTexts(questText.transform);
        UpdateTexts(answer_1_Text.transform);
        UpdateTexts(answer_2_Text.transform);
        UpdateTexts(answer_3_Text.transform);
        UpdateTexts(answer_4_Text.transform);
        UpdateTexts(completeAnswer_Text.transform);
        UpdateTexts(Reaction_Text.transform);

        // The paper view always shows planes 0 and 1 of the current sequence, whatever the current
        // plane is, so both planes must exist.
        testers[0].text = story[sequence].plane[0].mainQuestLine1.faConvert() + "\n" + story[sequence].plane[0].mainQuestLine2.faConvert() + "\n" + story[sequence].plane[0].mainQuestLine3.faConvert();
        testers[1].text = story[sequence].plane[0].answer[0].short_Answer.faConvert();
        testers[2].text = story[sequence].plane[0].answer[1].short_Answer.faConvert();
        testers[3].text = story[sequence].plane[0].answer[2].short_Answer.faConvert();
        testers[4].text = story[sequence].plane[0].answer[3].short_Answer.faConvert();
        testers[5].text = (story[sequence].plane[0].answer[0].complete_Answers_1 + "\n" + story[sequence].plane[0].answer[0].complete_Answers_2 + "\n" + story[sequence].plane[0].answer[0].complete_Answers_3).faConvert();
        testers[6].text = (story[sequence].plane[0].answer[1].complete_Answers_1 + "\n" + story[sequence].plane[0].answer[1].complete_Answers_2 + "\n" + story[sequence].plane[0].answer[1].complete_Answers_3).faConvert();
        testers[7].text = (story[sequence].plane[0].answer[2].complete_Answers_1 + "\n" + story[sequence].plane[0].answer[2].complete_Answers_2 + "\n" + story[sequence].plane[0].answer[2].complete_Answers_3).faConvert();
        testers[8].text = (story[sequence].plane[0].answer[3].complete_Answers_1 + "\n" + story[sequence].plane[0].answer[3].complete_Answers_2 + "\n" + story[sequence].plane[0].answer[3].complete_Answers_3).faConvert();
        testers[9].text = (story[sequence].plane[0].answer[0].react_1 + "\n" + story[sequence].plane[0].answer[0].react_2 + "\n" + story[sequence].plane[0].answer[0].react_3).faConvert();
        testers[10].text = (story[sequence].plane[0].answer[1].react_1 + "\n" + story[sequence].plane[0].answer[1].react_2 + "\n" + story[sequence].plane[0].answer[1].react_3).faConvert();
        testers[11].text = (story[sequence].plane[0].answer[2].react_1 + "\n" + story[sequence].plane[0].answer[2].react_2 + "\n" + story[sequence].plane[0].answer[2].react_3).faConvert();
        testers[12].text = (story[sequence].plane[0].answer[3].react_1 + "\n" + story[sequence].plane[0].answer[3].react_2 + "\n" + story[sequence].plane[0].answer[3].react_3).faConvert();

        testers[13].text = story[sequence].plane[1].mainQuestLine1.faConvert() + "\n" + story[sequence].plane[1].mainQuestLine2.faConvert() + "\n" + story[sequence].plane[1].mainQuestLine3.faConvert();
        testers[14].text = story[sequence].plane[1].answer[0].short_Answer.faConvert();
        testers[15].text = story[sequence].plane[1].answer[1].short_Answer.faConvert();
        testers[16].text = story[sequence].plane[1].answer[2].short_Answer.faConvert();
        testers[17].text = story[sequence].plane[1].answer[3].short_Answer.faConvert();
        testers[18].text = (story[sequence].plane[1].answer[0].complete_Answers_1 + "\n" + story[sequence].plane[1].answer[0].complete_Answers_2 + "\n" + story[sequence].plane[1].answer[0].complete_Answers_3).faConvert();
        testers[19].text = (story[sequence].plane[1].answer[1].complete_Answers_1 + "\n" + story[sequence].plane[1].answer[1].complete_Answers_2 + "\n" + story[sequence].plane[1].answer[1].complete_Answers_3).faConvert();
        testers[20].text = (story[sequence].plane[1].answer[2].complete_Answers_1 + "\n" + story[sequence].plane[1].answer[2].complete_Answers_2 + "\n" + story[sequence].plane[1].answer[2].complete_Answers_3).faConvert();
        testers[21].text = (story[sequence].plane[1].answer[3].complete_Answers_1 + "\n" + story[sequence].plane[1].answer[3].complete_Answers_2 + "\n" + story[sequence].plane[1].answer[3].complete_Answers_3).faConvert();
        testers[22].text = (story[sequence].plane[1].answer[0].react_1 + "\n" + story[sequence].plane[1].answer[0].react_2 + "\n" + story[sequence].plane[1].answer[0].react_3).faConvert();
        testers[23].text = (story[sequence].plane[1].answer[1].react_1 + "\n" + story[sequence].plane[1].answer[1].react_2 + "\n" + story[sequence].plane[1].answer[1].react_3).faConvert();
        testers[24].text = (story[sequence].plane[1].answer[2].react_1 + "\n" + story[sequence].plane[1].answer[2].react_2 + "\n" + story[sequence].plane[1].answer[2].react_3).faConvert();
        testers[25].text = (story[sequence].plane[1].answer[3].react_1 + "\n" + story[sequence].plane[1].answer[3].react_2 + "\n" + story[sequence].plane[1].answer[3].react_3).faConvert();

        testers[26].text = SequenceNumber() + " " + "سکانس".faConvert();
        testers[27].text = "پلان اول".faConvert();
        testers[28].text = "پلان دوم".faConvert();

        testers[29].text = QuestTitle();
    }

    /// <summary>
    /// Moves the transform one unit up and then one unit down along its local axes (Translate
    /// defaults to Space.Self). It ends where it began, apart from float rounding.
    /// </summary>
    void UpdateTexts(Transform obj)
    {
        obj.transform.Translate(Vector3.up);
        obj.transform.Translate(Vector3.down);
    }

    /// <summary>
    /// Sets both level fields and stores the quest kind and count as floats under the same keys
    /// LoadLevel writes. It does not call Show, ChangeActors or ChangeBackground.
    /// </summary>
    public void SetSelectedLevel(int level)
    {
        myLevel = level;
        sequence = level;

        PlayerPrefs.SetFloat("questKind", (float)story[sequence].gameQuest1);
        PlayerPrefs.SetFloat("questCount", story[sequence].gameQuest1_Count);

    }

    /// <summary>
    /// Stores the quest kind and count of the current sequence as floats, records the saved level
    /// as playedLevel, chooses targetLevel, and then loads the Loading scene.
    /// </summary>
    public void LoadLevel()
    {
        PlayerPrefs.SetFloat("questKind", (float)story[sequence].gameQuest1);
        PlayerPrefs.SetFloat("questCount", story[sequence].gameQuest1_Count);

        // Copies the saved "level" key rather than sequence, so a choice made through
        // SetSelectedLevel does not reach playedLevel.
        PlayerPrefs.SetInt("playedLevel", PlayerPrefs.GetInt("level"));

        PlayerPrefs.SetString("targetLevel", "Game");

        // A missing key reads as 0, so targetLevel stays TutorialGame until TutorialPlayed holds 1
        // or more.
        if (PlayerPrefs.GetInt("TutorialPlayed") < 1)
            PlayerPrefs.SetString("targetLevel", "TutorialGame");


        Application.LoadLevel("Loading");
    }
}
