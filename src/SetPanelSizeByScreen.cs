/*
 * Once at start, scales x and y by the screen's physical width in inches: MaxScale at or below
 * MinWidth, MinScale at or above MaxWidth, linear between.
 */
using UnityEngine;

public class SetPanelSizeByScreen : MonoBehaviour
{
	private void Start()
	{
		float widthInches = Screen.width / Screen.dpi;
		if (widthInches <= this.MinWidth)
		{
			base.transform.localScale = new Vector3(this.MaxScale, this.MaxScale, 1f);
		}
		else if (widthInches >= this.MaxWidth)
		{
			base.transform.localScale = new Vector3(this.MinScale, this.MinScale, 1f);
		}
		else
		{
			// E.g. widths 3 to 9 inches and scales 1.5 to 0.5: 6 inches gives 1.0.
			float scale = this.MaxScale - (this.MaxScale - this.MinScale) * ((widthInches - this.MinWidth) / (this.MaxWidth - this.MinWidth));
			base.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	public float MinWidth;

	public float MaxScale;

	public float MaxWidth;

	public float MinScale;
}
