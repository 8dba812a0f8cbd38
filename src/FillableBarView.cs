/*
 * Draws a bar from two UI images by setting their anchors. The filled image runs from the fill
 * edge to the fraction, and the empty image covers the rest. Each SetBar overload turns
 * value/maxValue into a fraction and passes it to the fraction overload; a zero maxValue is shown
 * as empty. The fraction overload clamps the value, applies the edge margin, sets anchors by
 * fillType and hides any image that covers nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillableBarView : MonoBehaviour
{
	public enum FillType
	{
		LeftToRight,
		RightToLeft,
		TopToBottom,
		BottomToTop
	}

	public FillType fillType;

	[SerializeField]
	private Image barEmpty;

	[SerializeField]
	private Image barFilled;

	[SerializeField]
	private float minDistanceFromEdge;

	public void SetBar(float value, float maxValue)
	{
		if (maxValue != 0)
		{
			SetBar(value / maxValue);
		}
		else
		{
			SetBar(0);
		}
	}

	public void SetBar(int value, int maxValue)
	{
		if (maxValue != 0)
		{
			// The cast comes before the division, so 3 of 4 gives 0.75 rather than the integer
			// result 0.
			SetBar((float)value / maxValue);
		}
		else
		{
			SetBar(0);
		}
	}

	public void SetBar(float percentage)
	{
		percentage = Mathf.Clamp01(percentage);
		// A value strictly between 0 and 1 is kept at least minDistanceFromEdge from both ends.
		// With 0.05, an input of 0.01 becomes 0.05 and 0.99 becomes 0.95, while exactly 0 and 1
		// pass through unchanged.
		if (minDistanceFromEdge > 0)
		{
			if (percentage > 0)
				percentage = Mathf.Max(minDistanceFromEdge, percentage);
			if (percentage < 1)
				percentage = Mathf.Min(1 - minDistanceFromEdge, percentage);
		}
		switch (fillType)
		{
			case FillType.LeftToRight:
				barEmpty.rectTransform.anchorMin = new Vector2(percentage, 0f);
				barEmpty.rectTransform.anchorMax = new Vector2(1, 1);
				barFilled.rectTransform.anchorMin = new Vector2(0f, 0f);
				barFilled.rectTransform.anchorMax = new Vector2(percentage, 1);
				break;
			case FillType.RightToLeft:
				barEmpty.rectTransform.anchorMin = new Vector2(0f, 0f);
				barEmpty.rectTransform.anchorMax = new Vector2(1 - percentage, 1);
				barFilled.rectTransform.anchorMin = new Vector2(1 - percentage, 0f);
				barFilled.rectTransform.anchorMax = new Vector2(1, 1);
				break;
			case FillType.BottomToTop:
				barEmpty.rectTransform.anchorMin = new Vector2(0f, percentage);
				barEmpty.rectTransform.anchorMax = new Vector2(1, 1);
				barFilled.rectTransform.anchorMin = new Vector2(0f, 0f);
				barFilled.rectTransform.anchorMax = new Vector2(1, percentage);
				break;
			case FillType.TopToBottom:
				barEmpty.rectTransform.anchorMin = new Vector2(0f, 0f);
				barEmpty.rectTransform.anchorMax = new Vector2(1, 1 - percentage);
				barFilled.rectTransform.anchorMin = new Vector2(0f, 1 - percentage);
				barFilled.rectTransform.anchorMax = new Vector2(1, 1);
				break;
		}
		// Because of the margin, only a full or empty bar reaches these branches, and they hide
		// the image that would have zero size.
		if (Mathf.Approximately(percentage, 0))
		{
			barEmpty.gameObject.SetActive(true);
			barFilled.gameObject.SetActive(false);
		}
		else if (Mathf.Approximately(percentage, 1))
		{
			barEmpty.gameObject.SetActive(false);
			barFilled.gameObject.SetActive(true);
		}
		else
		{
			barEmpty.gameObject.SetActive(true);
			barFilled.gameObject.SetActive(true);
		}
	}

	public void SetFilledColor(Color color)
	{
		barFilled.color = color;
	}
}
