/*
 * Plays the anatomy scene, scene 1, through Run scripts that load a scene, let time pass, click,
 * tap, press keys, slide, move the view or send messages, and then finds objects by name and
 * checks them. Most tests begin with the skeleton chosen in the body-type menu, which takes clicks
 * only after it has faded in. Each wait is picked to land before or after an animation ends, so
 * changing an animation's length means changing these waits. EditorModels is read through its
 * static instance on each access, so it follows a scene that is loaded again.
 */
using System.Linq;
using PRIRONO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnatomyTests : Play
{
    /// <summary>
    /// Evaluated on every read, so it never holds an instance from a scene that has since been
    /// unloaded.
    /// </summary>
    EditorModels Models => EditorModels.instance;

    // Scene 1 with the skeleton chosen in the body-type menu.
    void Skeleton() => Run("scene 1", "wait 2.2", "click SkeletonBtn", "wait 1");

    /// <summary>
    /// The named object must carry a Button, or this throws on the null component.
    /// </summary>
    bool Clickable(string name) => Get<Button>(name).interactable;

    [Fact]
    public void BodyTypeMenuOpensByItself()
    {
        // One second in, the menu is still transparent and the text Run returns shows the click
        // refused; by 2.2 seconds it is opaque.
        Run("scene 1", "wait 1");
        Assert.Equal(0, Get<CanvasGroup>("BodyTypeMenu").alpha);
        Assert.Contains("not interactable", Run("click SkeletonBtn"));
        Run("wait 1.2");
        Assert.Equal(1, Get<CanvasGroup>("BodyTypeMenu").alpha);
        foreach (string name in new[] { "SkeletonBtn", "MusclesBtn", "HeartBtn", "NervesBtn", "LungsBtn", "BackBtn" })
        {
            // Only the distance from the anchor is checked, to two decimals, so the buttons sit on
            // a circle of radius 160 in any order.
            Assert.Equal(160, ((Vector3)Get<RectTransform>(name).anchoredPosition).magnitude, 2);
            Assert.True(Clickable(name));
        }
        // While the body-type menu is open, both menu toggles stay disabled.
        Assert.False(Clickable("BodyTypesMenuBtn"));
        Assert.False(Clickable("ExtremitiesMenuBtn"));
    }

    [Fact]
    public void ChoosingTheSkeletonShowsItLabelledAndClosesTheMenu()
    {
        // Just 0.2 seconds after the click, the model, its collision meshes and the AR view mode
        // are already in place, before the menu has finished closing.
        Run("scene 1", "wait 2.2", "click SkeletonBtn", "wait 0.2");
        Assert.True(Obj("SkeletonModel").activeSelf);
        Assert.Equal("femur_collisionMesh", Get<MeshCollider>("femur").sharedMesh.name);
        Assert.Equal(ViewMode.augmentedReality, Get<EditorBodyPart>("femur").viewMode);
        Assert.True(Clickable("ExtremitiesMenuBtn"));
        Run("wait 0.4");
        // By 0.6 seconds the buttons have flown out to radius 240 and the menu object is switched
        // off.
        Assert.Equal(240, ((Vector3)Get<RectTransform>("MusclesBtn").anchoredPosition).magnitude, 2);
        Assert.False(Obj("BodyTypeMenu").activeSelf);
        Assert.Equal(60, Get<RectTransform>("BodySlider").anchoredPosition.y, 3);
        Assert.Equal(0, Get<Slider>("BodySlider").value);

        // After labelling the femur, choosing the skeleton again keeps that label clone rather
        // than dropping it.
        Run("send femur SetLabel femur", "click BodyTypesMenuBtn", "wait 0.6", "click SkeletonBtn", "wait 0.6");
        Assert.NotNull(Obj("Label3D(Clone)"));
        Run("click BodyTypesMenuBtn", "wait 0.6", "click HeartBtn", "wait 0.6");
        Assert.True(Obj("HeartModel").activeSelf);
        // The heart model offers no limbs, so the extremities menu stays disabled.
        Assert.False(Clickable("ExtremitiesMenuBtn"));
    }

    [Fact]
    public void ExtremityMenuShowsOneLimbAndMovesTheModel()
    {
        Skeleton();
        // Each extremity button with the world position it moves the skeleton to; the full body
        // puts it back at the origin.
        var moves = new (string, Vector3)[] { ("TorsoBtn", new Vector3(0, -1.45f, 0)), ("RightLegBtn", new Vector3(0.3f, 0, 0)),
            ("LeftArmBtn", new Vector3(-0.5f, -1.45f, 0)), ("FullBodyBtn", Vector3.zero) };
        foreach (var (button, position) in moves)
        {
            Run("click ExtremitiesMenuBtn", "wait 0.6");
            Assert.False(Clickable("BodyTypesMenuBtn"));
            Run("click " + button, "wait 0.6");
            Near(position, Obj("SkeletonModel").transform.position);
            Assert.True(Clickable("BodyTypesMenuBtn"));
        }
        // The torso view keeps the sternum and switches the femur off.
        Run("click ExtremitiesMenuBtn", "wait 0.6", "click TorsoBtn", "wait 0.6");
        Assert.True(Obj("sternum").activeSelf);
        Assert.False(Obj("femur").activeSelf);
        Run("click ExtremitiesMenuBtn", "wait 0.6", "click ExtremityBackBtn", "wait 0.6");
        Assert.True(Clickable("BodyTypesMenuBtn"));
        Assert.False(Obj("ExtremityMenu").activeSelf);
    }

    [Fact]
    public void NumberKeysMoveTheModel()
    {
        Skeleton();
        // Keys 1 to 4 give the same positions, in the same order, as the torso, right leg, left
        // arm and full body buttons.
        var moves = new[] { new Vector3(0, -1.45f, 0), new Vector3(0.3f, 0, 0), new Vector3(-0.5f, -1.45f, 0), Vector3.zero };
        for (int i = 0; i < 4; i++)
        {
            Run($"key Alpha{i + 1}", "wait 0.2");
            Near(moves[i], Obj("SkeletonModel").transform.position);
        }
    }

    [Fact]
    public void SliderTurnsTheModel()
    {
        Skeleton();
        // A value of 90 turns the model a quarter turn about the vertical, so its forward goes
        // from +z to +x.
        Run("slide BodySlider 90");
        Near(new Vector3(1, 0, 0), Obj("SkeletonModel").transform.forward);
    }

    [Fact]
    public void StartPanelShowsTheGenericBodyAndThenTheChosenSystem()
    {
        Skeleton();
        // The start button refuses clicks until it is sent Enable.
        Assert.Contains("not interactable", Run("click StartSelectionBtn"));
        Run("send StartSelectionBtn Enable", "click StartSelectionBtn", "wait 1.2");
        Assert.True(Get<Image>("StartPanel").enabled);
        Assert.False(Get<Slider>("BodySlider").interactable);
        Assert.True(Obj("GenericBody").activeSelf);
        Assert.False(Obj("SkeletonModel").activeSelf);
        Assert.Equal(0, Get<RectTransform>("StartNervesBtn").anchoredPosition.x, 3);
        // The chosen system appears between 0.5 and 0.7 seconds after the click, once the generic
        // body has gone.
        Run("click StartMusclesBtn", "wait 0.5");
        Assert.False(Obj("MusclesModel").activeSelf);
        Run("wait 0.2");
        Assert.True(Obj("MusclesModel").activeSelf);
        Run("wait 0.6");
        // The start buttons end up slid out to x -700, and the panel, slider and menu button
        // return to use.
        Assert.Equal(-700, Get<RectTransform>("StartSkeletonBtn").anchoredPosition.x, 3);
        Assert.False(Get<Image>("StartPanel").enabled);
        Assert.True(Clickable("MenuBtn"));
        Assert.True(Get<Slider>("BodySlider").interactable);
    }

    [Fact]
    public void BodyPartPanelShowsTheSystemItsButtonNames()
    {
        // The body-part panel is tested without choosing a system first.
        Run("scene 1", "wait 0.1");
        Assert.Contains("not interactable", Run("click BodyPartSelectionBtn"));
        Run("send BodyPartSelectionBtn Enable", "click BodyPartSelectionBtn", "wait 1.2");
        Assert.Equal(0, Get<RectTransform>("LegBtn").anchoredPosition.x, 3);
        Assert.True(Clickable("PartTorsoBtn"));
        Run("click PartTorsoBtn", "wait 0.5");
        // The torso button opens the heart model, which also appears between 0.5 and 0.7 seconds
        // after the click.
        Assert.False(Obj("HeartModel").activeSelf);
        Run("wait 0.2");
        Assert.True(Obj("HeartModel").activeSelf);
        Run("wait 0.6");
        Assert.False(Get<Image>("BodyPartPanel").enabled);
        Assert.True(Clickable("BodyPartSelectionBtn"));
        Assert.True(Clickable("MenuBtn"));
    }

    [Fact]
    public void DetectLabelNamesAndHighlightsThePartInView()
    {
        Skeleton();
        // The default view points at the sternum, so it is named, highlighted and marked by the
        // dot just in front of it.
        Assert.Equal("sternum", Text("DetectLabel"));
        Assert.Equal("Highlight", Material("sternum"));
        Near(new Vector3(0, 1.3f, -0.12f), Obj("Dot").transform.position);
        Run("look 5 1.3 -3", "wait 0.2");
        // Once the view turns away, the sternum's material goes back to Base.
        Assert.Equal("Base", Material("sternum"));
        Near(new Vector3(6, 1.3f, -3), Obj("Dot").transform.position);
    }

    [Fact]
    public void PointerHoversThePartUnderIt()
    {
        Skeleton();
        Assert.True(Get<PointerInteractable>("sternum").isHovering);
        Assert.Equal("sternum", Text("InfoLabel"));
        Run("look 0 5 -3", "wait 0.2");
        Assert.False(Get<PointerInteractable>("sternum").isHovering);
        // Pointing at empty space leaves the info label empty and clears the hover.
        Assert.Equal("", Text("InfoLabel"));
        Assert.Equal("Base", Material("sternum"));

        Run("look 0 1.3 0", "wait 0.1");
        // A default unit box placed at z -1 does not take the hover from the sternum.
        var wall = new GameObject("Wall", typeof(BoxCollider), typeof(MeshRenderer));
        wall.transform.position = new Vector3(0, 1.3f, -1);
        Run("wait 0.1");
        Assert.True(Get<PointerInteractable>("sternum").isHovering);
    }

    [Fact]
    public void PartsCentreOnTheirWorldBounds()
    {
        Run("scene 1", "wait 0.1");
        var part = new GameObject("bone");
        part.transform.position = new Vector3(1, 0, 0);
        part.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        // The unit mesh is centred on the origin, so turning it a quarter turn leaves its box
        // unchanged and only the position (1, 0, 0) moves the centre; the filter and renderer are
        // added before EditorBodyPart so they exist when the centre is read.
        part.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
        part.AddComponent<MeshRenderer>();
        Near(new Vector3(1, 0, 0), part.AddComponent<EditorBodyPart>().center);
    }

    [Fact]
    public void SetLabelMakesA3DLabelThatTogglesTheHighlight()
    {
        Skeleton();
        // Empty text adds no label child.
        Get<EditorBodyPart>("tibia").SetLabel("");
        Assert.Equal(0, Obj("tibia").transform.childCount);
        Run("send femur SetLabel femur", "wait 0.1");
        Transform label = Obj("Label3D(Clone)").transform, cam = Obj("DeviceCamera").transform;
        Assert.Same(Obj("femur").transform, label.parent);
        var text = label.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
        Assert.Equal("femur", text.text);
        // The label faces the camera: its forward matches the unit vector from label to camera.
        Near((cam.position - label.position).normalized, label.forward);
        var line = label.GetChild(0).GetComponent<LineRenderer>();
        // The line runs from the label to the part's centre.
        Near(label.position, line.GetPosition(0));
        Near(Get<EditorBodyPart>("femur").center, line.GetPosition(1));

        // Each tap on the label toggles the femur's selection, switching the material between
        // Selected and Base and showing or hiding the text.
        Run("tap Label3D(Clone)");
        Assert.True(Get<EditorBodyPart>("femur").selected);
        Assert.Equal("Selected", Material("femur"));
        Assert.True(text.enabled);
        Run("tap Label3D(Clone)");
        Assert.Equal("Base", Material("femur"));
        Assert.False(text.enabled);
    }

    [Fact]
    public void MenuButtonGoesBackToTheMainMenu()
    {
        // The menu button leaves the AR scene for the main menu.
        Run("scene 1", "wait 0.1", "click MenuBtn", "wait 0.1");
        Assert.NotNull(Obj("AnatomyBtn"));
        Assert.Null(Obj("BodyAR"));
    }

    [Fact]
    public void PartsHideByTheirSystemAndLimb()
    {
        Run("scene 1", "wait 2.2", "click MusclesBtn", "wait 0.2");
        string[] muscles = { "m_pectoralis_major", "m_biceps_brachii", "m_triceps_brachii", "m_rectus_femoris", "m_gastrocnemius_caput_laterale", "m_erector_spinae" };
        void Shown(BodyTypes type, ExtremityTypes limb, params string[] shown)
        {
            // Each call sets which muscles show, and the assertion keeps the array's order: the
            // right arm leaves only the biceps, the full body all but the erector spinae, a
            // skeleton request the same five, and the left leg only the gastrocnemius.
            Models.hideFromSelectedPart(type, limb);
            Assert.Equal(shown, muscles.Where(m => Obj(m).activeSelf));
        }
        Shown(BodyTypes.muscle, ExtremityTypes.rightArm, "m_biceps_brachii");
        Shown(BodyTypes.muscle, ExtremityTypes.fullbody, muscles.Take(5).ToArray());
        Shown(BodyTypes.skeleton, ExtremityTypes.torso, muscles.Take(5).ToArray());
        Shown(BodyTypes.muscle, ExtremityTypes.leftLeg, "m_gastrocnemius_caput_laterale");
    }

    [Fact]
    public void LabelsGoToTheNearestFreePart()
    {
        Run("scene 1", "wait 0.1");
        var femur = Obj("femur").GetComponent<EditorBodyPart>().center;
        JSONLabel At(string text, Vector3 p)
        {
            var label = new JSONLabel { text = text, used = true };
            label.objectTarget.SetPosition(p.x, p.y, p.z);
            return label;
        }
        // a and b both sit on the femur centre and c lies 500 units away from every part.
        var data = new JSONLabelData { label = new[] { At("a", femur), At("b", femur), At("c", new Vector3(500, 0, 0)) } };
        Models.ActivateModel(BodyTypes.skeleton, data, ViewMode.augmentedReality);
        // Parts keep their order; a renames the femur, b the next nearest part left free, and c
        // renames none.
        Assert.Equal(new[] { "cranium", "sternum", "humerus", "radius", "a", "tibia", "b" }, Models.bodyParts.Select(p => p.name));
    }

    [Fact]
    public void CollisionMeshesGoToTheNearestUnusedOne()
    {
        Run("scene 1", "wait 0.1");
        // Moving the femur's collision object 2000 units away makes the femur take the nearest
        // unused mesh, the patella's, and leaves the patella with none, since each mesh goes to
        // one part only.
        Obj("femur_collision").transform.localPosition = new Vector3(2000, 0, 0);
        Models.ActivateModel(BodyTypes.skeleton, ViewMode.augmentedReality);
        Assert.Equal("patella_collisionMesh", Get<MeshCollider>("femur").sharedMesh.name);
        Assert.Equal("tibia_collisionMesh", Get<MeshCollider>("tibia").sharedMesh.name);
        Assert.Null(Get<MeshCollider>("patella").sharedMesh);
    }
}
