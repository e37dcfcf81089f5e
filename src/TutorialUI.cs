/*
 * Runs the tutorial's step-by-step overlay. For each step it raises one control in the sibling
 * order, sets the instruction text and hooks an End handler onto nextAction. Pressing the skip
 * button calls Skip, which invokes whatever handler is hooked. Each End handler unhooks itself,
 * puts the control back at its saved sibling index and fires the next animator trigger; all but
 * EndGrenade also hide the tap message. The shared index array and initialize flag carry state
 * from an Initialize call to its End call, so each End must follow its own Initialize. The last
 * step hooks Go, which flags the tutorial as done and loads the arena scene.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649

public class TutorialUI : TutorialAnimator {

	public delegate void NextAction();
    public NextAction nextAction;

    #region Variables

    #region Serialized Variables

    [Header("Utility")]
    [SerializeField]
    private Text message1;

    [SerializeField]
    private Text message2;

    [SerializeField]
    private RectTransform panelOverlay;

    [SerializeField]
    private ButtonUI skipButton;

    [Header("Elements")]
    [SerializeField]
    private RectTransform rightJoystick;

    [SerializeField]
    private RectTransform leftJoystick;

    [SerializeField]
    private RectTransform[] buttons;

    [SerializeField]
    private RectTransform grenade;

    #endregion

    #region Private Variables

    /// <summary>
    /// Saved sibling indexes of the controls raised by the current step, read back by its End
    /// method.
    /// </summary>
    private int[] index;

    /// <summary>
    /// Set by an Initialize call and cleared by its End, so repeated Initialize calls within one
    /// step do nothing.
    /// </summary>
    private bool initialize;

    #endregion

    #endregion

    #region General Methods

    #region Unity

    private void Awake() {
        animManager.Initialize(GetComponent<Animator>());
    }

    /// <summary>
    /// Subscribes Skip on every enable; OnDisable removes it again, so the handler is attached once
    /// per enabled period.
    /// </summary>
    private void OnEnable() {
        message1.gameObject.SetActive(true);
        panelOverlay.gameObject.SetActive(true);
        skipButton.up += Skip;
        animManager.TriggerRightJoystick();
    }

    private void OnDisable() {
        skipButton.up -= Skip;
    }

    #endregion

    public void ShowTapMessage() {
        // Returns early while the message is showing, so the Tap trigger fires once per showing.
        if (message2.gameObject.activeSelf) 
            return;
        message2.gameObject.SetActive(true);
        animManager.TriggerTap();
    }

    public void HideTapMessage() {
        animManager.TriggerSleep();
        message2.gameObject.SetActive(false);
    }

    private void Skip() {
        if (nextAction != null)
            nextAction();
    }

    public void InitializeRightJoystick() {
        if (initialize) {
            return;
        }

        index = new int[1];
        index[0] = rightJoystick.GetSiblingIndex();

        // Index of the skip button minus one: a control that sat earlier among the siblings ends
        // up just before the button, drawn over those earlier siblings and under the button.
        rightJoystick.SetSiblingIndex(skipButton.transform.GetSiblingIndex() - 1);

        message1.text = "Aim And Shoot";
        nextAction += EndRightJoystick;
        initialize = true;
    }

    public void EndRightJoystick() {
        nextAction -= EndRightJoystick;
        HideTapMessage();
        rightJoystick.SetSiblingIndex(index[0]);
        animManager.TriggerLeftJoystick();

        initialize = false;
    }

    public void InitializeLeftJoystick() {
        if (initialize) {
            return;
        }

        index = new int[1];
        index[0] = leftJoystick.GetSiblingIndex();

        leftJoystick.SetSiblingIndex(skipButton.transform.GetSiblingIndex() - 1);

        message1.text = "Move";
        nextAction += EndLeftJoystick;
        initialize = true;
    }

    public void EndLeftJoystick() {
        nextAction -= EndLeftJoystick;
        HideTapMessage();
        leftJoystick.SetSiblingIndex(index[0]);
        animManager.TriggerButtons();

        initialize = false;
    }

    public void InitializeButtons() {
        // Set before the guard, so this text is applied again even when the step is already
        // running.
        message1.text = "Tap to select your weapon";
        if (initialize) {
            return;
        }

        index = new int[buttons.Length];
        // Each button's own index is saved before it moves, and EndButtons restores them in the
        // same order.
        for (int i = 0; i < index.Length; ++i) {
            index[i] = buttons[i].GetSiblingIndex();
            buttons[i].SetSiblingIndex(skipButton.transform.GetSiblingIndex() - 1);
        }

        nextAction += EndButtons;
        initialize = true;
    }

    public void SetButtonText2() {
        message1.text = "Some weapons have infinite ammo";
    }
    public void SetButtonText3() {
        message1.text = "Some are close combat";
    }

    public void EndButtons() {
        nextAction -= EndButtons;
        for (int i = 0; i < index.Length; ++i) {
            buttons[i].SetSiblingIndex(index[i]);
        }

        HideTapMessage();
        animManager.TriggerGrenade();

        initialize = false;
    }

    public void InitializeGrenade() {
        if (initialize) {
            return;
        }

        index = new int[1];
        index[0] = grenade.GetSiblingIndex();

        grenade.SetSiblingIndex(skipButton.transform.GetSiblingIndex() - 1);

        message1.text = "Tap to throw a grenade!";
        nextAction += EndGrenade;
        initialize = true;
    }

    public void EndGrenade() {
        nextAction -= EndGrenade;
        grenade.SetSiblingIndex(index[0]);
        animManager.TriggerExit();
        // Ready hooks Go onto nextAction, so the next skip press leaves the tutorial.
        Ready();

        initialize = false;
    }

    public void Ready() {
        message1.text = "You're ready to go";
        nextAction += Go;
    }

    public void Go() {
        nextAction -= Go;
        Game.tutorial = true;
        SceneManager.Load("Arena 1", true);
    }

    #endregion
}
