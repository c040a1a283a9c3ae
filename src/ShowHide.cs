/*
 * Base for components that toggle GameObjects: Switch alternates Show and Hide, starting with
 * Show, and Start hides at once when hideOnStart is set. The helpers skip the change while the
 * game is paused unless ignoreTimeScale is true.
 */
using UnityEngine;

public abstract class ShowHide : MonoBehaviour
{
    public bool hideOnStart;
    public bool ignoreTimeScale= true;
    /// <summary>
    /// Changed only by Switch, so direct Show or Hide calls can put it out of step with the
    /// targets.
    /// </summary>
    private bool switchSemafor;

    private void Start()
    {
        if( hideOnStart ) {
            HideOnStart();
        }
    }

    public void Switch()
    {
        if( switchSemafor == false )
        {
            Show();
            switchSemafor = true;
        }
        else
        {
            Hide();
            switchSemafor = false;
        }
    }

    public abstract void Show();
    public abstract void Hide();
    protected abstract void HideOnStart();

    protected void Hide( GameObject target)
    {
        if( ignoreTimeScale || Time.timeScale>0) {
            target.SetActive( false );
        }
    }
    protected void Show( GameObject target ) {
        if( ignoreTimeScale || Time.timeScale > 0 ) {
            target.SetActive( true );
        }
    }
}
