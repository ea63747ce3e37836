/*
 * Runs one tutorial through a Text step and a Drag step in a hosted scene and checks how input is
 * blocked. Three raycasters are made. The third starts disabled and is the Text step's target; the
 * second is the first Drag point. On encodes their enabled states as a string in that order. The
 * test waits out the step delay, releases the mouse to advance, moves the pointer along the Drag
 * points through TutorialAnimEvents, and replays the step on release. It then calls NextStep and
 * checks that the raycasters and drag threshold are restored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : EngineTest
{
    [Fact]
    public void StepsPlayAdvanceAndBlockInputUntilTheEnd()
    {
        TutorialController tutorial = null;
        var rc = new GraphicRaycaster[3];
        var points = new Transform[3];
        EngineHost.OpenScene("Tutorial", () =>
        {
            rc[0] = Make<GraphicRaycaster>("Canvas");
            rc[1] = Make<GraphicRaycaster>("Canvas/Target");
            rc[2] = Make<GraphicRaycaster>("Canvas/Off");
            // Starts disabled, so the later "001" shows that blocking turned on only the Text
            // step's target.
            rc[2].enabled = false;
            points[0] = rc[1].transform;
            points[0].position = new Vector3(-1, 0, 0);
            points[1] = Make("Canvas/P1").transform;
            points[1].position = new Vector3(1, 0, 0);
            points[2] = Make("Canvas/P2").transform;
            points[2].position = new Vector3(1, 2, 0);
            tutorial = Make<TutorialController>("Canvas/Tutorial");
            // With blocking on, the test expects the controller to raise EventSystem's drag
            // threshold and enable only the current step's target raycaster, undoing both after
            // the last step.
            tutorial.blockEnabled = true;
            Make("Canvas/Tutorial/AnimationHolder", typeof(Animator), typeof(TutorialAnimEvents));
            Make("Canvas/Tutorial/AnimationHolder/TutorialTextHolder/TutorialText", typeof(Text));
            tutorial.tutorialSteps.Add(new TutorialStep { stepType = TutorialStepType.Text, delay = 0.5f, stepDescription = "Tap", positionPoints = new List<Transform> { rc[2].transform } });
            // The Drag points run (-1,0), (1,0), (1,2); the first is the Target raycaster's
            // transform.
            tutorial.tutorialSteps.Add(new TutorialStep { stepType = TutorialStepType.Drag, positionPoints = points.ToList() });
        });
        bool finished = false;
        tutorial.tutorialFinished.AddListener(() => finished = true);
        Transform holder = tutorial.transform.Find("AnimationHolder");
        var anim = holder.GetComponent<Animator>();
        var events = holder.GetComponent<TutorialAnimEvents>();
        // Yields "1" for each enabled raycaster and "0" otherwise, in rc order, so "010" means
        // only Target is on.
        string On() => string.Concat(rc.Select(r => r.enabled ? "1" : "0"));

        // Blocking keeps only the Text step's target on; the step plays after its delay.
        EngineHost.Frame();
        Assert.Equal("001", On());
        Assert.Equal(250000, EventSystem.current.pixelDragThreshold);
        // The Text step's 0.5 s delay: not playing at 0.4 s, playing by 0.52 s.
        EngineHost.Run(0.4f);
        Assert.False(Playing(anim, "Text"));
        EngineHost.Run(0.12f);
        Assert.True(Playing(anim, "Text"));
        Assert.Equal("Tap", holder.Find("TutorialTextHolder/TutorialText").GetComponent<Text>().text);

        // Release advances the Text step to the Drag step and its target.
        EngineHost.MouseUp(Vector2.zero);
        // The release moves to the Drag step; its target raycaster is on after one frame and the
        // Drag animation after the next.
        EngineHost.Frame();
        Assert.Equal("010", On());
        EngineHost.Frame();
        Assert.True(Playing(anim, "Drag"));

        // The pointer walks the Drag step's points, then triggers EndDragTrigger.
        events.InitialPosition();
        Assert.Equal(points[0].position, holder.position);
        events.StartMoving();
        // After 1 s the pointer is expected at x 1 with y still below 1, past the first
        // point-to-point leg. By 2.2 s it rests on the last point and has set EndDragTrigger.
        EngineHost.Run(1f);
        Assert.Equal(1f, holder.position.x);
        Assert.True(holder.position.y < 1f);
        Assert.False(anim.GetBool("EndDragTrigger"));
        EngineHost.Run(1.2f);
        Assert.Equal(points[2].position, holder.position);
        Assert.True(anim.GetBool("EndDragTrigger"));

        // Release on a non-Text step replays it.
        EngineHost.MouseUp(Vector2.zero);
        EngineHost.Frame();
        // The replay passes through the None state for one frame before Drag starts again.
        Assert.True(Playing(anim, "None"));
        EngineHost.Frame();
        Assert.True(Playing(anim, "Drag"));

        // The last step done (as Plant calls it): finished, hidden, raycasters back 0.2 s later.
        tutorial.NextStep();
        // Hiding happens at once, but raycasters are restored only after the delay: still "010" at
        // 0.18 s, "110" by 0.22 s. The third raycaster stays off, as it started, and the threshold
        // returns to 25.
        Assert.True(finished);
        Assert.False(tutorial.gameObject.activeSelf);
        EngineHost.Run(0.18f);
        Assert.Equal("010", On());
        EngineHost.Run(0.04f);
        Assert.Equal("110", On());
        Assert.Equal(25, EventSystem.current.pixelDragThreshold);
    }
}
