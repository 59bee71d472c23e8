/*
 * Component on the instantiated multiplayer object that links an AiNode; Awake caches the
 * NetworkView that SetViewId writes to.
 */
using UnityEngine;

public class AiNodeReference : MonoBehaviour
{
    public AiNode Node;

    public void SetViewId(NetworkViewID _viewIdToAssign)
    {
        NetView.viewID = _viewIdToAssign;
    }

    public NetworkView NetView { get; private set; }

    public void Awake()
    {
        NetView = GetComponent<NetworkView>();
    }

    public void Setup(AiNode node)
    {
        Node = node;
    }
}
