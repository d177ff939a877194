/*
 * Plays the quiz scene, scene 2: a greeting, buttons sliding in, a model picked, a dice roll and
 * countdown, then a 1:30 clock while the player taps the named part. Wrong taps cost ten seconds,
 * the clock running out fails the round, and the search button draws another part. Tests also
 * cover the camera modes, camera reset, part navigation, switching models and drawing every label
 * once. Timings come from the scene's animations, so each wait lands just before or after one.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests : Play
{
    /// <summary>
    /// The five skeleton labels marked used and not advanced, the ones drawn when the advanced
    /// toggle is off.
    /// </summary>
    static readonly string[] Basic = { "sternum", "humerus", "radius", "femur", "tibia" };

    BodyQuiz Quiz => BodyQuiz.instance;

    // Scene 2, the skeleton picked once its button is in, until the clock runs.
    string Draw() => Run("scene 2", "wait 4", "click SkeletonBtn", "wait 6");

    /// <summary>
    /// Read from the quiz's current label, so it changes after each draw.
    /// </summary>
    string Target => Quiz.randomLabel.text;

    [Fact]
    public void StartGreetsAndSlidesTheButtonsIn()
    {
        Run("scene 2", "wait 0.1");
        // Before a model is picked, the clock shows the full time with a point, while running it
        // is matched on a comma.
        Assert.Equal("Welkom!", Text("Message"));
        Assert.Equal("1:30.0", Text("ClockLabel"));
        Run("wait 3");
        Assert.False(Get<TMPro.TextMeshProUGUI>("Message").enabled);
        Run("wait 0.5");
        // By 3.5 seconds the two model buttons and the advanced toggle have slid to their places.
        Assert.Equal(-50, Get<RectTransform>("SkeletonBtn").anchoredPosition.x, 3);
        Assert.Equal(50, Get<RectTransform>("MuscleBtn").anchoredPosition.x, 3);
        Assert.Equal(-6, Get<RectTransform>("AdvancedToggle").anchoredPosition.x, 3);
    }

    [Fact]
    public void PickingTheSkeletonDrawsAPartWithDiceAndCountdownThenStartsTheClock()
    {
        Run("scene 2", "wait 4", "click SkeletonBtn");
        Assert.False(Get<Button>("SkeletonBtn").interactable);
        Assert.False(Get<Button>("MuscleBtn").interactable);
        // 0.6 seconds after the click the model file is loaded and its used labels are counted in
        // the text Run returns.
        Assert.Contains("There are 5 labels used", Run("wait 0.6"));
        Assert.True(Obj("SkeletonModel").activeSelf);
        Assert.NotNull(Obj("femur"));
        Assert.True(Get<Image>("Dice").enabled);
        Assert.Equal("roll", Get<Animator>("Dice").lastTrigger);
        // The countdown shows 4, falls a second at a time, then shows Start! along with the part
        // to find; the clock starts a second later.
        Assert.Equal("4", Text("SearchTimeLabel"));
        Run("wait 1");
        Assert.Equal("3", Text("SearchTimeLabel"));
        Run("wait 3");
        Assert.Equal("Start!", Text("SearchTimeLabel"));
        Assert.Equal(Target, Text("PartToFindLabel"));
        Run("wait 1");
        Assert.True(Quiz.clock.started);
        Assert.Equal("-10 seconden", Text("PenaltyLabel"));
        Run("wait 0.5");
        Assert.StartsWith("1:29,", Text("ClockLabel"));
    }

    [Fact]
    public void TappingTheNamedPartIsRight()
    {
        Draw();
        string target = Target;
        Run("tap " + target, "wait 0.2");
        Assert.Equal("Correct", Material(target));
        // A right tap scales the part's parent and stops the clock.
        Assert.NotEqual(Vector3.one, Obj(target).transform.parent.localScale);
        Assert.Equal("CorrectSprite", Get<Image>("Result").sprite.name);
        Assert.False(Quiz.clock.started);
        Run("wait 0.5");
        Assert.Equal("Goed gedaan!", Text("Message"));
        Run("wait 4");
        // The model buttons come back between 4.7 and 5.7 seconds after the tap.
        Assert.False(Get<Button>("SkeletonBtn").interactable);
        Run("wait 1");
        Assert.True(Get<Button>("SkeletonBtn").interactable);
    }

    [Fact]
    public void TappingAnotherPartIsWrongAndCostsTenSeconds()
    {
        Run("scene 2", "wait 4", "click SkeletonBtn", "wait 1");
        string early = Basic[0];
        // One second after the click the countdown is still running, so this tap is ignored.
        Run("tap " + early);
        Assert.Equal("Base", Material(early));
        Run("wait 5");
        string wrong = Basic.First(n => n != Target);
        Run("tap " + wrong);
        Assert.Equal("Incorrect", Material(wrong));
        var shown = new HashSet<string>();
        // Over 30 frames the result sprite alternates between the wrong and neutral sprites.
        for (int i = 0; i < 30; i++, player.Step()) shown.Add(Get<Image>("Result").sprite.name);
        Assert.Equal(new[] { "IncorrectSprite", "NeutralSprite" }, shown.OrderBy(n => n));
        Run("tap " + wrong);
        // The clock is now below 1:19, counting the penalty with the time run.
        Assert.StartsWith("1:18,", Text("ClockLabel"));
        Run("wait 1");
        // Within a second the penalty text rises to y 25 and fades out.
        Assert.Equal(25, Get<RectTransform>("PenaltyLabel").anchoredPosition.y, 3);
        Assert.Equal(0, Get<TMPro.TextMeshProUGUI>("PenaltyLabel").color.a, 3);
        Run("wait 1");
        Assert.Equal("NeutralSprite", Get<Image>("Result").sprite.name);

        // A right tap still wins after wrong ones.
        Run("tap " + Basic.First(n => n != Target && n != wrong), "tap " + Target, "wait 1");
        Assert.Equal("CorrectSprite", Get<Image>("Result").sprite.name);
    }

    [Fact]
    public void TheClockRunningOutFails()
    {
        Draw();
        // Draw leaves the clock about half a second in, so 90.6 more seconds run it past zero.
        Run("wait 90.6");
        Assert.Equal("0:00.0", Text("ClockLabel"));
        Assert.Equal("Helaas", Text("Message"));
        Assert.False(Quiz.clock.started);
        Run("wait 5");
        Assert.True(Get<Button>("SkeletonBtn").interactable);
    }

    [Fact]
    public void TwoPenaltiesLandingOnAWholeMinuteDoNotEndTheQuiz()
    {
        // Clicking at 3.7 seconds and waiting 6.8 puts two wrong taps 3.7 seconds apart; with
        // twenty seconds of penalty the clock crosses a whole minute between the two checks, and
        // it must keep running.
        Run("scene 2", "wait 3.7", "click SkeletonBtn", "wait 6.8");
        var wrong = Basic.Where(n => n != Target).ToArray();
        Run("tap " + wrong[0], "wait 3.7", "tap " + wrong[1], "wait 4.5");
        Assert.StartsWith("1:00,", Text("ClockLabel"));
        Run("wait 0.5");
        Assert.StartsWith("0:59,", Text("ClockLabel"));
        Assert.True(Quiz.clock.started);
        Assert.NotEqual("Helaas", Text("Message"));
    }

    [Fact]
    public void SearchDrawsAnotherPartAndRestartsTheClock()
    {
        Draw();
        string first = Target;
        // Searching restarts the countdown at 4 at full opacity.
        Run("click SearchBtn", "wait 0.1");
        Assert.Equal("4", Text("SearchTimeLabel"));
        Assert.Equal(1, Get<TMPro.TextMeshProUGUI>("SearchTimeLabel").color.a, 3);
        Run("wait 5.5");
        // 5.5 seconds later a different part is drawn, the clock has restarted near 1:30, and
        // search is locked.
        Assert.NotEqual(first, Target);
        Assert.True(Quiz.clock.started);
        Assert.StartsWith("1:29,", Text("ClockLabel"));
        Assert.False(Get<Button>("SearchBtn").interactable);
    }

    [Fact]
    public void CameraModeGoesFromNoneToRotateAndSwitchesWithMove()
    {
        Draw();
        var mode = Get<CameraModeButton>("CameraModeBtn");
        Assert.Equal(CameraMode.none, mode.mode);
        // The first click leaves none for rotate; after that clicks switch between rotate and
        // move, never back to none, and camera moving is on only in move.
        Run("click CameraModeBtn");
        Assert.Equal(CameraMode.rotate, mode.mode);
        Assert.Equal("RotateSprite", Get<Image>("CameraModeBtn").sprite.name);
        Assert.False(Get<LeanCameraMove>("QuizCamera").enabled);

        Input.touches.Add(new Touch { position = new Vector2(440, 960), phase = TouchPhase.Began });
        player.Step();
        // A 100 pixel drag to the right turns the models 35 degrees about the vertical, so forward
        // becomes (sin -35°, 0, cos -35°).
        Input.touches[0] = new Touch { position = new Vector2(540, 960), deltaPosition = new Vector2(100, 0), phase = TouchPhase.Moved };
        player.Step();
        Assert.True(EditorModels.instance.isRotating);
        Near(new Vector3(-0.574f, 0, 0.819f), Obj("Models").transform.forward);
        Input.touches[0] = new Touch { position = new Vector2(540, 960), phase = TouchPhase.Ended };
        player.Step();
        Assert.False(EditorModels.instance.isRotating);

        Run("click CameraModeBtn");
        Assert.Equal(CameraMode.move, mode.mode);
        Assert.Equal("MoveSprite", Get<Image>("CameraModeBtn").sprite.name);
        Assert.True(Get<LeanCameraMove>("QuizCamera").enabled);
        Run("click CameraModeBtn");
        Assert.Equal(CameraMode.rotate, mode.mode);
        Assert.Equal("RotateSprite", Get<Image>("CameraModeBtn").sprite.name);
        Assert.False(Get<LeanCameraMove>("QuizCamera").enabled);
    }

    [Fact]
    public void ResetCameraBringsPivotCameraAndZoomBack()
    {
        Run("scene 2", "wait 0.1");
        Transform pivot = Obj("CameraPivot").transform, cam = Obj("QuizCamera").transform;
        // The pivot, camera and zoom are set away from their rest values so the reset has
        // something to undo.
        pivot.rotation = Quaternion.AngleAxis(40, Vector3.up);
        pivot.position = new Vector3(1, 2, 3);
        cam.localPosition = new Vector3(0, 0, -5);
        Get<LeanCameraZoom>("QuizCamera").Zoom = 40;
        Run("click ResetCameraBtn", "wait 1");
        // Within a second the reset puts the pivot at (0, 1.5, 0) facing +z, the camera 13 units
        // behind it, and the zoom at 19.
        Near(new Vector3(0, 1.5f, 0), pivot.position);
        Near(Vector3.forward, pivot.forward);
        Near(new Vector3(0, 0, -13), cam.localPosition);
        Assert.Equal(19, Get<LeanCameraZoom>("QuizCamera").Zoom, 3);
    }

    [Fact]
    public void NextAndPreviousWrapAtBothEnds()
    {
        Draw();
        // With nothing selected, next gives the first part, cranium; previous from the first wraps
        // to the last, patella.
        Run("click NextBtn");
        Assert.Equal("cranium", EditorModels.instance.selectedPart.name);
        Run("click PreviousBtn");
        Assert.Equal("patella", EditorModels.instance.selectedPart.name);
        Run("click NextBtn");
        Assert.Equal("cranium", EditorModels.instance.selectedPart.name);
    }

    [Fact]
    public void PickingTheSameModelAgainDrawsOnAndTheOtherModelLoadsItsFile()
    {
        Draw();
        string first = Target;
        Run("tap " + first, "wait 6");
        // Picking the same model again loads no file, so no label count shows, and clears the last
        // right part back to Base.
        Assert.DoesNotContain("labels used", Run("click SkeletonBtn", "wait 0.6"));
        Assert.Equal("Base", Material(first));
        Run("wait 5");
        Assert.NotEqual(first, Target);
        Run("tap " + Target, "wait 6");
        // The muscle model loads its own file with four used labels and replaces the skeleton.
        Assert.Contains("There are 4 labels used", Run("click MuscleBtn", "wait 0.6"));
        Assert.True(Obj("MusclesModel").activeSelf);
        Assert.False(Obj("SkeletonModel").activeSelf);
    }

    [Fact]
    public void MenuLeadsBackAndANewQuizWorks()
    {
        Run("scene 2", "wait 0.1");
        var old = Quiz;
        Run("click MenuBtn", "wait 0.1");
        Assert.NotNull(Obj("QuizBtn"));
        Run("click QuizBtn", "wait 0.1");
        // Going through the menu destroys the old quiz, so Unity's null comparison is true, and
        // the new one is the instance.
        Assert.True(old == null);
        Assert.Same(Get<BodyQuiz>("BodyQuiz"), Quiz);
        Run("wait 4", "click SkeletonBtn", "wait 6");
        Assert.True(Quiz.clock.started);
    }

    [Fact]
    public void UnusedLabelsAreDroppedAndAdvancedOnesNeedTheToggle()
    {
        Run("scene 2", "wait 4", "click SkeletonBtn", "wait 0.6");
        // Only used labels can be drawn; the advanced toggle, set before the model is picked, adds
        // the patella.
        Assert.Equal(Basic.OrderBy(n => n), Drawable());
        Assert.Contains("There are 6 labels used", Run("wait 1", "scene 2", "wait 4", "click AdvancedToggle", "click SkeletonBtn", "wait 0.6"));
        Assert.Equal(Basic.Append("patella").OrderBy(n => n), Drawable());
    }

    /// <summary>
    /// The names of the labels left to draw, sorted for comparison.
    /// </summary>
    IEnumerable<string> Drawable() => Quiz.randomizedLabels.Select(l => l.text).OrderBy(n => n);

    [Fact]
    public void EveryLabelIsDrawnOnceBeforeAnyAgain()
    {
        Draw();
        var drawn = new List<string> { Target };
        for (int i = 0; i < 4; i++)
        {
            // Four more draws give the five basic parts once each, with no repeat.
            Run("send BodyQuiz FindRandomLabel", "wait 4.5");
            drawn.Add(Target);
        }
        Assert.Equal(Basic.OrderBy(n => n), drawn.OrderBy(n => n));
        // Picking the model again refills the draw pool from the file.
        Assert.Contains("There are 5 labels used", Run("send BodyQuiz OnSelectModelClick 0", "wait 4.5"));
        Assert.Contains(Target, Basic);
    }
}
