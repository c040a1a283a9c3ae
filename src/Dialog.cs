/*
 * Drives a yes/no dialog: the three setters write caller text into the linked UI Text fields, and
 * Show and Hide switch the whole canvas object on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public Text yesText;
	public Text noText;
	public Text messageText;
	public GameObject canvas;

    public void textYesButton(string msg)
    {
        yesText.text = msg;
    }

    public void textNoButton(string msg)
    {
        noText.text = msg;
    }

    public void textMessage(string msg) 
    {
		messageText.text = msg;
    }

   
    public void Show()
    {
		canvas.SetActive (true);
    }


    public void Hide()
    {
		canvas.SetActive (false);
    }
}
