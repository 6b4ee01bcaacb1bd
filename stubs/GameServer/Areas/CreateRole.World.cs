// The game server stand-in, role creation: giving an account its character (used by CreateNewCharacter and by test setup).
using System;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    public partial class World
    {
        /// <summary>
        /// House a new character lives in: HomeGirl1 (51) for a woman, HomeBoy1 (1) for a man.
        /// </summary>
        public static uint FirstHouse(uint sex)
        {
            return sex == 2 ? GameServer.FirstHouseMan : GameServer.FirstHouseWoman;
        }

        /// <summary>
        /// The account's character as asked for (dress ids, icon, photo, sex 1 woman / 2 man),
        /// with a new id, in its own first house, put on the house's spawn point on first entry.
        /// </summary>
        public CharacterInfo GiveCharacter(Account account, CharacterInfo wanted, string name)
        {
            CharacterInfo c = Wire.Copy(wanted);
            c.strCharacterName = name;
            c.nCharacterID = NewCharacterID();
            c.nSexTypeID = wanted.nSexTypeID == 2 ? 2u : 1u;
            c.nSceneID = FirstHouse(c.nSexTypeID);
            c.strScenePossession = name;
            c.bResetPos = true;
            c.fPosX = 0f;
            c.fPosY = 0f;
            c.fPosZ = 0f;
            c.fRotateX = 0f;
            c.fRotateY = 0f;
            c.fRotateZ = 0f;
            c.fRotateW = 1f;
            c.strVoiceUrl = c.strVoiceUrl ?? string.Empty;
            c.strIcon = c.strIcon ?? string.Empty;
            c.strImageUrl = c.strImageUrl ?? string.Empty;
            c.strPlayerState = string.Empty;
            c.strTitle = string.Empty;
            account.Character = c;
            return c;
        }

        /// <summary>
        /// Test setup: an account whose character already exists (first dress of each part for
        /// its sex), so logging in goes straight to EnterLastScene and the character's house.
        /// </summary>
        public Account AddAccountWithCharacter(string name, string password, string characterName, uint sex = 1)
        {
            Account account = AddAccount(name, password);
            CharacterInfo wanted = new CharacterInfo();
            wanted.nSexTypeID = sex;
            wanted.nHairModelID = FirstDress(sex, 0);
            wanted.nFaceModelID = FirstDress(sex, 1);
            wanted.nUpperBodyModelID = FirstDress(sex, 2);
            wanted.nLowerBodyModelID = FirstDress(sex, 3);
            wanted.nLowerClothesImageID = FirstDress(sex, 4);
            wanted.nSkinColorID = FirstDress(sex, 5);
            GiveCharacter(account, wanted, characterName);
            // Today's login gift counts as taken, so the login-reward popup stays shut in tests.
            account.LoginGiftTakenOn = DateTime.Today;
            return account;
        }

        private uint FirstDress(uint sex, uint part)
        {
            CharacterDressInfo d = Data.Dress.Find(x => x.nSexTypeID == sex && x.nPartID == part);
            return d != null ? d.nDressID : 0u;
        }
    }
}
