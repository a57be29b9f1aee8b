/*
 * Adds small behaviours to fresh objects in a loaded scene and checks what one or a few frames do
 * to them. A first short Run lets a new component start before its values are measured.
 */
using UnityEngine;
using Xunit;

public class SmallScriptTests
{
    [Fact]
    public void RotateSpinsItsObjectAHundredDegreesASecond()
    {
        Play.Load("menu");
        var spinner = new GameObject("Spinner").AddComponent<Rotate>();
        // One frame first so Rotate starts, then the starting angle is read.
        Play.Run(1 / 30f);
        float start = spinner.transform.eulerAngles.y;
        Play.Run(0.5f);
        // Half a second at 100 degrees a second is 50 degrees, checked to one decimal place; this
        // holds while the angle does not wrap past 360 in that window.
        Assert.Equal(50, spinner.transform.eulerAngles.y - start, 1);
    }

    [Fact]
    public void GuiAspectRatioScaleScalesHeightByTheScreenRatio()
    {
        Play.Load("menu");
        var label = new GameObject("Label").AddComponent<GUIAspectRatioScale>();
        Play.Run(1 / 30f);
        // The screen here is 1920 by 1080, so the height becomes 0.1 × 1920 / 1080, about 0.178,
        // while the width stays 0.1.
        Assert.Equal(new Vector3(0.1f, 0.1f * 1920 / 1080f, 1), label.transform.localScale);
    }

    [Fact]
    public void PumpBackMovesTheShotgunBackAndForwardAgain()
    {
        Play.Load("OpenSurvival");
        // With no camera sway, the gun moves only through the pump.
        Camera.main.GetComponent<CameraControl_1>().perlin = 0;
        Play.Run(0.1f);
        var gun = GameObject.Find("fps_shotgun").transform;
        var start = gun.position;
        Play.Send("fps_shotgun", "PumpBack");
        Play.Run(0.25f);
        // After 0.25 seconds the gun is 0.07 back on z, and 0.4 seconds later it is at its start,
        // both checked to three decimal places.
        Assert.Equal(start.z - 0.07f, gun.position.z, 3);
        Play.Run(0.4f);
        Assert.Equal(start.z, gun.position.z, 3);
    }

    [Fact]
    public void SceneTriggerHidesItsMeshAndFiresOnceForTheFirstCivilianOnly()
    {
        Play.Load("OpenSurvival");
        var trigger = new GameObject("Trigger");
        trigger.transform.position = new Vector3(0, 0, -20);
        trigger.AddComponent<MeshRenderer>();
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        trigger.AddComponent<SceneTrigger>();
        Play.Run(0.1f);
        // One step after start the trigger's mesh is hidden.
        Assert.False(trigger.GetComponent<MeshRenderer>().enabled);

        GameObject.Find("Player").transform.position = new Vector3(0, 0, -20);
        Play.Run(0.1f);
        // The player entering leaves the trigger on, while the friend's body entering turns it
        // off.
        Assert.True(box.enabled);
        GameObject.Find("FriendBody").transform.position = new Vector3(0, 0, -20);
        Play.Run(0.1f);
        Assert.False(box.enabled);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GoreFliesOffWhenSwitchedOnAndIsResetWhenSwitchedOff()
    {
        Play.Load("menu");
        var body = new GameObject("Body");
        body.transform.position = new Vector3(5, 0, 5);
        var piece = new GameObject("Piece");
        piece.transform.SetParent(body.transform, false);
        // The piece is inactive while its components are added, so GoreThrow reacts on
        // SetActive(true) with its force already set to 4.
        piece.SetActive(false);
        var rb = piece.AddComponent<Rigidbody>();
        piece.AddComponent<GoreThrow>().force = 4;
        piece.SetActive(true);
        Assert.True(rb.velocity.magnitude > 1);
        Play.Run(0.5f);
        Assert.NotEqual(Vector3.zero, piece.transform.localPosition);
        piece.SetActive(false);
        // Switching off resets the local position to zero and the world rotation to identity.
        Assert.Equal(Vector3.zero, piece.transform.localPosition);
        Assert.Equal(Quaternion.identity, piece.transform.rotation);
    }

    [Fact]
    public void PickedColorColoursTheRenderer()
    {
        Play.Load("menu");
        var ship = new GameObject("Ship");
        ship.AddComponent<MeshRenderer>();
        var control = ship.AddComponent<PlayerControl>();
        // Picking the control's red field must set the renderer's material to Color.red.
        control.PickedColor(control.red);
        Assert.Equal(Color.red, ship.GetComponent<Renderer>().material.color);
    }
}
