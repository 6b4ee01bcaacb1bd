/*
 * Plays the HeadLightAnimation clip each time TickMax seconds of unscaled time pass. TickMax is
 * drawn once in Start between RandomTime.x and RandomTime.y. The effect stays off if either bound
 * is 0 or below.
 */
using System;
using UnityEngine;

/// <summary>
/// 车灯动画效果
/// </summary>
public class MnEffectHeadlight : MonoBehaviour
{
    //调节时间
    public Vector2 RandomTime = new Vector2(10, 20);

    float Tick = 0;
    float TickMax = 10;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        //时间随机
        TickMax = UnityEngine.Random.Range(RandomTime.x, RandomTime.y);
    }

    void Update()
    {
        if (RandomTime.x > 0 && RandomTime.y > 0)
        {
            Tick += Time.unscaledDeltaTime;
            if (Tick > TickMax)
            {
                Tick = 0;
                GetComponent<Animation>().Play("HeadLightAnimation");
            }
        }
    }
}
