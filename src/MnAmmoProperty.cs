/*
 * Shows a shot for just over 0.05 seconds of unscaled time, so Time.timeScale does not stretch it.
 * It then moves LineTran to a random depth between 2 and 16 and deactivates its own object.
 */
using UnityEngine;

/// <summary>
/// 子弹属性
/// </summary>
public class MnAmmoProperty : MonoBehaviour
{
    //LineTran
    public Transform LineTran;

    //变量
    float Tick;

    void Start()
    {
        Tick = 0;
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            Tick += Time.unscaledDeltaTime;
            if (Tick > 0.05f)
            {
                Tick = 0;
                LineTran.localPosition = new Vector3(0, 0, Random.Range(2f, 16f));
                gameObject.SetActive(false);
            }
        }
        else
        {
            Tick = 0;
        }
        //End
    }
}
