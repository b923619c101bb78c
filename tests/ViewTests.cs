/*
 * Checks what opening and stepping through review views does to the camera, the parts and the GUI.
 * It also covers chapter scenes loaded by a _load_content code and the animation commands the page
 * sends. App.Open takes an optional third argument, 30 in most tests. App.View returns a Vector3
 * that is compared exactly with the keyframe's (180, 10, 12). Chapter scenes are reached from home
 * by writing _load_content with the "pref" command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests
{
    [Fact]
    public void OpeningAViewPutsTheCameraAndThePartsAtItsFirstKeyframe()
    {
        App.Open("Respiratory", "1.1 The Lungs", 30);
        Assert.True(App.Body<TimelineManagerFunctions>().initialized);
        Assert.Equal(new Vector3(180, 10, 12), App.View());
        // Just after opening, 001380 is at alpha 0.3 with TransSecret. Thirty frames later it is
        // opaque and 001403 is highlighted.
        Assert.Equal(0.3f, App.Part("001380").renderer.material.color.a, 3);
        Assert.Equal("TransSecret", App.Part("001380").renderer.material.shader.name);
        Assert.Equal(2049, GameObject.Find("Main Camera").camera.cullingMask);
        foreach (var shown in new[] { "1.1 The Lungs", "Left Lung", "Right Lung", "ButtonNext" })
            Assert.NotNull(App.Drawn(shown));
        Assert.Contains(GUI.Drawn, d => d.text.StartsWith("The lungs fill most of the chest."));
        // The first node of the chapter has no ButtonBack.
        Assert.Null(App.Drawn("ButtonBack"));

        App.Run("frames 30");
        Assert.True(App.Highlighted("001403"));
        Assert.Equal(1f, App.Part("001380").renderer.material.color.a);
        App.NoErrors();
    }

    [Fact]
    public void SubViewsChangeThePartsAndTheChapterEndsWithItsPopup()
    {
        App.Open("Respiratory", "1.1 The Lungs", 30);
        App.Run("press Left Lung", "frames 10");
        // The Left Lung subview hides 001396 and marks its own button pressed. Moving to the next
        // node shows the part again.
        Assert.False(App.Part("001396").renderer.enabled);
        Assert.True(App.Highlighted("001403"));
        Assert.Equal("GenericBlueBtnDown", App.Drawn("Left Lung").style);

        App.Run("press ButtonNext", "frames 5");
        Assert.NotNull(App.Drawn("1.2 The Airways"));
        Assert.True(App.Part("001396").renderer.enabled);
        App.Run("press ButtonBack", "frames 5");
        Assert.NotNull(App.Drawn("1.1 The Lungs"));

        App.Run("press 1.1 The Lungs");
        // Six ButtonNext presses from 1.1 end on 1.6 Lung Lobes with the chapter-end offers drawn.
        for (int i = 0; i < 6; i++) App.Run("press ButtonNext", "frames 3");
        Assert.NotNull(App.Drawn("1.6 Lung Lobes"));
        foreach (var offered in new[] { "Record Progress", "Next Chapter", "Go To Quiz" })
            Assert.NotNull(App.Drawn(offered));
        App.NoErrors();
    }

    [Fact]
    public void RefreshViewReturnsTheCameraToTheKeyframe()
    {
        App.Open("Respiratory", "1.1 The Lungs", 30);
        // A drag and the wheel both move the view off the keyframe. Refresh View brings it back
        // within 25 frames.
        App.Run("drag 600 400 700 420", "wheel 0.3");
        Assert.NotEqual(new Vector3(180, 10, 12), App.View());
        App.Run("press Refresh View", "frames 25");
        Assert.Equal(new Vector3(180, 10, 12), App.View());
    }

    [Fact]
    public void DragWheelAndJoystickMoveTheCameraWithinItsLimits()
    {
        App.Open("Respiratory", "1.1 The Lungs", 30);
        var cam = App.Camera;
        App.Run("drag 600 400 700 420");
        // A drag of (+100, +20) pixels turns the view from (180, 10) to (230, 20), half a degree
        // per pixel on each axis, and z is unchanged.
        Assert.Equal(new Vector3(230, 20, 12), App.View());

        App.Run("wheel 0.2");
        // Wheel 0.2 brings the distance to 10 within 1. A wheel of 5 pins it at distanceMin.
        Assert.Equal(10, cam.distance, 1);
        App.Run("wheel 5");
        Assert.Equal(cam.distanceMin, cam.distance);

        var pivot = cam.pivotPosition;
        // A right-button drag moves the pivot.
        App.Run("drag 600 400 650 450 right");
        Assert.NotEqual(pivot, cam.pivotPosition);

        pivot = cam.pivotPosition;
        App.Run("drag 345 150 395 150");
        // The drag starting at (345, 150) moves the pivot through the joystick, and
        // joystickClicked is false again after the release.
        Assert.True(App.Body<GUIFunctions>().joystickClicked == false && cam.pivotPosition != pivot);
        App.NoErrors();
    }

    [Fact]
    public void AMaleViewSwitchesTheGenderAndAFemaleOneSwitchesBack()
    {
        App.Open("Respiratory", "1.5 The Pharynx");
        // The node after 1.5 The Pharynx is a male view, so gender, the camera mask and the key
        // light mask change together and part 300082 sits on layer 10. ButtonBack restores female
        // and the camera's mask.
        App.Run("press ButtonNext", "frames 5");
        Assert.Equal("male", App.Body<Main_VB>().gender);
        Assert.Equal(1025, GameObject.Find("Main Camera").camera.cullingMask);
        Assert.Equal(1025, GameObject.Find("Key light").light.cullingMask);
        Assert.Equal(10, App.Part("300082").layer);

        App.Run("press ButtonBack", "frames 5");
        Assert.Equal("female", App.Body<Main_VB>().gender);
        Assert.Equal(2049, GameObject.Find("Main Camera").camera.cullingMask);
    }

    [Fact]
    public void AChapterCodeLoadsItsSceneWithItsSetupAndNarration()
    {
        App.Home();
        // Code 4 loads chapter3a with an animation length of 10, a part under Anatomy, and the
        // "Chapter 2" narration playing from the main camera.
        App.Run("pref _load_content 4", "frames 10");
        var canned = App.Body<CannedAnimationFunctions>();
        Assert.Equal("chapter3a", GameObject.Find("systemLoadBarFill").GetComponent<systemLoadingBar>().loadScene);
        Assert.NotNull(canned.myAnimation);
        Assert.Equal(10, canned.myAnimationLength);
        Assert.Equal("Anatomy", GameObject.Find("component").transform.parent.name);
        Assert.NotNull(App.Part("900001"));
        var audio = GameObject.Find("Main Camera").audio;
        Assert.Equal("Chapter 2", audio.clip.name);
        Assert.True(audio.isPlaying);

        // On rails the scene is seen from the rail's camera; a drag takes the free camera back.
        Assert.True(GameObject.Find("AutoCamera").camera.enabled);
        Assert.False(GameObject.Find("Main Camera").camera.enabled);
        App.Run("drag 600 400 650 400", "frames 1");
        Assert.True(GameObject.Find("Main Camera").camera.enabled);
        App.NoErrors();
    }

    [Fact]
    public void ThePagesAnimationCommandsMoveTheChapterAnimation()
    {
        App.Home();
        App.Run("pref _load_content 0", "frames 10");
        var state = App.Body<CannedAnimationFunctions>().myAnimation.Cast<AnimationState>().Single();
        App.Run("send Body~gotoAndStop~5");
        // gotoAndStop 5 puts the animation at normalized time 0.5.
        Assert.Equal(0.5f, state.normalizedTime, 3);
        App.Run("send Body~playSegment~seg2", "frames 60");
        // After 60 frames seg2 has stopped near 0.309 with speed 0, so a segment ends by stopping.
        // stopSegment then resets time to 0.
        Assert.Equal(0.309f, state.normalizedTime, 2);
        Assert.Equal(0, state.speed);
        App.Run("send Body~stopSegment~x", "frames 2");
        Assert.Equal(0, state.time);
        App.NoErrors();
    }
}
