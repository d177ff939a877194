/*
 * Covers the label editor in scene 3, the video screen and screen fader, the arrow-key wheel in
 * scene 4, and parts that turn to face the camera. Each test drives the scene with Run and checks
 * objects, components and the text Run returns.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class SceneTests : Play
{
    [Fact]
    public void EditorSelectsPartsAndSavesADraggedLabel()
    {
        Run("scene 3", "wait 0.1", "send Models ActivateModel skeleton editor", "click NextBtn");
        // Next from no selection gives entry 1 of 7, and previous from the first wraps to 7 and
        // drops the cranium's selection.
        Assert.Equal("1/7", Text("EntryLabel"));
        Assert.Equal("Selected", Material("cranium"));
        Run("click PreviousBtn");
        Assert.Equal("7/7", Text("EntryLabel"));
        Assert.Equal("Base", Material("cranium"));

        Run("send femur SetLabel femur", "wait 0.1");
        var label = Get<Label3D>("Label3D(Clone)");
        Vector3 before = label.transform.localPosition;
        // OnMouseDown is not public, so reflection starts the drag; camera moving stays off until
        // the drag ends.
        label.GetType().GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(label, null);
        Assert.False(Get<LeanCameraMove>("EditorCamera").enabled);
        Run("drag Label3D(Clone) 300 1500");
        Assert.True(Get<LeanCameraMove>("EditorCamera").enabled);
        Assert.True(Vector3.Distance(before, label.transform.localPosition) > 0.1f);
        // GetLabelPosition reports the dragged local position.
        Assert.Contains($"GetLabelPosition = {label.transform.localPosition}", Run("send femur GetLabelPosition"));

        // SetUsed and SetLevel write the used and advanced flags into the part's label data.
        Run("send femur SetUsed true", "send femur SetLevel true");
        var data = Get<EditorBodyPart>("femur").labelData;
        Assert.True(data.used && data.advanced);
        Assert.Contains("GetLabel = femur", Run("send femur GetLabel"));
    }

    [Fact]
    public void VideoScreenPlaysAClipAndClosesAgain()
    {
        Run("scene 2", "wait 0.1", "send VideoScreen Init IntroClip done");
        var player = Get<VideoPlayer>("VideoScreen");
        Assert.True(player.isPlaying);
        Assert.True(Get<AudioSource>("VideoScreen").isPlaying);
        Assert.Equal("IntroClip", Get<RawImage>("VideoScreen").texture.name);
        Assert.True(Get<RawImage>("VideoScreen").enabled);
        // By 0.9 seconds the screen has slid to x 0.5, but the buttons fade in only between 0.9
        // and 1.6 seconds.
        Run("send VideoScreen Show", "wait 0.9");
        Assert.Equal(0.5f, Get<RectTransform>("VideoScreen").anchoredPosition.x, 3);
        Assert.Equal(0, Get<CanvasGroup>("VideoButtons").alpha);
        Run("wait 0.7");
        Assert.Equal(1, Get<CanvasGroup>("VideoButtons").alpha);
        Run("click ReplayBtn");
        Assert.True(player.isPlaying);

        Run("click CloseBtn");
        Assert.False(player.isPlaying);
        Assert.False(Get<CanvasGroup>("VideoButtons").interactable);
        // Closing stops play, locks the buttons, and 0.6 seconds later runs the callback, removes
        // the player, image and audio, and parks the screen 10 past the right edge, x 1090.
        Assert.Contains("callback", Run("wait 0.6"));
        Assert.Null(Get<VideoPlayer>("VideoScreen"));
        Assert.Null(Get<RawImage>("VideoScreen"));
        Assert.Null(Get<AudioSource>("VideoScreen"));
        Assert.Equal(Screen.width + 10, Get<RectTransform>("VideoScreen").anchoredPosition.x, 3);
    }

    [Fact]
    public void VideoScreenWaitsForASlowClip()
    {
        Run("scene 2", "wait 0.1");
        ((VideoClip)Scenes.assets.Find(a => a.name == "IntroClip")).prepareTime = 1.5f;
        Run("send VideoScreen Init IntroClip done", "wait 1.1");
        Assert.False(Get<VideoPlayer>("VideoScreen").isPlaying);
        Run("wait 1");
        Assert.True(Get<VideoPlayer>("VideoScreen").isPlaying);
        Assert.Equal("IntroClip", Get<RawImage>("VideoScreen").texture.name);
    }

    [Fact]
    public void ScreenFaderShowsAndHides()
    {
        Run("scene 0", "send ScreenFader Show x");
        // Show starts fully transparent, is about half faded in at 1.5 seconds, calls back by 2.1
        // seconds and then removes the group.
        Assert.Equal(0, Get<CanvasGroup>("ScreenFader").alpha);
        Run("wait 1.5");
        Assert.Equal(0.5f, Get<CanvasGroup>("ScreenFader").alpha, 1);
        Assert.Contains("callback", Run("wait 0.6"));
        Assert.Null(Get<CanvasGroup>("ScreenFader"));
        // Hide brings a group back that is partly shown at 0.4 seconds and clear when it calls
        // back by 0.6 seconds.
        Run("send ScreenFader Hide x", "wait 0.4");
        Assert.True(Get<CanvasGroup>("ScreenFader").alpha > 0);
        Assert.Contains("callback", Run("wait 0.2"));
        Assert.Equal(0, Get<CanvasGroup>("ScreenFader").alpha);
    }

    [Fact]
    public void ArrowsSpinTheWheelAndBlurIt()
    {
        Run("scene 4", "hold UpArrow 1");
        var body = Get<Rigidbody>("Wheel");
        // The wheel spins up at about 20 a second, so 7 seconds would give 140; the 100 after 7
        // seconds shows a limit, and the down arrow slows it by 20 a second.
        Assert.Equal(-20, body.angularVelocity.x, 0);
        Assert.Contains("_MotionAmount = 0.2", Run("show MotionRenderer"));
        Run("hold UpArrow 6");
        Assert.Equal(-100, body.angularVelocity.x, 3);
        Assert.Contains("_MotionAmount = 0.25", Run("show MotionRenderer"));
        Run("hold DownArrow 1");
        Assert.Equal(-80, body.angularVelocity.x, 0);
    }

    [Fact]
    public void LookAtCameraFacesTheCameraEveryFrame()
    {
        Run("scene 1", "wait 0.1");
        Near(new Vector3(0, 0, -1), Obj("Dot").transform.forward);
        Run("look 5 1.3 -3", "wait 0.1");
        // After the view moves, the dot turns to face the camera again, forward (-1, 0, 0).
        Near(new Vector3(-1, 0, 0), Obj("Dot").transform.forward);
    }
}
