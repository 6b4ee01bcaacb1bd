/*
 * Calls RequestEnter on TearOfFamousBrandLogic when the OK game key is released. It listens to the
 * input manager's key-release event from Start until OnDestroy.
 */
using GarviTor;
using GarviTor.Manager;
using GarviTor.Unit;
using GarviTor.Net;

public class UIFofb : UnityEngine.MonoBehaviour
{
    void Start()
    {
        Game.Instance().InputManager.EvnOnGameKeyRelease += HandleEvnOnGameKeyRelease;
    }

    void OnDestroy()
    {
        Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
    }

    void Update()
    {
    }

    void HandleEvnOnGameKeyRelease(InputManager.GameKey ID)
    {
        if (ID == InputManager.GameKey.GK_Ok)
        {
            Game.Instance().UnitManager.TearOfFamousBrandLogic.RequestEnter();
        }
    }

}
