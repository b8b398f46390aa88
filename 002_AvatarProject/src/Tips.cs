/*
 * Shows short toast messages from a pool of five pre-created views from the TipsPanel package, all
 * centred at sorting order 1000 and initially hidden. Each Show takes the next view in turn, sets
 * its text and plays its t0 transition, which hides that view when playback ends.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class Tips
{
    private static Tips ins;

    public static Tips Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Tips();
            }
            return ins;
        }
    }

    private int index = -1;
    private int poolNum = 5;
    private int sortingOrder = 1000;
    private List<GComponent> tipsView;
    private GComponent mainView;
    private Transition t;
    private PlayCompleteCallback baseOnComplete;

    private Tips()
    {
        UIPackage.AddPackage("TipsPanel");
        tipsView = new List<GComponent>();
        for (int i = 0; i < poolNum; i++)
        {
            var view = UIPackage.CreateObject("TipsPanel", "Main").asCom;
            view.visible = false;
            tipsView.Add(view);
            GRoot.inst.AddChild(view);
            view.Center();
            view.sortingOrder = sortingOrder;
        }
    }

    public void Show(string content, int times = 1, float delay = 0f, PlayCompleteCallback onComplete = null)
    {
        // The index starts at -1, so the first call uses view 0; the sixth call wraps to view 0
        // again and reuses it even if its toast is still playing.
        index++;
        if (index >= poolNum)
            index = 0;
        mainView = tipsView[index];
        mainView.visible = true;
        t = mainView.GetTransition("t0");
        if (!string.IsNullOrEmpty(content))
        {
            mainView.GetChild("n1").text = content;
        }
        // Each toast hides its own view: mainView already names the next one when an earlier
        // toast ends.
        var view = mainView;
        baseOnComplete = () =>
        {
            view.visible = false;
            onComplete?.Invoke();
        };
        t.Play(times, delay, baseOnComplete);
    }
}
