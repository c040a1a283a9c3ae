/*
 * Shows or hides a target together with the scene's AttackField projector. Showing moves the
 * projector onto this object, sizes it to the parent BaseTower's viewRadius plus 0.5 and tints it
 * green; hiding parks it at (-100, -100, -100). Awake needs a parent BaseTower and an object named
 * AttackField with a Projector.
 */
using UnityEngine;

public class ShowHideWithProjector : ShowHide {
    public GameObject target;
    private GameObject _attackField;
    private Projector _projector;
    private Vector3 _offPosition = new Vector3(-100, -100, -100);
    private BaseTower _baseTower;

    public override void Show()
    {
        Show(target);
        if (ignoreTimeScale || Time.timeScale > 0) {
            _projector.orthoGraphicSize = _baseTower.viewRadius+0.5f;
            _attackField.transform.position = transform.position;
            _projector.material.color = Color.green;
        }
    }

    public override void Hide()
    {
        Hide(target);
        if (ignoreTimeScale || Time.timeScale > 0) { 
            _attackField.transform.position = _offPosition;
        }
    }

    protected override void HideOnStart()
    {
        target.SetActive(false);
    }

    void Awake()
    {
        _baseTower = transform.parent.GetComponent<BaseTower>();
        _attackField = GameObject.Find("AttackField");
        _projector = _attackField.GetComponent<Projector>();
    }
}
