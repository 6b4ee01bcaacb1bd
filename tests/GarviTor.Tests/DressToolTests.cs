using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace GarviTor.Tests
{
    [CollectionDefinition("DressTools", DisableParallelization = true)]
    public class DressToolsCollection
    {
    }

    /// <summary>
    /// The dress tools (suit editor, dress-configuration editor) live in a tool scene that no level
    /// of the game loads, so each test creates the tool's objects in this process as that scene holds
    /// them, steps frames and clicks with the engine stand-in. Application.dataPath is a temporary
    /// folder holding config.xml, the export folder with the character catalogue, and dress.xml.
    /// </summary>
    [Collection("DressTools")]
    public class DressToolTests : IDisposable
    {
        static readonly string root = GameRun.Root;
        readonly string dir = Path.Combine(Path.GetTempPath(), "garvitor-dress-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter log = new StringWriter();
        readonly TextWriter oldOut = Console.Out, oldError = Console.Error;

        public DressToolTests()
        {
            PlayerLoop.Reset();
            Directory.CreateDirectory(Path.Combine(dir, "Export"));
            File.Copy(Path.Combine(root, "Assets", "StreamingAssets", "characters.txt"), Path.Combine(dir, "Export", "characters.txt"));
            File.WriteAllText(Path.Combine(dir, "config.xml"), "<config><character ExportFolder=\"" + Path.Combine(dir, "Export") + "\"/></config>");
            File.Copy(Path.Combine(root, "Assets", "dress.xml"), Suit);
            Application.dataPath = dir;
            Console.SetOut(log);
            Console.SetError(log);
        }

        public void Dispose()
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
            PlayerLoop.Reset();
            Application.dataPath = null;
            Directory.Delete(dir, true);
        }

        string Suit => Path.Combine(dir, "dress.xml");

        [Fact]
        public void SuitEditorGeneratesACharacterAndSavesTheEditedEntry()
        {
            Tool t = new Tool();
            Frames(2);
            Assert.Equal(new[] { "jszjgirl001", "jszjman001" }, t.Characters.items);
            Assert.False(t.ElementArea.activeSelf);
            Click(t.XmlButton);
            Assert.Equal("XML", t.Caption.text);

            t.Characters.value = "jszjgirl001";
            Frames(2);
            Transform girl = t.PreviewNode.transform.GetChild(0);
            Assert.Equal("jszjgirl001", girl.name);
            Assert.True(t.ElementArea.activeSelf);
            Assert.Equal(7, t.Elements.Count(e => e.activeSelf));
            UIPopupList hair = t.Elements[0].GetComponent<UIPopupList>();
            Assert.Equal(new[] { "jszjgirl001_toufa-000", "jszjgirl001_toufa-001", "jszjgirl001_toufa-002" }, hair.items);

            hair.value = "jszjgirl001_toufa-002";
            Frames(2);
            Assert.NotNull(girl.Find("jszjgirl001_toufa-002"));
            Click(t.Slots["Hair"]);
            Assert.Equal("jszjgirl001_toufa-002", t.ElementName.text);
            Assert.Equal("100003", t.ClothesID.text);
            Assert.True(t.SuitInfo.activeSelf);
            Assert.False(t.NewButton.activeSelf);
            Assert.True(t.Selectedable.value);

            Click(t.Selectedable.gameObject);
            Click(t.CreateVisible.gameObject);
            Close(t);
            XElement item = Item("jszjgirl001_toufa-002");
            Assert.Equal("False", (string)item.Attribute("selectedable"));
            Assert.Equal("False", (string)item.Attribute("createVisible"));
            Assert.Equal(33, XDocument.Load(Suit).Root.Elements("item").Count());
            Assert.Empty(PlayerLoop.exceptions);
            Assert.DoesNotContain("Error:", log.ToString());
        }

        [Fact]
        public void DressConfigurationAddsAMissingElementAndCrossChecksTheCatalogue()
        {
            XDocument doc = XDocument.Load(Suit);
            doc.Root.Elements().First(e => (string)e.Attribute("elementName") == "jszjman001_toufa-002").Remove();
            doc.Root.Elements().First(e => (string)e.Attribute("elementName") == "jszjman001_xie-001").Attribute("elementName").Value = "jszjman001_xie-009";
            doc.Save(Suit);
            Tool t = new Tool();
            Frames(3);
            Assert.False(t.Loop.enabled);
            Click(t.XmlButton);
            Assert.Contains("CheckWarning[1]角色资源与配置表项不一致,有新的资源没有添加到配置表：jszjman001_toufa-002", log.ToString());
            Assert.Contains("CheckWarning[2]角色资源与配置表项不一致,缺少资源:jszjman001_xie-009", log.ToString());
            Assert.DoesNotContain("配置表：jszjgirl001", log.ToString());

            t.Characters.value = "jszjman001";
            Frames(2);
            t.Elements[0].GetComponent<UIPopupList>().value = "jszjman001_toufa-002";
            Frames(2);
            Click(t.Slots["Hair"]);
            Assert.False(t.SuitInfo.activeSelf);
            Assert.True(t.NewButton.activeSelf);
            Click(t.NewButton);
            Click(t.Slots["Hair"]);
            Assert.True(t.SuitInfo.activeSelf);
            Assert.Equal("110003", t.ClothesID.text);
            Close(t);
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
            Tool t = Open("jszjgirl001");
            UIPopupList upper = t.Elements[2].GetComponent<UIPopupList>();
            upper.value = "jszjgirl001_shangyi-001";
            Frames(2);
            Click(t.Slots["Hair"]);
            Assert.True(t.NoCondition.activeSelf);
            Assert.False(t.SaveDependence.enabled);
            Click(t.EditMode.gameObject);
            Click(t.EditDependence.gameObject);
            Click(t.Active.gameObject);
            Click(t.Slots["Upper"]);
            Assert.False(t.EditDependence.value);
            Click(t.EditDependence.gameObject);
            Click(t.Passive.gameObject);
            Frames(2);
            Assert.Equal(DataHolder.DEPENDENCE_RELATIONSHIP_COLOR_ACTIVE, t.Slots["Hair"].GetComponent<UIButton>().defaultColor);
            Assert.Equal(DataHolder.DEPENDENCE_RELATIONSHIP_COLOR_PASSIVE, t.Slots["Upper"].GetComponent<UIButton>().defaultColor);
            Click(t.SaveDependence.gameObject);
            Click(t.EditMode.gameObject);
            Assert.Equal(Color.white, t.Slots["Hair"].GetComponent<UIButton>().defaultColor);

            upper.value = "jszjgirl001_shangyi-000";
            Frames(2);
            Click(t.Slots["Hair"]);
            Assert.True(t.LoadDependence.activeSelf);
            Assert.False(t.NoCondition.activeSelf);
            Click(t.LoadDependence);
            Frames(2);
            Transform girl = t.PreviewNode.transform.GetChild(0);
            Assert.NotNull(girl.Find("jszjgirl001_shangyi-001"));
            Assert.Null(girl.Find("jszjgirl001_shangyi-000"));
            string hair = t.ElementName.text;
            Close(t);
            Assert.Equal("2|100202,", (string)Item(hair).Attribute("dependtCondition"));
        }

        [Fact]
        public void MissingSuitFileIsMarkedAndNothingIsWritten()
        {
            File.Delete(Suit);
            Tool t = Open("jszjgirl001");
            Click(t.XmlButton);
            Assert.Equal("!", t.Caption.text);
            Assert.Equal(Color.red, t.Caption.color);
            Click(t.Slots["Hair"]);
            Click(t.Selectedable.gameObject);
            Click(t.NewButton);
            Close(t);
            Assert.False(File.Exists(Suit));
        }

        [Fact]
        public void PreviewMovesTheNodeZoomsAndReplacesTheCharacter()
        {
            Tool t = Open("jszjgirl001");
            t.Characters.value = "jszjman001";
            Frames(2);
            Assert.Equal(1, t.PreviewNode.transform.childCount);
            Assert.Equal("jszjman001", t.PreviewNode.transform.GetChild(0).name);

            t.Distance.value = 0.75f;
            t.Height.value = 1f;
            Assert.Equal(new Vector3(0f, 1.5f, 3.7f), t.PreviewNode.transform.localPosition);
            Click(t.ResetButton);
            Assert.Equal(new Vector3(0f, 0f, 2.2f), t.PreviewNode.transform.localPosition);
            Click(t.ZoomButton);
            Frames(1);
            Assert.Equal(190, t.Background.topAnchor.absolute);
            Click(t.ZoomButton);
            Frames(1);
            Assert.Equal(-13, t.Background.topAnchor.absolute);
        }

        Tool Open(string character)
        {
            Tool t = new Tool();
            Frames(2);
            Click(t.XmlButton);
            t.Characters.value = character;
            Frames(2);
            return t;
        }

        static void Close(Tool t)
        {
            Object.Destroy(t.Root);
            Frames(1);
        }

        XElement Item(string element)
        {
            return XDocument.Load(Suit).Root.Elements("item").Single(e => (string)e.Attribute("elementName") == element);
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                PlayerLoop.Step(1f / 30f);
            }
        }

        static void Click(GameObject go)
        {
            UICamera.Notify(go, "OnClick", null);
            Frames(1);
        }

        /// <summary>
        /// The tool scene's objects, wired as its inspector wires them (buttons, popups, toggles and
        /// sliders call the tool's handlers through their NGUI event lists).
        /// </summary>
        sealed class Tool
        {
            public GameObject Root, PreviewNode, ElementArea, XmlButton, NewButton, SuitInfo, LoadDependence, NoCondition, ResetButton, ZoomButton;
            public UIPopupList Characters;
            public GameObject[] Elements = new GameObject[12];
            public Dictionary<string, GameObject> Slots = new Dictionary<string, GameObject>();
            public UILabel Caption, ElementName, ClothesID;
            public UIToggle Selectedable, HasDependence, CreateVisible, EditMode, EditDependence, Active, Passive;
            public UIButton SaveDependence;
            public UISlider Distance, Height;
            public UISprite Background;
            public GarviTor.realTime Loop;

            public Tool()
            {
                GameObject host = new GameObject("GameLoop");
                host.AddComponent<MoveInEditor>();
                Loop = host.AddComponent<GarviTor.realTime>();
                Root = new GameObject("DressTool");
                Root.SetActive(false);
                Child(Root, "ToolsLogic").AddComponent<ToolsLogic>();
                PreviewNode = Child(Root, "PreviewNode");
                PreviewNode.transform.localPosition = new Vector3(0f, 0f, 2.2f);
                GameObject camera = Child(Root, "Camera");
                camera.AddComponent<Camera>();

                UIFunctionArea function = Child(Root, "FunctionArea").AddComponent<UIFunctionArea>();
                function.GoPreviewNode = PreviewNode;
                function.GoButtonLoadCharacterDB = Button(function.gameObject, "LoadDB", function, "OnLoadCharacterDatabase");
                Characters = Child(function.gameObject, "Characters").AddComponent<UIPopupList>();
                On(Characters.onChange, function, "OnCharacterSelectionChanged");
                function.GoPopupListSelectPreviewCharacter = Characters.gameObject;

                UIPreviewArea preview = Child(function.gameObject, "PreviewArea").AddComponent<UIPreviewArea>();
                function.GoPreviewArea = preview.gameObject;
                preview.GoPreviewNode = PreviewNode;
                preview.targetCamera = camera.GetComponent<Camera>();
                Distance = Child(preview.gameObject, "Distance").AddComponent<UISlider>();
                Height = Child(preview.gameObject, "Height").AddComponent<UISlider>();
                Distance.value = Height.value = 0.5f;
                On(Distance.onChange, preview, "OnCameraFOVChange");
                On(Height.onChange, preview, "OnHeightOffsetChanged");
                preview.GoSliderCameraFOV = Distance.gameObject;
                preview.GoSliderPreviewPosHeightOffset = Height.gameObject;
                Background = Child(preview.gameObject, "Background").AddComponent<UISprite>();
                preview.GoRefBackground = Background.gameObject;
                ResetButton = Button(preview.gameObject, "Reset", preview, "OnResetCharacterTransform");
                ZoomButton = Button(preview.gameObject, "Zoom", preview, "ZoomView");

                function.GoCharacterAnimationArea = Child(function.gameObject, "AnimationArea");
                function.GoCharacterAnimationArea.AddComponent<UIAnimationArea>();

                ElementArea = Child(function.gameObject, "ElementArea");
                function.GoChangeCharacterElementArea = ElementArea;
                UISelectElementArea select = ElementArea.AddComponent<UISelectElementArea>();
                for (int i = 0; i < 12; i++)
                {
                    Elements[i] = Child(ElementArea, "Element" + i);
                    On(Elements[i].AddComponent<UIPopupList>().onChange, select, "OnElementSelectedChange_" + i);
                }
                select.GOarrayElement = Elements;

                UIEditElementArea edit = Child(Root, "EditArea").AddComponent<UIEditElementArea>();
                foreach (string slot in new[] { "Hair", "Head", "Eyes", "Upper", "Lower", "Body", "Shoes" })
                {
                    GameObject b = Button(edit.gameObject, slot, edit, "OnSelectedElementButton_" + slot);
                    b.AddComponent<UIButtonBorderColor>().GOButtonHost = b;
                    Slots[slot] = b;
                    typeof(UIEditElementArea).GetField("GOEB_" + slot).SetValue(edit, b);
                }
                XmlButton = Button(edit.gameObject, "Xml", edit, "OnSelectedXMLFileButtonClicked");
                edit.LabelXMLCaption = Caption = Child(XmlButton, "Caption").AddComponent<UILabel>();
                edit.LabelElementName = ElementName = Child(edit.gameObject, "ElementName").AddComponent<UILabel>();
                edit.GOSuitInfo = SuitInfo = Child(edit.gameObject, "SuitInfo");
                edit.LabelClothesID = ClothesID = Child(SuitInfo, "ClothesID").AddComponent<UILabel>();
                edit.TextureIcon = Child(SuitInfo, "Icon").AddComponent<UITexture>();
                edit.ToggleSelectedable = Selectedable = Toggle(SuitInfo, "Selectedable", edit, "OnSelectedableCheckChanged");
                edit.ToggleHasDependence = HasDependence = Toggle(SuitInfo, "HasDependence", edit, "OnEnableHasDependenceRelationship");
                edit.ToggleCreateRoleVisible = CreateVisible = Toggle(SuitInfo, "CreateVisible", edit, "OnEnableCreateRoleVisible");
                edit.GONewButton = NewButton = Button(edit.gameObject, "New", edit, "OnAddNewSuitElement");
                edit.ToggleEditSuitDependenceMode = EditMode = Toggle(edit.gameObject, "EditMode", edit, "OnCheckboxValueChanged_EditSuitDependenceMode");
                edit.GODependence = Child(edit.gameObject, "Dependence");
                edit.ToggleEditDependence = EditDependence = Toggle(edit.gameObject, "EditDependence", edit, "OnCheckboxValueChanged_EditDependence");
                edit.ToggleActiveElement = Active = Toggle(edit.gameObject, "Active", edit, "OnCheckboxValueChanged_Active");
                edit.TogglePassiveElement = Passive = Toggle(edit.gameObject, "Passive", edit, "OnCheckboxValueChanged_Passive");
                edit.ButtonSaveDependence = SaveDependence = Button(edit.gameObject, "SaveDependence", edit, "OnSaveDependentCondition").GetComponent<UIButton>();
                edit.GODependencePreview = Child(edit.gameObject, "DependencePreview");
                edit.GOButtonLoadDependenceElement = LoadDependence = Button(edit.GODependencePreview, "Load", edit, "OnClickedLoadDependenceCondition");
                edit.GOLabelNoDependenceCondition = NoCondition = Child(edit.GODependencePreview, "NoCondition");
                Child(SuitInfo, "ChangeIcon").AddComponent<UIChangeElementIcon>().GOSendTarget = edit.gameObject;
                Root.SetActive(true);
            }

            static GameObject Child(GameObject parent, string name)
            {
                GameObject go = new GameObject(name);
                go.transform.parent = parent.transform;
                return go;
            }

            static void On(List<EventDelegate> list, MonoBehaviour target, string method)
            {
                list.Add(new EventDelegate(target, method));
            }

            static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method)
            {
                GameObject go = Child(parent, name);
                On(go.AddComponent<UIButton>().onClick, target, method);
                return go;
            }

            static UIToggle Toggle(GameObject parent, string name, MonoBehaviour target, string method)
            {
                UIToggle toggle = Child(parent, name).AddComponent<UIToggle>();
                On(toggle.onChange, target, method);
                return toggle;
            }
        }
    }
}
