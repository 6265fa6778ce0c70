// Stand-in for the ad SDK bridge: no ad service is reached. Each call prints the ad it would show,
// and a rewarded video is answered as watched to the end, through the game's own callback.
using System.Collections;
using UnityEngine;

public class Constant
{
    public static Constant instance = new Constant();

    static void Show(string ad) { Debug.Log("Ad bridge: " + ad); }

    /// <summary>In the main menu the bridge answers on the next frame that the video ad is available.</summary>
    public void openIconNative()
    {
        Show("openIconNative (icon ad)");
        if (MainMenuUI._instance) MainMenuUI._instance.StartCoroutine(AnswerIconNative(MainMenuUI._instance));
    }

    static IEnumerator AnswerIconNative(MainMenuUI menu)
    {
        yield return null;
        menu.isOpenAD("true");
    }

    public void openNative() { Show("openNative (native ad)"); }
    public void openInsert() { Show("openInsert (interstitial ad)"); }

    /// <summary>The no-cash offer: a rewarded video; type 2 rewards truck selection.</summary>
    public void openNoCash(int type)
    {
        Show("openNoCash(" + type + ") (rewarded video, watched)");
        if (type == 2 && TruckSelection._instance) TruckSelection._instance.getMoney();
    }

    /// <summary>A rewarded video; type 0 rewards the main menu.</summary>
    public void openVideo(int type)
    {
        Show("openVideo(" + type + ") (rewarded video, watched)");
        if (type == 0 && MainMenuUI._instance) MainMenuUI._instance.getMoney("menu");
    }

    public void exit()
    {
        Show("exit");
        Application.Quit();
    }
}
