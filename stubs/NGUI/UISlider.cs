// Stands in for NGUI's UISlider: a progress bar the user can drag (its value is set directly here).
using UnityEngine;

public partial class UISlider : UIProgressBar
{
}
