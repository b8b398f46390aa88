/*
 * Lifts a FairyGUI component by the keyboard height while a text input has focus and tweens it
 * back when focus leaves. SetInputAndMoveCom attaches a focus-in and focus-out pair and stores it
 * per input, so RemoveInputAndMoveCom can detach exactly those delegates. Focus-in runs
 * GetComTargetY as a coroutine. It finds the keyboard height, caches it in PlayerPrefs and in a
 * field shared by all inputs, then tweens the component. Init creates an "Agent" GameObject with
 * an NGCallbackHelper and gives it to ThreadAgent.SetAgent.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using AvatarProject;
/// <summary>
/// 输入框UI 输入时弹出对应键盘
/// </summary>
public class InputAdaptManager : IManager
{
    #region 公共方法
    public void Init()
    {
      ThreadAgent.SetAgent(new GameObject("Agent").AddComponent<NGCallbackHelper>());
    }

    private Dictionary<GTextInput, EventCallback0[]> inputCallbacks = new Dictionary<GTextInput, EventCallback0[]>();

    public void SetInputAndMoveCom(GTextInput textInput, GObject component)
    {
        // Captured once at registration; on focus-out the target is comOldY minus any height
        // gained since then, so y=800, height 100→140 tweens back to 760 over 0.3 seconds.
        float comOldY = component.y;
        float comOldHeight = component.height;
        EventCallback0 focusIn = () =>
        {
            Coroutines.Run(GetComTargetY(component));
        };
        EventCallback0 focusOut = () =>
        {
            DOTween.To(() => component.y, (y) => component.y = y, comOldY - (component.height - comOldHeight), 0.3f);
        };
        textInput.onFocusIn.Add(focusIn);
        textInput.onFocusOut.Add(focusOut);
        // A second registration for the same input overwrites this entry, so a later remove
        // detaches only the newest pair.
        inputCallbacks[textInput] = new EventCallback0[] { focusIn, focusOut };
    }
    public void RemoveInputAndMoveCom(GTextInput textInput, GObject component)
    {
        EventCallback0[] callbacks;
        if (inputCallbacks.TryGetValue(textInput, out callbacks))
        {
            textInput.onFocusIn.Remove(callbacks[0]);
            textInput.onFocusOut.Remove(callbacks[1]);
            inputCallbacks.Remove(textInput);
        }
    }

    /// <summary>
    /// Starts at -1 and, once positive, stays set for every later focus-in on any input.
    /// </summary>
    private int comTargetY = -1;
    private IEnumerator GetComTargetY(GObject component)
    {
        if (SaveDataHelper.HasKey("KeyBoardHeight", ESaveType.PlayerPrefs))
        {
            comTargetY = SaveDataHelper.GetInt("KeyBoardHeight", 0, ESaveType.PlayerPrefs);
        }
        // Polls once per frame until SingnaleManager reports a positive height, then saves it so
        // later sessions skip the wait.
        while (comTargetY <= 0)
        {
            yield return new WaitForEndOfFrame();
            comTargetY = AvatarManager.Manager<SingnaleManager>().GetKeyboardHeight();
            if (comTargetY > 0)
            {
                SaveDataHelper.SetInt("KeyBoardHeight", comTargetY, ESaveType.PlayerPrefs);
            }
        }
        // Reads y when the tween starts, not at registration; y=800 with height 300 tweens to 500
        // over 0.3 seconds.
        float comOldY = component.y;
        DOTween.To(() => component.y, (y) => component.y = y, comOldY - comTargetY, 0.3f);
    }
    #endregion
    public void Start(SceneParam param)
    {

    }
    void IManager.Update()
    {

    }
    public void LatedUpdate()
    {

    }

    public void Reset()
    {

    }

    public void Clear()
    {

    }
}
