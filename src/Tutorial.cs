/*
 * Runs a tutorial driven by taps: each Action method queues dialog panels and shows the first one,
 * and every new touch or mouse click hides the current panel and shows the next. When the queue
 * runs out, flags set by that Action decide what happens next, such as showing pointer arrows,
 * starting the boost step or setting endGame. Start locks shop icons through the LockIcons
 * component on the GameManager object and starts the tutorial only on a first run.
 * cancelArrowsMenu and ActionAfterShop are called from outside to move from the shop step to the
 * boost step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

    public GameObject dp1;
    public GameObject dp2;
    public GameObject dp3;
    public GameObject dp4;
    public GameObject dp5;
    public GameObject dp_3_1;
    public GameObject dp_4_1;
    public GameObject dp_5_1;
    public GameObject dp_5_2;


    public GameObject gp_1;
    public GameObject gp_2;
    public GameObject gp_3;
    public GameObject gp_4;
    public GameObject gp;


    public GameObject p1;
    public GameObject p2;


    public GameObject finishGamePanel;

    public GameObject social;
    public GameObject targetMenu;
    public GameObject targetGun;
    public GameObject targetShop;
    public GameObject targetField;

    public GameObject targetBoost_1;
    public GameObject targetBoost_2;
    public GameObject targetBoost_3;
    public GameObject targetGun_2;
    public GameObject targetGun_3;
    public GameObject targetGun_4;

    public GameObject textScore;
    public GameObject infoPanel;

    [HideInInspector]
    public bool arrowMenu;
    [HideInInspector]
    public bool arrowGun;
    [HideInInspector]
    public bool arrowShop;
    [HideInInspector]
    public bool arrowField;
    [HideInInspector]
    public bool activDialog;

    [HideInInspector]
    public bool actionNewBoosts;
    [HideInInspector]
    public bool hideBoostArrows;
    [HideInInspector]
    public bool actionShowArrowsBoosrs;
    [HideInInspector]
    public bool lostGame;
    [HideInInspector]
    public bool endGame;

    private float timerCounter;
    private bool activTimer;
    /// <summary>
    /// Panels waiting to be shown, in order; the one on screen is kept in targetDialog, not in the
    /// queue.
    /// </summary>
    private Queue<GameObject> queueActions = new Queue<GameObject>();
    private GameObject targetDialog;
    private Controls control;

    private LockIcons lockIcons;


    void Awake() {

        // Done in Awake so lockIcons is set before Start uses it.
        lockIcons = GameObject.Find("GameManager").GetComponent<LockIcons>();
    }


    void Start() {

        // Counts as a first run only when no wave is saved and the Tutorial key is not 1; a
        // missing key reads as 0, so a new install passes.
        if (PlayerPrefs.GetInt("WaveNumberSave") == 0 && PlayerPrefs.GetInt("Tutorial") != 1) {
            lockIcons.lockGrenade();
            lockIcons.lockOil();
            lockIcons.lockPvo();
            lockIcons.lockNano();
            lockIcons.lockTank();
            lockIcons.lockToxic();
            lockIcons.lockNano();
            Action_1();
        }
           
        // These three icons are locked on every start, whether or not the tutorial runs.
        lockIcons.lockPortal();
        lockIcons.lockRocket();
        lockIcons.lockSeismic();

        // Example: a saved wave of 19 keeps structures locked, and wave 20 unlocks them.
        if (PlayerPrefs.GetInt("WaveNumberSave") < 20) {
            lockIcons.lockStructure();
        }
    }

    void Update() {

        topDialoge();
    }


    //меню
    public void Action_1() {
        queueActions.Enqueue(dp1);
        queueActions.Enqueue(p1);
        // The gun arrow is shown only after both panels have been tapped away.
        arrowGun = true;
        startDialog();
    }

    //выбор башни   
    public void Action_2() {
        queueActions.Enqueue(dp2);
        startDialog();
    }

    //выбор улучшения + 
    public void Action_3() {

        // Queues six panels, so six taps are needed before the menu and shop arrows appear.
        queueActions.Enqueue(infoPanel);
        queueActions.Enqueue(dp3);
        queueActions.Enqueue(dp_3_1);
        queueActions.Enqueue(p2);
        queueActions.Enqueue(dp4);
        queueActions.Enqueue(dp_4_1);
        arrowMenu = true;
        arrowShop = true;
        startDialog();
    }


    //показ лока
    public void Action_4() {       
        queueActions.Enqueue(dp5);
        queueActions.Enqueue(dp_5_1);
        queueActions.Enqueue(dp_5_2);

        // When this dialog ends, topDialoge calls Action_5, which shows the boost arrows.
        actionShowArrowsBoosrs = true;        
        startDialog();
    }

    /// <summary>
    /// Shows the boost and gun arrows, unlocks six tower icons and sets hideBoostArrows, so the
    /// next tap with no dialog open hides the arrows.
    /// </summary>
    public void Action_5() {
        targetBoost_1.SetActive(true);
        targetBoost_2.SetActive(true);
        targetBoost_3.SetActive(true);
        targetGun_2.SetActive(true);
        targetGun_3.SetActive(true);
        targetGun_4.SetActive(true);

        lockIcons.unLockNano();
        lockIcons.unLockToxic();
        lockIcons.unLockTank();
        lockIcons.unLockPvo();
        lockIcons.unLockOil();
        lockIcons.unLockGrenade();

        hideBoostArrows = true;
    }


    //проигрыш

    public void Action_6() {
        queueActions.Enqueue(gp);
        queueActions.Enqueue(gp_1);
        queueActions.Enqueue(gp_2);
        queueActions.Enqueue(gp_3);
        queueActions.Enqueue(gp_4);
        queueActions.Enqueue(finishGamePanel);

        // Once the last of these six panels is tapped away, lostGame becomes endGame.
        lostGame = true;
        startDialog();
    }


    /// <summary>
    /// The queue must not be empty here, because Queue.Dequeue throws InvalidOperationException on
    /// an empty queue.
    /// </summary>
    void startDialog() {
        activDialog = true;
        targetDialog = queueActions.Dequeue();
        targetDialog.SetActive(true);
    }

    void topDialoge() {

        // && binds tighter than ||, so this reads as (a touch has begun) or (the mouse button went
        // down this frame).
        if (Input.touchCount != 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0)) {

            if (activDialog) {
                targetDialog.SetActive(false);

                // Only panels change while the queue still holds items; the flags are checked
                // after the last panel closes.
                if (queueActions.Count != 0) {
                    targetDialog = queueActions.Dequeue();
                    targetDialog.SetActive(true);
                    activDialog = true;
                }
                else {
                    activDialog = false;
                    if (arrowGun) {
                        targetGun.SetActive(true);
                    }
                    if (arrowMenu) {
                        targetMenu.SetActive(true);
                    }
                    if (arrowMenu) {
                        targetShop.SetActive(true);
                    }
                    // Clears the flag set by cancelArrowsMenu once the boost dialog from Action_4
                    // has run.
                    if (actionNewBoosts) {
                        actionNewBoosts = !actionNewBoosts;
                    }
                    if (actionShowArrowsBoosrs) {
                        Action_5();                        
                    }

                    // Turns the one-shot lostGame flag into the lasting endGame flag.
                    if (lostGame) {
                        lostGame = !lostGame;
                        endGame = true;
                    }
                }
            }
            else if (hideBoostArrows) {
                // Reached only when no dialog is open, so the first tap after Action_5 removes its
                // arrows and ends the boost step.
                targetBoost_1.SetActive(false);
                targetBoost_2.SetActive(false);
                targetBoost_3.SetActive(false);
                targetGun_2.SetActive(false);
                targetGun_3.SetActive(false);
                targetGun_4.SetActive(false);
                hideBoostArrows = !hideBoostArrows;
                actionShowArrowsBoosrs = false;
            }
        }
    }


    public void cancelArrowsMenu() {
        // Acts only while both arrows from Action_3 are shown; it hides them and arms the boost
        // step for ActionAfterShop.
        if (arrowMenu && arrowShop) {
            targetMenu.SetActive(false);
            targetShop.SetActive(false);
            arrowMenu = false;
            arrowShop = false;
            actionNewBoosts = true;
        }
    }


    public void ActionAfterShop() {
        // Does nothing unless cancelArrowsMenu ran first.
        if (actionNewBoosts) {
            Action_4();
        }
    }

}
