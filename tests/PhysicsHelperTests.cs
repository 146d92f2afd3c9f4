/*
 * Checks small components that write values into Rigidbody2D, joints and transforms. These cover
 * world and per-body gravity inversion with custom gravity, hinge motor setters, mass and drag
 * multipliers, and wheel suspension fixing. They also cover the upright balancer, input-driven
 * movement with the Stooponator lean, scale keepers, position attaching and collider disabling.
 * Each test creates objects through Make, sets fields or sends Unity messages directly, and
 * advances frames before reading engine state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PhysicsHelperTests : GameTest
{
    [Fact]
    public void HelpersSetAndRestoreTheirBodiesValues()
    {
        var world = Make<GravityUtils>();
        var own = Make<GravityUtilsComponent>(g => g.GetComponent<Rigidbody2D>().gravityScale = 2);
        Frames(1);
        world.SetGravityInvert(true);
        own.SetGravityInvert(true);
        Frames(1);
        // Inverting flips world gravity from (0, -9.81) to (0, 9.81), and the body's gravity scale
        // from 2 to -2.
        Assert.Equal((new Vector2(0, 9.81f), -2f), (Physics2D.gravity, own.GetComponent<Rigidbody2D>().gravityScale));
        world.customGravity = new Vector3(1, -5, 0);
        own.customGravity = 3;
        Frames(1);
        // World custom gravity (1, -5) is applied inverted as (-1, 5). The body's custom value 3
        // replaces its scale of 2 and is negated to -3 while inverted.
        Assert.Equal((new Vector2(-1, 5), -3f), (Physics2D.gravity, own.GetComponent<Rigidbody2D>().gravityScale));
        // Zero custom values hand control back to the default gravity and the body's own scale of
        // 2.
        world.customGravity = Vector3.zero;
        own.customGravity = 0;
        world.SetGravityInvert(false);
        own.SetGravityInvert(false);
        Frames(1);
        Assert.Equal((new Vector2(0, -9.81f), 2f), (Physics2D.gravity, own.GetComponent<Rigidbody2D>().gravityScale));
        world.SetGravityInvert(true);
        Frames(1);
        // Destroying the world helper while inversion is on must restore normal downward gravity.
        Object.Destroy(world.gameObject);
        Frames(1);
        Assert.Equal(new Vector2(0, -9.81f), Physics2D.gravity);

        var hinge = Make<HingeJoint2DSetter>();
        // The setters write straight to the joint, and the check runs without a frame.
        // MaximumMotorForce lands in the motor's maxMotorTorque.
        hinge.UseMotor = true;
        hinge.MotorSpeed = 200;
        hinge.MaximumMotorForce = 50;
        var joint = hinge.GetComponent<HingeJoint2D>();
        Assert.Equal((true, 200f, 50f), (joint.useMotor, joint.motor.motorSpeed, joint.motor.maxMotorTorque));

        var body = Make<Rigidbody2DMultiplayer>(m =>
        {
            m.GetComponent<Rigidbody2D>().mass = 2;
            m.GetComponent<Rigidbody2D>().drag = 1;
            m.mass = 3;
            m.gravityScale = 0.5f;
            m.linearDrag = 2;
            m.angularDrag = 2;
        }).GetComponent<Rigidbody2D>();
        // Each value is multiplied: mass 2 × 3 = 6, gravity scale 1 × 0.5 = 0.5, drag 1 × 2 = 2,
        // and Unity's default angular drag 0.05 × 2 = 0.1.
        Assert.Equal((6f, 0.5f, 2f, 0.1f), (body.mass, body.gravityScale, body.drag, body.angularDrag));

        var fixer = Make<CharacterAutoFixer>(f => { f.joints = new[] { Make<WheelJoint2D>(), Make<WheelJoint2D>() }; f.suspenstionAngle = 45; });
        Frames(1);
        // Every listed wheel joint gets the 45-degree suspension angle after one frame.
        Assert.All(fixer.joints, w => Assert.Equal(45f, w.suspension.angle));
    }

    [Fact]
    public void BalancerTurnsTheBodyUprightOnlyAwayFromCollisions()
    {
        // The body starts at 170°, almost upside down, with a smooth value of 2.
        var balancer = Make<CharacterBalancer>(b => { b.transform.rotation = Quaternion.Euler(0, 0, 170); b.smooth = 2; });
        var body = balancer.GetComponent<Rigidbody2D>();
        Frames(15);
        // No torque is applied in the first 15 frames. By frame 25 a corrective torque between
        // 0.09 and 1 is applied.
        Assert.Equal(0f, body.totalTorque);
        Frames(10);
        Assert.InRange(body.totalTorque, 0.09f, 1f);

        var torque = body.totalTorque;
        // While a collision stays reported, 15 more frames leave the torque exactly where it was.
        balancer.SendMessage("OnCollisionStay2D", new Collision2D());
        Frames(15);
        Assert.Equal(torque, body.totalTorque);
        // Tilted to 190°, past upside down on the other side, the torque must end up below its
        // earlier value.
        balancer.transform.rotation = Quaternion.Euler(0, 0, 190);
        Frames(10);
        Assert.True(body.totalTorque < torque);
    }

    [Fact]
    public void ControlsMoveThePlayerAndItLiftsAlongItsStooponator()
    {
        var engine = Make<PlayerEngine>();
        var body = engine.GetComponent<Rigidbody2D>();
        Make<RightFullscreenButton>(b =>
        {
            // The touch set below lands on this 1×1 button, whose down and up events drive input
            // X.
            b.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            b.onDown = new UnityEvent();
            b.onUp = new UnityEvent();
            b.onDown.AddListener(() => engine.SetInputX(1));
            b.onUp.AddListener(() => engine.SetInputX(0));
        });
        Make<AdvancedButton>(b =>
        {
            b.onDown = new Button.ButtonClickedEvent();
            b.onUp = new Button.ButtonClickedEvent();
            b.onDown.AddListener(() => engine.SetInputY(1));
            b.onUp.AddListener(() => engine.SetInputY(0));
            b.gameObject.AddComponent<OnKeyDown>().key = KeyCode.UpArrow;
            b.gameObject.AddComponent<OnKeyUp>().key = KeyCode.UpArrow;
        });
        Frames(1);
        // Holding the touch for 30 frames brings the horizontal speed to 8–10.
        Host.SetTouch(new Vector2(1800, 500));
        Frames(30);
        var going = body.velocity.x;
        Assert.InRange(going, 8f, 10f);
        Host.SetTouch(null);
        Frames(30);
        // After release the speed must fall by at least 5 and still be above 0.1, so the body
        // slows rather than stopping at once.
        Assert.InRange(body.velocity.x, 0.1f, going - 5f);

        // The up arrow reaches the engine through the OnKeyDown and OnKeyUp components on the
        // button, driving input Y.
        Host.SetKey(KeyCode.UpArrow, true);
        Frames(30);
        Assert.InRange(body.velocity.y, 8f, 10f);
        Host.SetKey(KeyCode.UpArrow, false);
        Frames(30);
        Assert.InRange(body.velocity.y, 0.1f, 2f);

        var leaning = Make<PlayerEngine>(p =>
        {
            var ground = new GameObject("Ground").transform;
            ground.position = new Vector3(-3, -4, 0);
            // The ground target sits at (-3, -4). The unit vector from there to the origin is (3,
            // 4) / 5 = (0.6, 0.8), the direction the lift is checked against.
            p.gameObject.AddComponent<Stooponator>().bottomTarget = ground;
        });
        leaning.SetInputY(1);
        Frames(3);
        var lift = leaning.GetComponent<Rigidbody2D>().velocity;
        // A dot product of two unit vectors near 1 means the velocity points along (0.6, 0.8).
        Assert.InRange(Vector2.Dot(lift.normalized, new Vector2(0.6f, 0.8f)), 0.99f, 1.01f);
    }

    [Fact]
    public void ObjectsKeepScaleAndFollowTheirTargets()
    {
        var parent = new GameObject("parent").transform;
        var unscalable = Make<UnscalableObject>(null, parent);
        parent.localScale = new Vector3(2, 4, 1);
        var one = Make<GlobalScaleToOne>(g => g.transform.localScale = new Vector3(1, 1, 1), parent);
        Frames(2);
        // GlobalScaleToOne undoes the parent's (2, 4, 1), so the child's world scale is 1.
        Assert.Equal(new Vector3(1, 1, 1), one.transform.lossyScale);
        parent.localScale = new Vector3(-2, 4, 1);
        Frames(2);
        // After the parent's x turns negative, UnscalableObject's world scale reads (2, 4, 1): the
        // mirroring is undone, but the parent's size is not.
        Assert.Equal(new Vector3(2, 4, 1), unscalable.transform.lossyScale);

        var target = new GameObject("target").transform;
        var attached = Make<PositionAttacher>(a =>
        {
            a.target = target;
            a.globalOffset = new Vector3(0, 1, 0);
            // With freezePosition.y false, the attacher keeps its own y of 7 and takes x and z
            // from the target. The offset's y of 1 therefore never shows.
            a.freezePosition.y = false;
            a.transform.position = new Vector3(0, 7, 0);
        });
        target.position = new Vector3(3, 3, 3);
        target.rotation = Quaternion.Euler(0, 0, 30);
        Frames(1);
        Assert.Equal(new Vector3(3, 7, 3), attached.transform.position);
        // The attacher also copies the target's rotation.
        Assert.True(attached.transform.rotation == target.rotation);

        var disabler = Make<ColliderDisabler>();
        disabler.SendMessage("OnCollisionEnter2D", new Collision2D());
        // The collider is disabled right after the message, without a frame.
        Assert.False(disabler.GetComponent<Collider2D>().enabled);
    }
}
