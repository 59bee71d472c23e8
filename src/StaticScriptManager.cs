using UnityEngine;

/// <summary>
/// A MonoBehaviour whose Start, Update and Main methods all do nothing.
/// </summary>
public class StaticScriptManager : MonoBehaviour
{
    public void Start(){}

    public void Update(){}

    public void Main(){}
}
