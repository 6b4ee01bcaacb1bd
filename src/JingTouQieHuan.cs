/*
 * Survives scene loads and steps through m_Scene, waiting m_Time[index] before each step. On the
 * last entry it does not load that scene. EnterHouse instead waits the final m_Time value and
 * loads the house scene for NewRoleHouseID asynchronously. With three scenes, m_Scene[1] loads
 * after m_Time[0], and the house follows after m_Time[1] plus m_Time[2]. m_Scene[0] is never
 * loaded here.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Manager;

public class JingTouQieHuan : MonoBehaviour {

    public string[] m_Scene;
    public float[] m_Time;
    int index = 0;

	// Use this for initialization
	void Start () {
        index = 0;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadNextScene());
	}

    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(m_Time[index]);
        ++index;
        if (index < m_Scene.Length && m_Scene[index] != null)
        {
            if (index >= m_Scene.Length - 1 && m_Scene[index] != null)
            {
                StartCoroutine(EnterHouse());
            }
            else
            {
                Application.LoadLevel(m_Scene[index]);
                StartCoroutine(LoadNextScene());
            }
        }
    }

    IEnumerator EnterHouse()
    {
        yield return new WaitForSeconds(m_Time[m_Time.Length - 1]);
        Game.Instance().GameSceneManager.LoadLevelAsync(GameSceneManager.GetHouseSceneType(Game.Instance().GameSceneManager.NewRoleHouseID), false);
        yield return 0;
    }
}
