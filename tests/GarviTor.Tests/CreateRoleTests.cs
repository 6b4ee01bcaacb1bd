using System.Collections.Generic;
using GarviTor.Common;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The create-role level: the slots are, from the top, sex, hair, face, upper, lower, shoes,
    /// random, head icon, photo, enter; the up/down arrows move between them, left/right change
    /// the selected one, K is OK.
    /// </summary>
    public class CreateRoleTests
    {
        static string[] CreateRole(string account, params string[] keys)
        {
            List<string> lines = new List<string> { "type UserName " + account, "type Password pw", "click Login/Panel/OK", "wait 2" };
            lines.AddRange(keys);
            lines.Add("wait 7");
            lines.Add("show");
            return lines.ToArray();
        }

        static string[] Down(int count, params string[] then)
        {
            List<string> keys = new List<string>();
            for (int i = 0; i < count; i++)
            {
                keys.Add("key DownArrow");
            }
            keys.AddRange(then);
            return keys.ToArray();
        }

        /// <summary>
        /// The n-th dress (from 0) of a part (0 hair, 1 face) offered at creation to a sex (1 woman, 2 man).
        /// </summary>
        static uint Dress(GameRun run, uint sex, uint part, int n)
        {
            return run.Server.World.Data.Dress.FindAll(d => d.nSexTypeID == sex && d.nPartID == part && d.uCreateVisible != 0)[n].nDressID;
        }

        [Fact]
        public void EnterCreatesTheRoleAndLandsInTheHouse()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("carol", "pw");
                string output = run.Play(CreateRole("carol", Down(9, "key K")));
                // The new character sees the intro level before the house.
                int intro = output.IndexOf("level JingTouQieHuan");
                Assert.True(output.IndexOf("level Chuangjianjiaose2") < intro);
                Assert.True(intro < output.IndexOf("level HomeGirl_001"));
                CharacterInfo c = run.Server.World.FindAccount("carol").Character;
                Assert.Equal("carol", c.strCharacterName);
                Assert.Equal(1u, c.nSexTypeID);
                Assert.Equal(Dress(run, 1, 0, 0), c.nHairModelID);
            }
        }

        [Fact]
        public void ArrowsChangeSexDressPartAndHeadIcon()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("dave", "pw");
                // In download mode: the clothes icons come from the bundles shipped with the game,
                // and the house's bundle is fetched (2 s) before it loads.
                EnterGameTests.DownloadMode(run);
                // Sex: to the man; hair: two on (left is next); head icon: the next icon.
                string output = run.Play(CreateRole("dave", "key LeftArrow", "key DownArrow", "key LeftArrow", "key LeftArrow",
                    "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow",
                    "key DownArrow", "key DownArrow", "key K", "wait 3"));
                Assert.DoesNotContain("GetAssetbundleFile", output);
                Assert.Contains("level HomeMan_001", output);
                CharacterInfo c = run.Server.World.FindAccount("dave").Character;
                Assert.Equal(2u, c.nSexTypeID);
                Assert.Equal(Dress(run, 2, 0, 2), c.nHairModelID);
                Assert.Equal(Dress(run, 2, 1, 0), c.nFaceModelID);
                Assert.Equal("icon_wanjiatouxiang_002", c.strIcon);
            }
        }

        /// <summary>
        /// The woman's second upper dress comes with her third lower dress and second shoes, which
        /// lock those two parts until the upper dress is changed again.
        /// </summary>
        [Fact]
        public void ChangingAnUpperDressAgainFreesBothPartsItBound()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("carol", "pw");
                run.Server.World.Data.Dress.Find(d => d.nDressID == Dress(run, 1, 2, 1)).strBindPart = "3|" + Dress(run, 1, 3, 2) + ",4|" + Dress(run, 1, 4, 1);
                // Upper: two on; lower: one on; shoes: one on.
                run.Play(CreateRole("carol", Down(3, "key LeftArrow", "key LeftArrow", "key DownArrow", "key LeftArrow",
                    "key DownArrow", "key LeftArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key K")));
                CharacterInfo c = run.Server.World.FindAccount("carol").Character;
                Assert.Equal(Dress(run, 1, 2, 2), c.nUpperBodyModelID);
                Assert.Equal(Dress(run, 1, 3, 1), c.nLowerBodyModelID);
                Assert.Equal(Dress(run, 1, 4, 1), c.nLowerClothesImageID);
            }
        }

        [Fact]
        public void APhotoTakenAtCreationIsUploadedAndGoesWithTheNewRole()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccount("carol", "pw");
                string output = run.Play(CreateRole("carol", Down(8, "key K", "wait 1", "show", "click Root/OK", "wait 1", "key DownArrow", "key K")));
                Assert.Contains("Root/Text] 请摘下眼镜，拍照或选择想要上传的头像", output);
                Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(run.Media.Folder, "uploadsimage"), "*.png"));
                Assert.Contains("level HomeGirl_001", output);
                Assert.Contains("/media/uploadsimage/", run.Server.World.FindAccount("carol").Character.strImageUrl);
            }
        }

        [Fact]
        public void TheServersRefusalIsShown()
        {
            using (GameRun run = new GameRun())
            {
                run.Server.World.AddAccountWithCharacter("bob", "pw", "erin", 2);
                run.Server.World.AddAccount("erin", "pw");
                string output = run.Play(CreateRole("erin", Down(9, "key K")));
                Assert.Contains("] 角色名已存在", output);
                Assert.DoesNotContain("level HomeGirl_001", output);
                Assert.Null(run.Server.World.FindAccount("erin").Character);
            }
        }
    }
}
