/*
 * Fa.faConvert's shaping and display order, and the attitude message that is built with it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks Fa.faConvert against exact sequences of Unicode presentation-form code points, built with
/// Chars, for joining, ligatures, reversal and mixed digits and Latin. It then checks the logged
/// story text and Attributes' attitude message, which are both built with faConvert, and the Gift
/// prefs that the message sets.
/// </summary>
public class PersianTextTests {
    /// <summary>
    /// Casts each int straight to a char, so an expected shaped result can be written as a list of
    /// code points.
    /// </summary>
    static string Chars(params int[] codes) {
        char[] chars = new char[codes.Length];
        for (int i = 0; i < codes.Length; i++)
            chars[i] = (char)codes[i];
        return new string(chars);
    }

    [Fact]
    public void LettersTakeTheirFormFromTheirNeighboursAndTheLineIsReversed() {
        // A letter with no neighbours takes its isolated form.
        Assert.Equal(Chars(0xFE8F), "ب".faConvert());
        // initial, medial, final, shown right to left
        Assert.Equal(Chars(0xFE90, 0xFE92, 0xFE91), "ببب".faConvert());
        Assert.Equal(Chars(0xFBFD, 0xFB90), "کی".faConvert());
    }

    [Fact]
    public void ARightJoiningLetterBreaksTheJoin() {
        // beh joins dal, dal does not join the next beh
        Assert.Equal(Chars(0xFE8F, 0xFEAA, 0xFE91), "بدب".faConvert());
        // Alef does not join forward, so the beh before it, shown second, takes its initial form.
        Assert.Equal(Chars(0xFE8E, 0xFE91), "با".faConvert());
    }

    [Fact]
    public void LamBeforeAlefBecomesTheLigature() {
        Assert.Equal(Chars(0xFEFB), "لا".faConvert());
        // After seen, the lam-alef ligature takes its joined form, and seen takes its initial
        // form.
        Assert.Equal(Chars(0xFEFC, 0xFEB3), "سلا".faConvert());
    }

    [Fact]
    public void LinesKeepTheirOrderAndDigitsAndLatinKeepTheirReadingOrder() {
        Assert.Equal(Chars(0xFE8F) + "\n" + Chars(0xFEA9), "ب\nد".faConvert());
        // Digit and Latin runs keep their left-to-right order while the line as a whole is
        // reversed, and empty input gives empty output.
        Assert.Equal("12 " + Chars(0xFE8F), "ب 12".faConvert());
        Assert.Equal(Chars(0xFE8F) + " abc", "abc ب".faConvert());
        Assert.Equal("", "".faConvert());
    }

    [Fact]
    public void TextFilesLogsEachLineShaped() {
        Scene.Load("Story");
        Scene.Run("call textFiles.Read");
        // Read logs each line of the story text after shaping it, including lines that mix numbers
        // and letters.
        Assert.Contains("سلام لوتی".faConvert(), Host.Logs);
        Assert.Contains("20 " + Chars(0xFEAF, 0xFE8D) + " 12 " + Chars(0xFEEA, 0xFEE0, 0xFEA3, 0xFEAE, 0xFEE3), Host.Logs);
    }

    [Fact]
    public void TheAttitudeMessageNamesTheHighestAttitudesAndSetsTheGifts() {
        Scene.Load("Medal");
        Attributes attributes = Scene.Get<Attributes>();
        // With courage leading alone at 5, the message names it and all three gifts are set to 0.
        Scene.Run("call Attributes.Show 5 1 1 1");
        Assert.Contains("شجاعت".faConvert(), attributes.dText.text);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Gift0"), PlayerPrefs.GetInt("Gift1"), PlayerPrefs.GetInt("Gift2") });

        string message = Attributes.My_Attitude_Message(1, 5, 5, 1);
        Assert.Contains("طنز خاصی".faConvert(), message);
        Assert.Contains("ذکاوت".faConvert(), message);
        // Humour and intelligence leading at 5 give gifts 1, 2, 2, the same as the chances on the
        // medal screen.
        Assert.Equal(new[] { 1, 2, 2 }, new[] { PlayerPrefs.GetInt("Gift0"), PlayerPrefs.GetInt("Gift1"), PlayerPrefs.GetInt("Gift2") });

        // all four equal: type 10, one gift of each of the first three
        Attributes.My_Attitude_Message(3, 3, 3, 3);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { PlayerPrefs.GetInt("Gift0"), PlayerPrefs.GetInt("Gift1"), PlayerPrefs.GetInt("Gift2") });
        // nothing above zero: the newcomer's message, gifts unchanged
        Assert.Contains("تازه واردی".faConvert(), Attributes.My_Attitude_Message(0, 0, 0, 0));
        // The newcomer's message leaves the gifts from the call before, so Gift2 is still 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Gift2"));
    }
}
