// The host's part of the editor: composes each scene in code as Unity's loader would from a saved scene, with
// fields set as the editor set them. Art is blank placeholders named for what they stand for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using PRIRONO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

/// <summary>
/// Register puts one builder per scene into SceneManager.scenes in index order. Each builder
/// creates objects, wires fields directly or through Set, and records the meshes, materials,
/// sprites and clips it makes in assets.
/// </summary>
public static class Scenes
{
    // The assets of the running scene, by name, for commands that name one.
    public static readonly List<Object> assets = new List<Object>();
    /// <summary>
    /// Every material made by Mat shares this one shader.
    /// </summary>
    static readonly Shader standard = new Shader("Standard");

    /// <summary>
    /// Describes one box part: its object name, its extremity, and the center and size of its
    /// bounds.
    /// </summary>
    class PartSpec
    {
        public string name;
        public ExtremityTypes extremity;
        public Vector3 center, size;
        public PartSpec(string name, ExtremityTypes extremity, float x, float y, float z, float w, float h, float d)
        {
            this.name = name;
            this.extremity = extremity;
            center = new Vector3(x, y, z);
            size = new Vector3(w, h, d);
        }
    }

    /// <summary>
    /// Both System and Collisions read this table, so each part and its collision box come from the
    /// same numbers.
    /// </summary>
    static readonly PartSpec[] skeletonParts =
    {
        new PartSpec("cranium", ExtremityTypes.head, 0, 1.7f, 0, 0.2f, 0.25f, 0.22f),
        new PartSpec("sternum", ExtremityTypes.torso, 0, 1.3f, 0, 0.3f, 0.45f, 0.2f),
        new PartSpec("humerus", ExtremityTypes.rightArm, -0.3f, 1.25f, 0, 0.1f, 0.35f, 0.1f),
        new PartSpec("radius", ExtremityTypes.leftArm, 0.32f, 0.95f, 0, 0.08f, 0.3f, 0.08f),
        new PartSpec("femur", ExtremityTypes.rightLeg, -0.12f, 0.75f, 0, 0.12f, 0.45f, 0.12f),
        new PartSpec("tibia", ExtremityTypes.leftLeg, 0.12f, 0.3f, 0, 0.1f, 0.4f, 0.1f),
        new PartSpec("patella", ExtremityTypes.leftLeg, 0.12f, 0.55f, -0.06f, 0.06f, 0.06f, 0.04f),
    };

    /// <summary>
    /// Shared the same way as the skeleton table; the last entry belongs to no extremity.
    /// </summary>
    static readonly PartSpec[] muscleParts =
    {
        new PartSpec("m_pectoralis_major", ExtremityTypes.torso, 0, 1.35f, -0.05f, 0.35f, 0.2f, 0.1f),
        new PartSpec("m_biceps_brachii", ExtremityTypes.rightArm, -0.3f, 1.2f, -0.03f, 0.1f, 0.25f, 0.08f),
        new PartSpec("m_triceps_brachii", ExtremityTypes.leftArm, 0.3f, 1.2f, 0.03f, 0.1f, 0.25f, 0.08f),
        new PartSpec("m_rectus_femoris", ExtremityTypes.rightLeg, -0.12f, 0.75f, -0.06f, 0.12f, 0.4f, 0.08f),
        new PartSpec("m_gastrocnemius_caput_laterale", ExtremityTypes.leftLeg, 0.12f, 0.3f, 0.05f, 0.1f, 0.3f, 0.08f),
        new PartSpec("m_erector_spinae", ExtremityTypes.none, 0, 1.1f, 0.1f, 0.15f, 0.5f, 0.08f),
    };

    public static void Register()
    {
        // A non-empty list means registration already happened, and returning keeps a second call
        // from appending duplicates.
        if (SceneManager.scenes.Count > 0) return;
        // The array order sets the indices: 0 main menu, 1 anatomy, 2 quiz, 3 editor, 4 wheel.
        // Each builder is wrapped to clear assets first, so the list holds only what the running
        // scene made. The foreach variable is fresh on each pass, so every wrapper calls its own
        // builder.
        foreach (Action scene in new Action[] { MainMenu, Anatomy, Quiz, Editor, Wheel })
            SceneManager.scenes.Add(() => { assets.Clear(); scene(); });
    }

    // --- scene 0: main menu ---
    static void MainMenu()
    {
        var canvas = Ui("Canvas", null).transform;
        var menu = Ui("MainMenu", canvas).AddComponent<MainMenu>();
        // The three buttons are stacked at y 200, 0 and -200 under the menu object.
        menu.btnAnatomy = Btn("AnatomyBtn", menu.transform, 0, 200);
        menu.btnQuiz = Btn("QuizBtn", menu.transform, 0, 0);
        menu.btnScan = Btn("ScanBtn", menu.transform, 0, -200);
        Ui("ScreenFader", canvas).AddComponent<ScreenFader>();
    }

    // --- scene 1: anatomy ---
    static void Anatomy()
    {
        // Made here and passed to Models, so scene 1's pointer interactables and the detect label
        // share one highlight material.
        var highlight = Mat("Highlight");
        var models = Models(1, highlight);
        Make("BodyAR", null).AddComponent<BodyAR>();

        // The camera and Dot share x and y and sit 6 units apart on z.
        var cam = Make("DeviceCamera", null, 0, 1.3f, -3);
        cam.AddComponent<Camera>();
        var dot = Make("Dot", null, 0, 1.3f, 3);
        dot.AddComponent<LookAtCamera>();
        var canvas = Ui("Canvas", null).transform;
        var detect = cam.AddComponent<ARDetectLabel>();
        // These fields are written through Set, which also reaches non-public fields.
        Set(detect, "label", Text("DetectLabel", canvas));
        Set(detect, "dot", dot.transform);
        Set(detect, "camera", cam.transform);
        Set(detect, "baseMaterial", models.baseMaterial);
        Set(detect, "highlightMaterial", highlight);
        // The line renderer and the pointer sit on the camera object next to the detect label.
        var line = cam.AddComponent<LineRenderer>();
        var pointer = cam.AddComponent<PRIRONO.Pointer>();
        Set(pointer, "lineRenderer", line);
        Set(pointer, "controllerLabel", Text("ControllerLabel", canvas));
        // Everything for the line; interactables put themselves on layer 9.
        Set(pointer, "EverythingMask", (LayerMask)~0);
        // 1 << 9 is 512, a mask with only layer 9 set.
        Set(pointer, "IneractableMask", (LayerMask)(1 << 9));

        var bodyTypesBtn = Btn("BodyTypesMenuBtn", canvas, -400, -800);
        var extremitiesBtn = Btn("ExtremitiesMenuBtn", canvas, 400, -800);
        // The two menus point at each other. The body menu opens from the body types button, has
        // the extremities button as its dependency and shows on start. The extremity menu swaps
        // the two buttons, starts hidden and is flagged as the extremity menu.
        var bodyMenu = Menu("BodyTypeMenu", canvas, bodyTypesBtn, extremitiesBtn, true, false);
        // MenuBtn builds every one of these non-interactable at the menu's center.
        foreach (var (name, type) in new[] { ("SkeletonBtn", BodyTypes.skeleton), ("MusclesBtn", BodyTypes.muscle), ("HeartBtn", BodyTypes.cardiovascular), ("NervesBtn", BodyTypes.nervoussystem), ("LungsBtn", BodyTypes.respiratory) })
            MenuBtn(name, bodyMenu, RadialMenuBtnTypes.bodyType, type, ExtremityTypes.none);
        MenuBtn("BackBtn", bodyMenu, RadialMenuBtnTypes.backBtn, BodyTypes.none, ExtremityTypes.none);
        var limbMenu = Menu("ExtremityMenu", canvas, extremitiesBtn, bodyTypesBtn, false, true);
        foreach (var (name, limb) in new[] { ("TorsoBtn", ExtremityTypes.torso), ("RightLegBtn", ExtremityTypes.rightLeg), ("LeftArmBtn", ExtremityTypes.leftArm), ("FullBodyBtn", ExtremityTypes.fullbody) })
            MenuBtn(name, limbMenu, RadialMenuBtnTypes.bodyPart, BodyTypes.none, limb);
        MenuBtn("ExtremityBackBtn", limbMenu, RadialMenuBtnTypes.backBtn, BodyTypes.none, ExtremityTypes.none);

        var slider = Ui("BodySlider", canvas, 0, -100);
        // The slider's interactable flag is set to false before ARBodySlider is added.
        slider.AddComponent<Slider>().interactable = false;
        var bodySlider = slider.AddComponent<ARBodySlider>();

        var startPanel = Ui("StartPanel", canvas);
        startPanel.AddComponent<Image>().enabled = false;
        var start = startPanel.AddComponent<ARStartPanel>();
        // Start buttons form a column at x -700, and each one's label is its object name.
        ARStartPanelButton StartBtn(string name, BodyTypes type, float y)
        {
            var b = Btn(name, startPanel.transform, -700, y).gameObject.AddComponent<ARStartPanelButton>();
            b.bodyType = type;
            b.buttonLabel = name;
            return b;
        }
        start.skeletonBtn = StartBtn("StartSkeletonBtn", BodyTypes.skeleton, 400);
        start.muscleBtn = StartBtn("StartMusclesBtn", BodyTypes.muscle, 200);
        start.hartBtn = StartBtn("StartHeartBtn", BodyTypes.cardiovascular, 0);
        start.respiratoryBtn = StartBtn("StartLungsBtn", BodyTypes.respiratory, -200);
        start.nervoussystemBtn = StartBtn("StartNervesBtn", BodyTypes.nervoussystem, -400);
        // The background image and the message label both start disabled.
        start.backgroundPanel = Img("StartBackground", startPanel.transform, false);
        start.messagelabel = Text("StartMessage", startPanel.transform);
        start.messagelabel.enabled = false;
        // The panel gets the slider component and the selection button gets the panel, which ties
        // the start panel to both.
        start.bodySlider = bodySlider;
        var startSelection = Btn("StartSelectionBtn", canvas, -400, 800).gameObject.AddComponent<ARBodySelectionBtn>();
        startSelection.panel = start;

        var partPanel = Ui("BodyPartPanel", canvas);
        partPanel.AddComponent<Image>();
        var parts = partPanel.AddComponent<ARBodyPartPanel>();
        // Same pattern as the start panel, but the column is at x 700 with three buttons.
        ARBodyPartPanelButton PartBtn(string name, BodyTypes type, float y)
        {
            var b = Btn(name, partPanel.transform, 700, y).gameObject.AddComponent<ARBodyPartPanelButton>();
            b.bodyType = type;
            b.buttonLabel = name;
            return b;
        }
        parts.legBtn = PartBtn("LegBtn", BodyTypes.skeleton, 200);
        parts.armBtn = PartBtn("ArmBtn", BodyTypes.muscle, 0);
        parts.torsoBtn = PartBtn("PartTorsoBtn", BodyTypes.cardiovascular, -200);
        parts.backgroundPanel = Img("BodyPartBackground", partPanel.transform, false);
        parts.messagelabel = Text("BodyPartMessage", partPanel.transform);
        // The part panel keeps the start selection button as well as its own selection button at
        // (400, 800).
        parts.startSelectionButton = startSelection;
        parts.selectionButton = Btn("BodyPartSelectionBtn", canvas, 400, 800).gameObject.AddComponent<ARBodyPartSelectionBtn>();

        var info = Ui("InteractableInfo", canvas).AddComponent<InteractableInfo>();
        Set(info, "label", Text("InfoLabel", canvas));
        // The menu button sits at (-450, 900) here and in the quiz scene.
        Btn("MenuBtn", canvas, -450, 900).gameObject.AddComponent<BtnMenu>();
        Make("EventSystem", null).AddComponent<EventSystem>();
    }

    // --- scene 2: quiz ---
    static void Quiz()
    {
        var pivot = Make("CameraPivot", null, 0, 1.5f, 0);
        // The quiz camera sits 13 units behind a pivot at height 1.5, and that pivot is what
        // BodyQuiz gets as camProxy.
        var cam = Make("QuizCamera", pivot.transform, 0, 0, -13);
        // The field of view and the zoom's Zoom are both 19, so they start matched.
        cam.AddComponent<Camera>().fieldOfView = 19;
        var move = cam.AddComponent<LeanCameraMove>();
        var zoom = cam.AddComponent<LeanCameraZoom>();
        zoom.Zoom = 19;
        // Scene 2 parts get no interactables and go on layer 10, so no highlight material is
        // needed.
        Models(2, null);

        var canvas = Ui("Canvas", null).transform;
        var panelObject = Ui("StartPanel", canvas);
        panelObject.AddComponent<Image>();
        var panel = panelObject.AddComponent<QuizStartPanel>();
        panel.skeletonBtn = Btn("SkeletonBtn", panelObject.transform, -275, 0);
        panel.muscleBtn = Btn("MuscleBtn", panelObject.transform, 275, 0);
        var toggle = Ui("AdvancedToggle", panelObject.transform, 300, -150).AddComponent<Toggle>();
        // The toggle sits under the panel at (300, -150) and is handed over through Set.
        Set(panel, "AdvancedToggle", toggle);
        panel.messagelabel = Text("Message", panelObject.transform);

        var dice = Ui("Dice", canvas);
        dice.AddComponent<Image>();
        dice.AddComponent<Animator>();
        var result = Ui("Result", canvas).AddComponent<QuizResult>();
        result.gameObject.AddComponent<Image>();
        // Made through Asset, so each sprite has a name and can be found by it, for example as a
        // send argument.
        result.correct = Asset(new Sprite(), "CorrectSprite");
        result.incorrect = Asset(new Sprite(), "IncorrectSprite");
        result.neutral = Asset(new Sprite(), "NeutralSprite");
        var clock = Ui("Clock", canvas).AddComponent<QuizClock>();
        clock.label = Text("ClockLabel", clock.transform);
        clock.penaltylabel = Text("PenaltyLabel", clock.transform);
        clock.quizResult = result;

        var search = Btn("SearchBtn", canvas, 300, 800).gameObject.AddComponent<QuizSearchButton>();
        search.normal = Asset(new Sprite(), "SearchSprite");
        search.pressed = Asset(new Sprite(), "SearchPressedSprite");
        // The camera mode button carries an Image next to its Button, and the rotate and move
        // sprites go to CameraModeButton.
        var mode = Btn("CameraModeBtn", canvas, 450, 800);
        mode.gameObject.AddComponent<Image>();
        var modeButton = mode.gameObject.AddComponent<CameraModeButton>();
        modeButton.rotate = Asset(new Sprite(), "RotateSprite");
        modeButton.move = Asset(new Sprite(), "MoveSprite");
        var reset = Btn("ResetCameraBtn", canvas, 450, 650);
        Btn("NextBtn", canvas, 450, -800);
        Btn("PreviousBtn", canvas, -450, -800);

        var video = Ui("VideoScreen", canvas);
        var videoButtons = Ui("VideoButtons", video.transform);
        videoButtons.AddComponent<CanvasGroup>();
        var screen = video.AddComponent<VideoScreen>();
        screen.btnReplay = Btn("ReplayBtn", videoButtons.transform, -100, -400);
        screen.btnClose = Btn("CloseBtn", videoButtons.transform, 100, -400);
        Asset(new VideoClip(), "IntroClip");
        Btn("MenuBtn", canvas, -450, 900).gameObject.AddComponent<BtnMenu>();

        var quiz = Make("BodyQuiz", null).AddComponent<BodyQuiz>();
        // Ui adds a RectTransform, so GetComponent finds one here.
        quiz.modelGUI = Ui("ModelGUI", canvas).GetComponent<RectTransform>();
        // The quiz's randomize button is the Button on the search object.
        quiz.randomizeButton = search.GetComponent<Button>();
        // The reset button gets its click listener only once BodyQuiz exists, further down.
        quiz.ResetCamera = reset;
        quiz.partToFindLabel = Text("PartToFindLabel", canvas);
        quiz.searchTimeLabel = Text("SearchTimeLabel", canvas);
        quiz.dice = dice.AddComponent<Dice>();
        quiz.startPanel = panel;
        quiz.clock = clock;
        quiz.leanCamMove = move;
        quiz.leanCamZoom = zoom;
        quiz.camProxy = pivot.transform;
        quiz.cameraModeButton = modeButton;
        // Wired after BodyQuiz is created, because the listener is the quiz's own method.
        reset.onClick.AddListener(quiz.OnResetCameraClick);
        // WireSteps looks up the models and the Next and Previous buttons, so it must run after
        // all of them exist.
        WireSteps();
        Make("EventSystem", null).AddComponent<EventSystem>();
    }

    // --- scene 3: label editor ---
    static void Editor()
    {
        var cam = Make("EditorCamera", null, 0, 1.5f, -8);
        cam.AddComponent<Camera>();
        var move = cam.AddComponent<LeanCameraMove>();
        // Scene 3 parts get neither interactables nor a layer.
        Models(3, null);
        var canvas = Ui("Canvas", null).transform;
        var ui = Ui("EditorUI", canvas).AddComponent<EditorUI>();
        ui.leanCamMove = move;
        Set(ui, "entryLabel", Text("EntryLabel", canvas));
        Btn("NextBtn", canvas, 450, -800);
        Btn("PreviousBtn", canvas, -450, -800);
        WireSteps();
        Make("EventSystem", null).AddComponent<EventSystem>();
    }

    // --- scene 4: wheel ---
    static void Wheel()
    {
        // The wheel scene has a camera 5 units back and a wheel with a Rigidbody and a controller
        // with acceleration 20. The controller also gets a child renderer using the MotionBlur
        // material.
        Make("WheelCamera", null, 0, 0, -5).AddComponent<Camera>();
        var wheel = Make("Wheel", null);
        wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 20;
        var motion = Make("MotionRenderer", wheel.transform).AddComponent<MeshRenderer>();
        motion.material = Mat("MotionBlur");
        controller.motionVectorRenderer = motion;
    }

    // The models that scenes 1 to 3 share, under EditorModels' object.
    static EditorModels Models(int scene, Material highlight)
    {
        var root = Make("Models", null);
        // EditorModels on the root holds the four part materials and, further down, every system,
        // collision tree and the label prefab.
        var models = root.AddComponent<EditorModels>();
        models.selectedMaterial = Mat("Selected");
        models.baseMaterial = Mat("Base");
        models.selectedMaterialCorrect = Mat("Correct");
        models.selectedMaterialInCorrect = Mat("Incorrect");

        // Each spec becomes a box part with a MeshCollider and an EditorBodyPart holding its
        // extremity and body type. Scene 1 adds a selectable pointer interactable with the
        // highlight material, scene 2 puts the part on layer 10, and any other scene adds neither.
        Transform System(string name, BodyTypes type, PartSpec[] specs)
        {
            var model = Make(name, root.transform);
            foreach (var spec in specs)
            {
                var part = Shape(spec.name, model.transform, spec.center, spec.size, models.baseMaterial);
                // The collider shares the mesh that Shape gave the filter, so both use the same
                // bounds.
                part.AddComponent<MeshCollider>().sharedMesh = part.GetComponent<MeshFilter>().sharedMesh;
                var bodyPart = part.AddComponent<EditorBodyPart>();
                Set(bodyPart, "partOfExtremity", spec.extremity);
                Set(bodyPart, "bodyType", type);
                if (scene == 1)
                {
                    var interactable = part.AddComponent<PointerInteractable>();
                    Set(interactable, "isSelectable", true);
                    Set(interactable, "highlightMaterial", highlight);
                }
                if (scene == 2) part.layer = 10;
            }
            return model.transform;
        }

        // Builds a second tree of plain boxes, with no collider or body part component, each 1.2
        // times its part and raised 0.01: the cranium's 0.2 x 0.25 x 0.22 box at y 1.7 becomes
        // 0.24 x 0.3 x 0.264 at y 1.71.
        Transform Collisions(string name, PartSpec[] specs)
        {
            var tree = Make(name, root.transform);
            foreach (var spec in specs)
                Shape(spec.name + "_collision", tree.transform, spec.center + new Vector3(0, 0.01f, 0), spec.size * 1.2f, models.baseMaterial);
            return tree.transform;
        }

        // The generic body box is 1.8 high and centered at 0.9, so it spans y 0 to 1.8.
        models.genericBody = Shape("GenericBody", root.transform, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.3f), models.baseMaterial).transform;
        models.skeleton = System("SkeletonModel", BodyTypes.skeleton, skeletonParts);
        models.skeleton_collisions = Collisions("SkeletonCollisions", skeletonParts);
        models.muscles = System("MusclesModel", BodyTypes.muscle, muscleParts);
        models.muscles_collisions = Collisions("MusclesCollisions", muscleParts);
        // The heart, nerves and lungs systems have one part each and no collision tree.
        models.cardio = System("HeartModel", BodyTypes.cardiovascular, new[] { new PartSpec("heart", ExtremityTypes.torso, 0.05f, 1.35f, 0, 0.12f, 0.14f, 0.1f) });
        models.nervousSystem = System("NervesModel", BodyTypes.nervoussystem, new[] { new PartSpec("nerves", ExtremityTypes.fullbody, 0, 0.9f, 0, 0.5f, 1.7f, 0.1f) });
        models.respiratory = System("LungsModel", BodyTypes.respiratory, new[] { new PartSpec("lungs", ExtremityTypes.torso, 0, 1.35f, 0, 0.3f, 0.25f, 0.15f) });

        // The Label3D prefab, kept asleep under an inactive holder.
        var holder = Make("Prefabs", root.transform);
        holder.SetActive(false);
        // The prefab is a UI object with the label, and a Sphere child with a 0.2 box collider, a
        // renderer in the default label material, a line renderer and a Text child with
        // TextMeshPro.
        var prefab = Ui("Label3D", holder.transform);
        var label = prefab.AddComponent<Label3D>();
        label.selectedMaterial = Mat("LabelSelected");
        label.defaultMaterial = Mat("LabelDefault");
        var sphere = Make("Sphere", prefab.transform);
        sphere.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        sphere.AddComponent<MeshRenderer>().material = label.defaultMaterial;
        sphere.AddComponent<LineRenderer>();
        Make("Text", sphere.transform).AddComponent<TextMeshPro>();
        models.label3d = prefab.transform;
        return models;
    }

    static void WireSteps()
    {
        // First throws InvalidOperationException when no EditorModels exists, so the scene must
        // call Models before this.
        var models = Engine.components.OfType<EditorModels>().First();
        // When several objects are named NextBtn, Find prefers an active one.
        Find("NextBtn").GetComponent<Button>().onClick.AddListener(models.NextBoneClick);
        Find("PreviousBtn").GetComponent<Button>().onClick.AddListener(models.PreviousBoneClick);
    }

    static CircularMenu Menu(string name, Transform canvas, Button activation, Button dependency, bool showOnStart, bool isExtremityBtn)
    {
        var go = Ui(name, canvas);
        var menu = go.AddComponent<CircularMenu>();
        // The canvas group goes on the menu's own object and is passed in through Set.
        Set(menu, "canvasGroup", go.AddComponent<CanvasGroup>());
        Set(menu, "activationBtn", activation);
        Set(menu, "dependencyBtn", dependency);
        Set(menu, "showOnStart", showOnStart);
        Set(menu, "isExtremityBtn", isExtremityBtn);
        return menu;
    }

    static void MenuBtn(string name, CircularMenu menu, RadialMenuBtnTypes kind, BodyTypes type, ExtremityTypes limb)
    {
        // Every button of a menu is placed at its center and starts non-interactable.
        var button = Btn(name, menu.transform, 0, 0);
        button.interactable = false;
        var menuBtn = button.gameObject.AddComponent<CircularMenuBtn>();
        Set(menuBtn, "menuBtnType", kind);
        Set(menuBtn, "bodyType", type);
        Set(menuBtn, "extremityType", limb);
    }

    // --- building blocks ---
    public static GameObject Find(string name) =>
        Engine.objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

    /// <summary>
    /// The object is created with any given component types and attached before it is placed, so x,
    /// y and z are local to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.Attach(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform and always have z 0.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0) => Make(name, parent, x, y, 0, typeof(RectTransform));

    static Button Btn(string name, Transform parent, float x, float y) => Ui(name, parent, x, y).AddComponent<Button>();

    static TextMeshProUGUI Text(string name, Transform parent) => Ui(name, parent).AddComponent<TextMeshProUGUI>();

    static Image Img(string name, Transform parent, bool enabled)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.enabled = enabled;
        return image;
    }

    // A blank box mesh placed by its bounds, with a renderer.
    static GameObject Shape(string name, Transform parent, Vector3 center, Vector3 size, Material material)
    {
        var go = Make(name, parent);
        // The mesh holds only bounds, so a part's size lives in its mesh; its asset name is the
        // object name plus "Mesh", as in "craniumMesh".
        go.AddComponent<MeshFilter>().sharedMesh = Asset(new Mesh { bounds = new Bounds(center, size) }, name + "Mesh");
        go.AddComponent<MeshRenderer>().material = material;
        return go;
    }

    static Material Mat(string name) => Asset(new Material(standard), name);

    static T Asset<T>(T asset, string name) where T : Object
    {
        // Names the object, adds it to this scene's list and returns it, so the call can sit
        // inside the assignment.
        asset.name = name;
        assets.Add(asset);
        return asset;
    }

    // Sets a field as the editor's loader does, private [SerializeField] ones too.
    static void Set(object target, string member, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Walks from the target's type up through its base types, asking each one with
        // DeclaredOnly, because reflection on a derived type does not return private fields
        // declared on its bases.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
            // Only fields are searched, not properties, and the first type that declares the name
            // wins, so a derived field hides a base field of the same name.
            if (f != null) { f.SetValue(target, value); return; }
        }
        // A misspelled or missing field throws MissingMemberException with the type and member
        // names while the scene is being built.
        throw new MissingMemberException(target.GetType().Name, member);
    }
}
