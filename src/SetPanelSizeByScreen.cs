using UnityEngine;

public class SetPanelSizeByScreen : MonoBehaviour
{
	/// <summary>
	/// Width in inches picks the scale: narrow screens get MaxScale, wide ones MinScale.
	/// </summary>
	private void Start()
	{
		// A dpi of zero gives infinity, which counts as wide.
		float num = (float)Screen.width / Screen.dpi;
		if (num <= this.MinWidth)
		{
			base.transform.localScale = new Vector3(this.MaxScale, this.MaxScale, 1f);
		}
		else if (num >= this.MaxWidth)
		{
			base.transform.localScale = new Vector3(this.MinScale, this.MinScale, 1f);
		}
		else
		{
			// Linear between the limits; e.g. widths 2..4, scales 1.5..1, width 3 gives 1.25.
			float num2 = this.MaxScale - (this.MaxScale - this.MinScale) * ((num - this.MinWidth) / (this.MaxWidth - this.MinWidth));
			base.transform.localScale = new Vector3(num2, num2, 1f);
		}
	}

	public float MinWidth;

	public float MaxScale;

	public float MaxWidth;

	public float MinScale;
}
