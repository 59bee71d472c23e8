/*
 * Smooths this object's movement from delayed updates. Sync stamps a position and rotation with
 * the current time, Receive waits the given lag before handing that state to NI, and Update
 * replaces the transform each frame with the state NI computes for now.
 */
using UnityEngine;
using System.Collections;
using SeltaVel.Core.Networking;

public class ClientModel : MonoBehaviour
{

    public SeltaVel.Core.Networking.NetworkInterp NI = new SeltaVel.Core.Networking.NetworkInterp() { v_extrapIndex = 0, ServerCopySlerpValue = 1.0f, ServerCopySlerpValueExtrapolation = 1.0f};
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {           
         
        SeltaVel.Core.Networking.State s = new SeltaVel.Core.Networking.State(new Vector3[] { transform.position }, new Quaternion[] { transform.rotation }, Time.time);
        SeltaVel.Core.Networking.State r = NI.CalculateStateNow(s);
        transform.position = r.v[0];
        transform.rotation = r.r[0];
    }

    public void Sync(Vector3 p, Quaternion r, float lag)
    {
        // The state is stamped with Time.time when Sync is called, not when the coroutine delivers
        // it after the pause.
        StartCoroutine(Receive(new SeltaVel.Core.Networking.State(new Vector3[] { p } , new Quaternion[] {  r }, Time.time), lag));
    }

    public IEnumerator Receive(SeltaVel.Core.Networking.State state, float pause)
    {
        yield return new WaitForSeconds(pause);
        NI.NewState(state);
    }
}
