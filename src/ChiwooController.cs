/*
 * Spins two fan joints on a kart at a rate tied to the kart's speed. On its first Update it finds
 * the fans and the parent's controller. After that, each frame reads speed and direction from the
 * kart object, or from the rigidbody when there is none, and turns the fans in opposite
 * directions. The spin reverses when the kart moves backward.
 */
using UnityEngine;

public class ChiwooController : KartAttachedComponent
{
    private enum InitializeState
    {
        NOT_YET = 0,
        FAIL,
        SUCCESS
    }
    /// <summary>
    /// Starts as NOT_YET, so Update runs Initialize once; after FAIL the component does nothing,
    /// and initialization is never retried.
    /// </summary>
    private InitializeState initializeState_ = InitializeState.NOT_YET;

    private Transform fan1_ = null;
    private Transform fan2_ = null;

    GoPlayKart goKart_ = null;
    KartBasicController controller_ = null;

    public override string GetComponentName()
    {
        return "ChiwooController";
    }

    /// <summary>
    /// Matches child names exactly: fan0 goes to fan1_ and fan1 goes to fan2_. A null goKart_ does
    /// not count as failure.
    /// </summary>
    protected void Initialize()
    {
        foreach (Transform joint in this.transform)
        {
            if (joint.name == "fan0")
            {
                fan1_ = joint;
            }
            else if (joint.name == "fan1")
            {
                fan2_ = joint;
            }
        }
        controller_ = this.transform.parent.gameObject.GetComponent<KartBasicController>();
        if (controller_ != null)
            goKart_ = controller_.GetGoKart() as GoPlayKart;

        if (fan1_ == null || fan2_ == null || controller_ == null)
        {
            initializeState_ = InitializeState.FAIL;
        }
        else
        {
            initializeState_ = InitializeState.SUCCESS;
        }

        Debug.Log(string.Format("Chiwoo Initialize Code : {0} {1} {2} {3}", initializeState_, fan1_ == null, fan2_ == null, controller_ == null));
    }

    void Update()
    {
        if (initializeState_ == InitializeState.NOT_YET)
            Initialize();

        if (initializeState_ == InitializeState.FAIL)
            return;
 
        float speed = 0.0f;
        bool isForward = true;
        if(goKart_ != null)
        {
            speed = goKart_.GetKartRealSpeed();
            isForward = goKart_.IsMovingForward();
        }
        else
        {
            // Without a GoPlayKart, speed is the horizontal rigidbody speed times 3.6 (m/s to
            // km/h), and direction is its sign along the kart's forward axis.
            Vector3 vel = controller_.rigidbody.velocity;
            vel.y = 0.0f;
            speed = vel.magnitude * 3.6f;
            isForward = (Vector3.Dot(vel, controller_.transform.forward) > 0.0f);
        }

        // The degrees per frame scale linearly and cap at 90: a speed of 77.5 gives 45, and 155 or
        // more gives 90.
        float rot = Mathf.Min(90.0f, speed * 90.0f/155.0f);
        rotation_ = rot * (isForward ? 1.0f : -1.0f);

        // The rotations accumulate frame by frame, and the second fan turns the opposite way about
        // local Y.
        fan1_.localRotation *= Quaternion.Euler(0.0f, rotation_, 0.0f);
        fan2_.localRotation *= Quaternion.Euler(0.0f, -rotation_, 0.0f);
    }

    private float rotation_ = 0.0f;
}
