/*
 * openTooltip shows the panel at full alpha. Update then moves the alpha a fraction
 * deltaTime*speed toward zero each frame and hides the panel once alpha falls below 0.01.
 */
using UnityEngine;
using UnityEngine.UI;
public class TooltipFader : MonoBehaviour
{
	public Image FadePanel;
	public float speed;

	private bool activeFade = false;
	private Color color;

	void Update ()
	{
		if (activeFade)
		{
			color   =  FadePanel.color;
			color.a = Mathf.Lerp(FadePanel.color.a, 0, Time.deltaTime * speed);
			FadePanel.color = color;

			if (FadePanel.color.a < 0.01f)
			{
				activeFade = false;
				FadePanel.gameObject.SetActive (activeFade);
			}
		}
	}

	public void openTooltip()
	{
		FadePanel.gameObject.SetActive (true);
		activeFade  = true;
		color       =  FadePanel.color;
		color.a     = 1;
		FadePanel.color = color;
	}
}
