/*
 * Tracks the game's UI state and sets the UICamera to VR mode or to controller input to match it.
 * Setting State to CreateRole turns on controller input and stops the chief role from moving.
 * Setting it to None restores VR mode, the level's own controller flag and movement.
 * OnLevelWasLoaded should run on every level load to cache the camera.
 */
using UnityEngine;

namespace GarviTor.Manager
{
    public class GameStateManager
    {
        UICamera camera;
        GameState state;
        // The level camera's own useVelneLorController, which the None state keeps (the chat room sets it).
        bool levelUseController;

        public GameState State
        {
            get
            {
                return state;
            }

            set
            {
                Debug.Log(value);
                state = value;

                // Other states are only stored, with no camera or player changes.
                if (state == GameState.None)
                {
                    DisableNGUI();
                }
                else if (state == GameState.CreateRole)
                {
                    UseController();
                }

            }
        }

        public GameStateManager()
        {
        }

        public void Init()
        {
            state = GameState.None;
        }

        /// <summary>
        /// Caches the UICamera on the main camera's first child and its level setting, and resets the
        /// state to None outside the create-role level, bypassing the setter's side effects.
        /// </summary>
        public void OnLevelWasLoaded(int level)
        {
            if (GameObject.FindGameObjectWithTag("MainCamera"))
            {
                camera = GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<UICamera>();
                levelUseController = camera != null && camera.useVelneLorController;
            }
            if (Application.loadedLevelName != GameSceneManager.SCENE_LEVEL_NAME_CREAT_ROLE)
            {
                state = GameState.None;
            }
        }

        private void UseController()
        {
            if (camera != null)
            {
                camera.VRMode = false;
                camera.useVelneLorController = true;
            }
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = false;
            }
            // Sets NGUI's global control scheme; DisableNGUI does not set it back.
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
        }

        private void DisableNGUI()
        {
            // With no camera cached yet, the lookup runs again; the level argument is not read, so
            // 0 is only a placeholder.
            if (camera == null)
            {
                OnLevelWasLoaded(0);
            }
            if (camera != null)
            {
                camera.VRMode = true;
                camera.useVelneLorController = levelUseController;
            }
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = true;
            }
        }
    }
}
