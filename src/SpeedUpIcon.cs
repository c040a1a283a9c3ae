using UnityEngine;
using UnityEngine.UI;
// отвечает за иконку "Фоттсок" в Playe_panel
// если достигнут максимум фоттсока, то иконка становиться неактивной
public class SpeedUpIcon : MonoBehaviour
{
	private Button        button; // кнопкот
	private ColorBlock    cb;     // цвет кнопочки
	private Controls      controls;

	void Start ()
	{
		button     = this.GetComponent<Button>();
		cb         = button.colors;
		// Needs a scene object named exactly "Controls" with a Controls component, or Start
		// throws.
		controls   = GameObject.Find("Controls").GetComponent<Controls> ();
	}
	void Update ()
	{
		// Runs every frame; the button is off only while timeScale equals maxSpeedUpRate exactly.
		if (Time.timeScale == controls.maxSpeedUpRate)
			button.interactable = false;
		else button.interactable = true;
	}
}
