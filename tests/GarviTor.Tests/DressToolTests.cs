/*
 * Drives the dress tools' level through typed lines and checks both what the tools print and what
 * they leave in dress.xml. Each test gets a fresh copy of Assets under a unique temporary folder.
 * The constructor creates it and Dispose deletes it, and xUnit builds a new instance for every
 * test, so edits to dress.xml never carry over between tests. A test may first alter or delete
 * dress.xml and then calls Play, which runs the tools through quit. It then slices the printed
 * output with Between or After and reads saved entries back through Item.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The dress tools (suit editor, dress-configuration editor): the start loads their level,
    /// DressTool, with no game server, in a folder of its own holding a copy of Assets, so that
    /// Application.dataPath is that copy (config.xml, the character catalogue, dress.xml).
    /// </summary>
    public class DressToolTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no hyphens) gives each test instance its own
        /// folder, so concurrent tests do not share files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "garvitor-dress-" + Guid.NewGuid().ToString("N"));

        public DressToolTests()
        {
            // Copies the whole Assets tree before every test, and Play hands the game paths inside
            // this copy only, so the tools read and write the copy and never the repository's
            // Assets.
            GameRun.CopyFolder(Path.Combine(GameRun.Root, "Assets"), Path.Combine(dir, "Assets"));
        }

        public void Dispose()
        {
            // The recursive delete also removes whatever the run wrote under dir, such as anything
            // in the Player folder given to the game.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The copy's dress.xml. Tests may edit it before Play and read it back after quit has
        /// saved it.
        /// </summary>
        string Suit => Path.Combine(dir, "Assets", "dress.xml");

        [Fact]
        public void SuitEditorGeneratesACharacterAndSavesTheEditedEntry()
        {
            // Opens the XML edit area, picks jszjgirl001 and its toufa-002 hair element, and shows
            // the state. It then clicks the two SuitInfo flags, which end up False in the entry
            // saved at quit.
            string output = Play("show", "click EditArea/Xml", "type Characters jszjgirl001",
                "type Element0 jszjgirl001_toufa-002", "click EditArea/Hair", "show",
                "click SuitInfo/Selectedable", "click SuitInfo/CreateVisible");
            // The first show comes before any character is picked: the character list offers both
            // characters and no element rows exist yet.
            string first = Between(output, "> show", "> click EditArea/Xml");
            Assert.Contains("[/DressTool/FunctionArea/Characters]  (jszjgirl001, jszjman001)", first);
            Assert.DoesNotContain("ElementArea", first);
            string shown = Between(output, "> click EditArea/Hair", "> click SuitInfo/Selectedable");
            Assert.Contains("[/DressTool/EditArea/Xml/Caption] XML", shown);
            // Once a character is loaded exactly seven element rows must be printed, so an extra
            // or missing row fails the count.
            Assert.Equal(7, Regex.Matches(shown, "ElementArea/Element").Count);
            Assert.Contains("[/DressTool/FunctionArea/ElementArea/Element0] jszjgirl001_toufa-002 (jszjgirl001_toufa-000, jszjgirl001_toufa-001, jszjgirl001_toufa-002)", shown);
            Assert.Contains("[/DressTool/EditArea/ElementName] jszjgirl001_toufa-002", shown);
            Assert.Contains("[/DressTool/EditArea/SuitInfo/ClothesID] 100003", shown);

            XElement item = Item("jszjgirl001_toufa-002");
            Assert.Equal("False", (string)item.Attribute("selectedable"));
            Assert.Equal("False", (string)item.Attribute("createVisible"));
            // Pins the saved item count at 33, so an edit that added or dropped an entry fails
            // here. Item's Single also fails on a duplicate name.
            Assert.Equal(33, XDocument.Load(Suit).Root.Elements("item").Count());
            // Screens the whole printed output for error wording, which catches problems that
            // leave the asserted lines intact.
            Assert.DoesNotContain("cannot ", output);
            Assert.DoesNotContain("Error:", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DressConfigurationAddsAMissingElementAndCrossChecksTheCatalogue()
        {
            XDocument doc = XDocument.Load(Suit);
            // Before playing, removes the man's toufa-002 entry and renames xie-001 to xie-009.
            // The saved file and the character's resources then disagree in both directions. First
            // throws if the copied file lacks either entry.
            doc.Root.Elements().First(e => (string)e.Attribute("elementName") == "jszjman001_toufa-002").Remove();
            doc.Root.Elements().First(e => (string)e.Attribute("elementName") == "jszjman001_xie-001").Attribute("elementName").Value = "jszjman001_xie-009";
            doc.Save(Suit);
            // Picks the hair element that now has no entry and shows it. It then clicks New and
            // shows again, which gives that element an entry.
            string output = Play("click EditArea/Xml", "type Characters jszjman001", "type Element0 jszjman001_toufa-002",
                "click EditArea/Hair", "show", "click EditArea/New", "click EditArea/Hair", "show");
            // The cross-check reports both mismatches, numbered 1 and 2: the removed entry and the
            // renamed one.
            Assert.Contains("CheckWarning[1]角色资源与配置表项不一致,有新的资源没有添加到配置表：jszjman001_toufa-002", output);
            Assert.Contains("CheckWarning[2]角色资源与配置表项不一致,缺少资源:jszjman001_xie-009", output);
            // Only the loaded character is cross-checked, so no warning names a jszjgirl001
            // resource.
            Assert.DoesNotContain("配置表：jszjgirl001", output);
            // Between the first show and New the element still has no entry, so no ClothesID is
            // printed for it.
            string missing = Between(output, "> show", "> click EditArea/New");
            Assert.Contains("[/DressTool/EditArea/ElementName] jszjman001_toufa-002", missing);
            Assert.DoesNotContain("ClothesID", missing);
            // After takes the last "> show", isolating the second show, where New has given the
            // element its ID.
            Assert.Contains("[/DressTool/EditArea/SuitInfo/ClothesID] 110003", After(output, "> show"));

            // Attributes of the entry created by New and saved at quit.
            XElement item = Item("jszjman001_toufa-002");
            Assert.Equal("110003", (string)item.Attribute("dressID"));
            Assert.Equal("0", (string)item.Attribute("partID"));
            Assert.Equal("1", (string)item.Attribute("sexType"));
            Assert.Equal("1", (string)item.Attribute("characterIndex"));
            Assert.Equal("True", (string)item.Attribute("selectedable"));
        }

        [Fact]
        public void DependenceConditionIsSavedAndLoadsTheDependentElements()
        {
            // Picks the girl's shangyi-001 and enters edit mode. It sets hair as the active side
            // and the upper element as the passive side of a dependence, then saves it and leaves
            // edit mode. Next it switches the upper element to shangyi-000 and loads the
            // dependence preview from the hair.
            string output = Play("click EditArea/Xml", "type Characters jszjgirl001", "type Element2 jszjgirl001_shangyi-001",
                "click EditArea/Hair", "show", "click EditMode", "click EditDependence", "click Active",
                "click EditArea/Upper", "click EditDependence", "click Passive", "click SaveDependence", "click EditMode",
                "type Element2 jszjgirl001_shangyi-000", "click EditArea/Hair", "click DependencePreview/Load",
                "click EditArea/Upper", "show");
            // Regex.Match takes the first ElementName line, which holds whichever toufa element
            // the tool chose. Its name is then used to find the hair's saved entry.
            string hair = Regex.Match(output, @"\[/DressTool/EditArea/ElementName\] (\S+)").Groups[1].Value;
            Assert.StartsWith("jszjgirl001_toufa-", hair);
            // Loading the preview brings shangyi-001 back as the upper element even though
            // shangyi-000 had been picked.
            Assert.Contains("[/DressTool/EditArea/ElementName] jszjgirl001_shangyi-001", After(output, "> show"));
            Assert.DoesNotContain("cannot ", output);
            // The condition is read from the hair's entry as saved at quit.
            Assert.Equal("2|100202,", (string)Item(hair).Attribute("dependtCondition"));
        }

        [Fact]
        public void MissingSuitFileIsMarkedAndNothingIsWritten()
        {
            // With dress.xml gone, the edit area caption shows "!" and neither New nor the quit in
            // Play creates the file.
            File.Delete(Suit);
            string output = Play("click EditArea/Xml", "type Characters jszjgirl001", "click EditArea/Hair",
                "click EditArea/New", "show");
            Assert.Contains("[/DressTool/EditArea/Xml/Caption] !", output);
            Assert.False(File.Exists(Suit));
        }

        [Fact]
        public void PreviewReplacesTheCharacter()
        {
            // Picks the girl, then the man, then resets and zooms the preview. The final show must
            // hold only the man's elements.
            string output = Play("type Characters jszjgirl001", "type Characters jszjman001", "click PreviewArea/Reset",
                "click PreviewArea/Zoom", "show");
            string shown = After(output, "> show");
            // Element0's value reads toufa here, with the man's three hair elements as its
            // choices.
            Assert.Contains("[/DressTool/FunctionArea/ElementArea/Element0] toufa (jszjman001_toufa-000, jszjman001_toufa-001, jszjman001_toufa-002)", shown);
            Assert.DoesNotContain("jszjgirl001_", shown);
            Assert.DoesNotContain("cannot ", output);
        }

        /// <summary>
        /// Starts the tools, types the lines, quits (which saves dress.xml) and gives back all it printed.
        /// </summary>
        string Play(params string[] lines)
        {
            // The return inside the using block reads Output before the game is disposed.
            using (GameRun.Game game = new GameRun.Game(Path.Combine(dir, "Assets", "StreamingAssets"), Path.Combine(dir, "Player"), "DressTool", dir))
            {
                // Gives the level a tenth of a second before the test's first line.
                game.Type("wait 0.1");
                game.Type(lines);
                // Typed after every test line, so the save at quit includes all edits the file
                // assertions look for.
                game.Type("quit");
                game.Exit(60000);
                return game.Output;
            }
        }

        XElement Item(string element)
        {
            // Reloads the file on each call so the latest save is seen. Single throws when the
            // name matches no item or several items.
            return XDocument.Load(Suit).Root.Elements("item").Single(e => (string)e.Attribute("elementName") == element);
        }

        static string After(string output, string marker)
        {
            // Uses the last occurrence, so with several "> show" lines the final one is picked. A
            // missing marker gives -1 and Substring throws.
            return output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal));
        }

        static string Between(string output, string from, string to)
        {
            // Returns text from the first from up to the first to after it; an earlier to is
            // ignored. Example: in "a> show b> click", from "> show" to "> click" gives start 1
            // and length 9 - 1 = 8, which is "> show b".
            int start = output.IndexOf(from, StringComparison.Ordinal);
            // If to is absent, IndexOf returns -1, the length goes negative and Substring throws.
            return output.Substring(start, output.IndexOf(to, start, StringComparison.Ordinal) - start);
        }
    }
}
