// The game server stand-in, being in the world: the house maid's dress, greetings, and the treasure chests of each scene.
using System;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    public partial class Account
    {
        /// <summary>
        /// The maid of the account's house; made on first request (first woman's dress).
        /// </summary>
        public CharacterInfo Maid;
    }

    public partial class World
    {
        /// <summary>
        /// Chests an ActiveBox scene object can show (its giftPos points 0..n-1).
        /// </summary>
        public const int ActiveBoxCount = 3;

        /// <summary>
        /// Money given for opening a chest.
        /// </summary>
        public const int ActiveBoxMoney = 10;

        /// <summary>
        /// The daily task greetings count toward (EDailyTask.TaskType_NpcGreet).
        /// </summary>
        public const uint GreetTaskID = 2;

        private readonly Dictionary<string, HashSet<int>> openedBoxes = new Dictionary<string, HashSet<int>>();

        /// <summary>
        /// Chest positions already opened in a scene (they stay open).
        /// </summary>
        public HashSet<int> OpenedBoxes(string sceneKey)
        {
            HashSet<int> opened;
            if (!openedBoxes.TryGetValue(sceneKey, out opened))
            {
                opened = new HashSet<int>();
                openedBoxes[sceneKey] = opened;
            }
            return opened;
        }

        public CharacterInfo MaidOf(Account owner)
        {
            if (owner.Maid == null)
            {
                CharacterInfo maid = new CharacterInfo();
                maid.strCharacterName = GarviTor.Manager.CharacterManager.SAIDSERVANT_NAME;
                maid.nSexTypeID = 1;
                maid.nHairModelID = FirstDress(1, 0);
                maid.nFaceModelID = FirstDress(1, 1);
                maid.nUpperBodyModelID = FirstDress(1, 2);
                maid.nLowerBodyModelID = FirstDress(1, 3);
                maid.nLowerClothesImageID = FirstDress(1, 4);
                maid.nSkinColorID = FirstDress(1, 5);
                maid.fRotateW = 1f;
                maid.nSceneID = owner.Character != null ? owner.Character.nSceneID : 0u;
                maid.strScenePossession = owner.Character != null ? owner.Character.strCharacterName : string.Empty;
                maid.strVoiceUrl = string.Empty;
                maid.strIcon = string.Empty;
                maid.strImageUrl = string.Empty;
                maid.strPlayerState = string.Empty;
                maid.strTitle = string.Empty;
                owner.Maid = maid;
            }
            return owner.Maid;
        }
    }
}
