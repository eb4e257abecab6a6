/*
 * When a collider enters this trigger and its layer bit equals the checked mask, the AIController
 * on the collider's parent gets a new speed controller. That controller starts at the kart's
 * current delta tick, moves to the goal tick over the lerp duration, then holds it for the
 * maintain duration.
 */
using UnityEngine;

public class AISpeedEnhancer : MonoBehaviour {

    public float _goalDeltaTick = 0.035f;
    public float _lerpDuration = 1.5f;
    public float _maintainDuration = 3.0f;

    private void OnTriggerEnter(Collider collider)
    {
        int layer = 1 << collider.gameObject.layer; // convert to bit

        // check if the layer is for AI
        if (layer == 16384)
        {

            // get the AIController
            AIController ai = collider.transform.parent.gameObject.GetComponent(typeof(AIController)) as AIController;
            if (ai != null)
            {
                float currentDeltaTick = ai.GetCurrentDeltaTick();
                ai.SetSpeedController(new MaintainedLerpSpeedController(currentDeltaTick, _goalDeltaTick, _lerpDuration, _maintainDuration));
            }
        }
    }
}
