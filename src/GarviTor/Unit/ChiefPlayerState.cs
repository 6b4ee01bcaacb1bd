/*
 * Holds the chief player's current scene info. CurrentSceneInfo is null until Init runs, and each
 * Init call replaces it with a new NormalSceneInfo.
 */
using GarviTor.Common;
using GarviTor.Manager;
using UnityEngine;

namespace GarviTor.Unit
{
    public class ChiefPlayerState
    {
        public ChiefPlayerState()
        {
        }

        public NormalSceneInfo CurrentSceneInfo
        {
            get
            {
                return this.currentSceneInfo;
            }
        }

        public void Init()
        {
            this.currentSceneInfo = new NormalSceneInfo();
        }

        private NormalSceneInfo currentSceneInfo;
    }
}
