/*
 * Holds the swatch rectangles the garage view colors per skin.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiCarColors : MonoBehaviour {

	public List<RectTransform> ColorRect = new List<RectTransform>();

}
