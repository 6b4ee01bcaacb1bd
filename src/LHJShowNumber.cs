/*
 * Counts a UILabel from the shown value toward ToCount, moving a share of the gap scaled by
 * deltaTime and Speed, or jumping there when Speed is 0.
 */
using UnityEngine;

 public class LHJShowNumber : MonoBehaviour {
    public int  ToCount;
    int IsNumber;
    public UILabel NumText;
    public float Speed = 1.0f;

    private void SetIsNumber()
    {
        if (IsNumber != ToCount)
        {
            if (Speed!=0)
            {
                if (IsNumber < ToCount)
                {
                    // Ceil forces at least +1 per frame so the count arrives; e.g. gap 100,
                    // deltaTime 0.02, Speed 1 adds 2.
                    IsNumber += Mathf.CeilToInt((ToCount - IsNumber) * Time.deltaTime * Speed);
                }
                else
                {
                    IsNumber += Mathf.FloorToInt((ToCount - IsNumber) * Time.deltaTime * Speed);
                }
            }
            else
            {
                IsNumber = ToCount;
            }
           
            string fStr = IsNumber.ToString();
            NumText.text = fStr;
        }
    }
	
	void Start () {
        
	}
	
	void Update () {
        SetIsNumber();
    }
}
