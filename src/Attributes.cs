/*
 * Turns four trait scores into a short Persian message and records three gift indexes in
 * PlayerPrefs. My_Attitude_Message flags every trait that equals the highest score. It then maps
 * the exact set of flagged traits to a mode number from 0 to 15. That mode picks three phrases and
 * the Gift0, Gift1 and Gift2 values. Show is the instance entry point and puts the resulting text
 * into dText.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attributes : MonoBehaviour {

    public Text dText;

    /// <summary>
    /// Each call also rewrites the Gift keys in PlayerPrefs as a side effect, unless no trait
    /// scores above zero.
    /// </summary>
    public void Show(int courage, int sensofhumor, int intelligence, int artistic)
    {
       
        dText.text = My_Attitude_Message(courage, sensofhumor, intelligence, artistic);
    }
    /// <summary>
    /// Static, so other code can call it without an Attributes instance; the phrases it picks are
    /// fixed for each mode.
    /// </summary>
    public static string My_Attitude_Message(int courage, int sensofhumor, int intelligence, int artistic)
    {
        // t holds the scores in the fixed order courage, sensofhumor, intelligence, artistic, and
        // List_t holds their labels. Every Gift value stored below is an index into this order.
        int[] t = new int[4];
        bool[] bool_t = new bool[t.Length];

        string[] List_t = new string[t.Length];
        List_t[0] = "Courage";
        List_t[1] = "Sens Of Humor";
        List_t[2] = "Intelligence";
        List_t[3] = "Artistic";

        string AttitudeS = string.Empty;

        // firsttype stays 0 unless one of the flag patterns below matches.
        int firsttype = 0;



        t[0] = courage;
        t[1] = sensofhumor;
        t[2] = intelligence;
        t[3] = artistic;

        // Several traits can share Max, and every one of them gets flagged.
        int Max = Mathf.Max(t);
        AttitudeS = "max is = " + Max + "\n\n";
        


        for (int i = 0; i < t.Length; i++)
        {

            // A trait is flagged only if it equals Max and Max is positive, so all-zero or
            // all-negative scores flag nothing and leave firsttype at 0. Example: scores 5, 5, 2,
            // 0 give Max 5 and flag courage and sensofhumor.
            if (t[i] == Max && Max > 0)
            {
                bool_t[i] = true;
            }

            // AttitudeS collects, as readable text, the maximum, each trait's flag, score and
            // label, and later the mode number.
            AttitudeS = AttitudeS + bool_t[i] + "\t\t" + t[i] + "\t\t" + List_t[i] + "\n"; ;


        }
        // Each check below compares the whole flag pattern, so at most one of them can match. A
        // single winner gives modes 1 to 4 in trait order.
        if (bool_t[0] == true && bool_t[1] == false && bool_t[2] == false && bool_t[3] == false)
        {
            firsttype = 1;

        }
        if (bool_t[0] == false && bool_t[1] == true && bool_t[2] == false && bool_t[3] == false)
        {
            firsttype = 2;

        }
        if (bool_t[0] == false && bool_t[1] == false && bool_t[2] == true && bool_t[3] == false)
        {
            firsttype = 3;

        }
        if (bool_t[0] == false && bool_t[1] == false && bool_t[2] == false && bool_t[3] == true)
        {
            firsttype = 4;

        }








        // Two-way ties give modes 5 to 9 and 11. Courage with sensofhumor, intelligence or
        // artistic gives 5, 6 or 7. Sensofhumor with intelligence or artistic gives 8 or 9.
        // Intelligence with artistic gives 11.
        if (bool_t[0] == true && bool_t[1] == true && bool_t[2] == false && bool_t[3] == false)
        {
            firsttype = 5;

        }
        if (bool_t[0] == true && bool_t[1] == false && bool_t[2] == true && bool_t[3] == false)
        {
            firsttype = 6;

        }
        if (bool_t[0] == true && bool_t[1] == false && bool_t[2] == false && bool_t[3] == true)
        {
            firsttype = 7;

        }

        if (bool_t[0] == false && bool_t[1] == true && bool_t[2] == true && bool_t[3] == false)
        {
            firsttype = 8;

        }
        if (bool_t[0] == false && bool_t[1] == true && bool_t[2] == false && bool_t[3] == true)
        {
            firsttype = 9;

        }

        // All four traits tied gives mode 10.
        if (bool_t[0] == true && bool_t[1] == true && bool_t[2] == true && bool_t[3] == true)
        {
            firsttype = 10;

        }

        if (bool_t[0] == false && bool_t[1] == false && bool_t[2] == true && bool_t[3] == true)
        {
            firsttype = 11;

        }

        // Three-way ties give modes 12 to 15, one for each trait left out: artistic 12, courage
        // 13, sensofhumor 14, intelligence 15.
        if (bool_t[0] == true && bool_t[1] == true && bool_t[2] == true && bool_t[3] == false)
        {
            firsttype = 12;

        }
        if (bool_t[0] == false && bool_t[1] == true && bool_t[2] == true && bool_t[3] == true)
        {
            firsttype = 13;

        }


        if (bool_t[0] == true && bool_t[1] == false && bool_t[2] == true && bool_t[3] == true)
        {
            firsttype = 14;

        }

        if (bool_t[0] == true && bool_t[1] == true && bool_t[2] == false && bool_t[3] == true)
        {
            firsttype = 15;

        }
        
                                        
       


        AttitudeS = AttitudeS + "\nMode is " + firsttype;

        string firsts = string.Empty;
        string seconds = string.Empty;
        string thirds = string.Empty;

        // Each mode picks three phrases and sets Gift0 to Gift2 to indexes of flagged traits; a
        // single winner repeats its own index three times. The earlier 5, 5, 2, 0 example reaches
        // mode 5 and stores 0, 1, 1.
        switch (firsttype)
        {

            // Mode 0 sets phrases but writes no Gift keys, so the values from an earlier call stay
            // in PlayerPrefs.
            case 0:
                firsts = "تازه واردی".faConvert();
                seconds = "بی تجربگی".faConvert();
                thirds = "حماقت".faConvert();
                break;
            case 1: 
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0" , 0);
                seconds = "بی باکی".faConvert();
                PlayerPrefs.SetInt("Gift1", 0);
                thirds = "جرات بالا".faConvert();
                PlayerPrefs.SetInt("Gift2", 0);
                break;
            case 2:
                firsts = "طنز خاصی".faConvert();
                PlayerPrefs.SetInt("Gift0", 1);
                seconds = "شوخ طبعی".faConvert();
                PlayerPrefs.SetInt("Gift1", 1);
                thirds = "بزله گویی".faConvert();
                PlayerPrefs.SetInt("Gift2", 1);
                break;
            case 3:
                firsts = "نکته سنجی".faConvert();
                PlayerPrefs.SetInt("Gift0", 2);
                seconds = "ذکاوت".faConvert();
                PlayerPrefs.SetInt("Gift1", 2);
                thirds = "هوش بالای".faConvert();
                PlayerPrefs.SetInt("Gift2", 2);
                break;
            case 4:
                firsts = "هنرمند".faConvert();
                PlayerPrefs.SetInt("Gift0", 3);
                seconds = "مهارت بالا".faConvert();
                PlayerPrefs.SetInt("Gift1", 3);
                thirds = "ظرافت".faConvert();
                PlayerPrefs.SetInt("Gift2", 3);
                break;
            case 5:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                seconds = "شوخ طبعی".faConvert();
                PlayerPrefs.SetInt("Gift1", 1);
                thirds = "بزله گویی".faConvert();
                PlayerPrefs.SetInt("Gift2", 1);
                break;
            case 6:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                seconds = "ذکاوت".faConvert();
                PlayerPrefs.SetInt("Gift1", 2);
                thirds = "هوش بالای".faConvert();
                PlayerPrefs.SetInt("Gift2", 2);
                break;
            case 7:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                seconds = "مهارت بالا".faConvert();
                PlayerPrefs.SetInt("Gift1", 3);
                thirds = "ظرافت".faConvert();
                PlayerPrefs.SetInt("Gift2", 3);
                break;
            case 8:
                firsts = "طنز خاصی".faConvert();
                PlayerPrefs.SetInt("Gift0", 1);
                seconds = "ذکاوت".faConvert();
                PlayerPrefs.SetInt("Gift1", 2);
                thirds = "هوش بالای".faConvert();
                PlayerPrefs.SetInt("Gift2", 2);
                break;
            case 9:
                firsts = "طنز خاصی".faConvert();
                PlayerPrefs.SetInt("Gift0", 1);
                seconds = "مهارت بالا".faConvert();
                PlayerPrefs.SetInt("Gift1", 3);
                thirds = "ظرافت".faConvert();
                PlayerPrefs.SetInt("Gift2", 3);
                break;
            // With all four traits tied, only indexes 0, 1 and 2 are stored, so artistic gets no
            // Gift slot.
            case 10:
                firsts = "روش خودش".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                seconds = "بی نقص".faConvert();
                PlayerPrefs.SetInt("Gift1", 1);
                thirds = "تمامی ابعاد".faConvert();
                PlayerPrefs.SetInt("Gift2", 2);
                break;
            case 11:
                firsts = "هنرمند".faConvert();
                PlayerPrefs.SetInt("Gift0", 3);
                seconds = "ذکاوت".faConvert();
                PlayerPrefs.SetInt("Gift1", 2);
                thirds = "هوش بالای".faConvert();
                PlayerPrefs.SetInt("Gift2", 2);
                break;
            // Three-way ties store the three flagged indexes in ascending order, one per Gift key.
            case 12:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                PlayerPrefs.SetInt("Gift1", 1);
                PlayerPrefs.SetInt("Gift2", 2);
                seconds = "شوخ طبعی".faConvert();
                thirds = "هوش بالای".faConvert();
                break;
            case 13:
                firsts = "طنز خاصی".faConvert();
                PlayerPrefs.SetInt("Gift0", 1);
                PlayerPrefs.SetInt("Gift1", 2);
                PlayerPrefs.SetInt("Gift2", 3);
                seconds = "ذکاوت".faConvert();
                thirds = "ظرافت".faConvert();
                break;
            case 14:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                PlayerPrefs.SetInt("Gift1", 2);
                PlayerPrefs.SetInt("Gift2", 3);
                seconds = "ذکاوت".faConvert();
                thirds = "ظرافت".faConvert();
                 break;
            case 15:
                firsts = "شجاعت".faConvert();
                PlayerPrefs.SetInt("Gift0", 0);
                PlayerPrefs.SetInt("Gift1", 1);
                PlayerPrefs.SetInt("Gift2", 3);
                seconds = "شوخ طبعی".faConvert();
                thirds = "ظرافت".faConvert();
                break;
        }


        string message;
        message = string.Empty;
        // Joins fixed phrases, each passed through faConvert, with firsts, seconds and thirds
        // placed between them, and breaks the text into lines with newline characters.
        message += "بتازگی فیلم جدیدی بر روی پرده سینماها است".faConvert() + "\n" + " بازی می کند.".faConvert() + firsts + " که بازیگر آن نقش های اکشن را با ".faConvert() + "\n" + " او را ستودند".faConvert() + seconds + "اکثر منتقدان سینمایی ".faConvert() + "\n" + " شخصیتش لذت بردند".faConvert() + thirds + "و تماشاچیان از ".faConvert();


        return message;
    }
}
