/*
 * Sets a progress bar's caption and fill in one call; normalizeValue goes straight into the
 * slider, e.g. 0.25 for a quarter full.
 */
using UnityEngine;

public class SolmezaProgressBar : MonoBehaviour {
	public UISlider slider;
	public UILabel label;

	public void SetProgress(string text, float normalizeValue){
		label.text = text;
		slider.sliderValue = normalizeValue;
	}
}
